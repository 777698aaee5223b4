using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Xml.Serialization;
using AudioStreamerControls.UserControls;
using AudioStreamerLibrary.AudioIo;
using AudioStreamerLibrary.Devices;
using CommonControls.Forms;
using CommonLibrary.Devices;
using RalriTec.Forms;
using RalriTec.UserControls;
using RouterControls.UserControls;
using TelvotecControls.Forms;
using TelvotecLibrary.Devices;
using Xunit;
using Timer = System.Windows.Forms.Timer;

namespace RalriTec.Tests
{
    /// <summary>Part B: the advanced main window.</summary>
    public class MainWindowTests
    {
        private const string Gate = "{ 'kind': 'barix', 'ip': '127.0.0.11', 'mac': '00:08:E1:00:00:11', 'name': 'Gate', 'type': 'RalriTec', 'firmware': '%' }";

        private static string network(string firmware = "Custom", string more = "")
        {
            return "{ 'devices': [ " + Gate.Replace("%", firmware) + more + " ] }";
        }

        /// <summary>
        /// Opens the advanced window as the selector does, on a manager of the saved list created after the window
        /// (as the selector's manager is created after the selector, so that device events come on the window's
        /// thread), runs the test and closes both. The window puts the WinForms context on the test's thread; it is
        /// put back afterwards, so that the test framework's own continuations are not posted to a loop nobody pumps.
        /// </summary>
        private static void window(Action<RalriTecFormMainOld, RalriTecGroupManager> test)
        {
            SynchronizationContext context = SynchronizationContext.Current;
            RalriTecFormMainOld main = new RalriTecFormMainOld { ChildForm = true, SwitchModeVisible = true };
            RalriTecGroupManager manager = new RalriTecGroupManager();
            try
            {
                manager.LoadDeviceList();
                manager.LoadMulticastList();
                main.DeviceManager = manager;
                main.Show();
                Ui.Pump(100);
                test(main, manager);
            }
            finally
            {
                using (new DialogAnswers("Yes"))
                {
                    main.Close();
                    Ui.WaitFor(() => main.IsDisposed);
                }
                manager.Close();
                manager.Dispose();
                Ui.Pump(100);
                SynchronizationContext.SetSynchronizationContext(context);
            }
        }

        private static bool connect(RalriTecGroupManager manager)
        {
            manager.Connect();
            return Ui.WaitFor(() => manager.DeviceList.All(d => d.ConnectionState == ConnectionStateType.Connected));
        }

        /// <summary>Acts once on the first visible form of the type that opens while the timer lives.</summary>
        private static Timer when<T>(Action<T> act) where T : Form
        {
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                T form = Ui.OpenForm<T>();
                if (form != null && form.Visible)
                {
                    timer.Stop();
                    act(form);
                }
            };
            timer.Start();
            return timer;
        }

        private static RalriTecManagerDataGridView navigator(Form main)
        {
            return Ui.Find<RalriTecManagerDataGridView>(main);
        }

        private static DataGridView grid(Form main)
        {
            return Ui.Field<DataGridView>(navigator(main), "dataGridViewDeviceList");
        }

        private static string cell(Form main, int row, string column)
        {
            return Convert.ToString(grid(main).Rows[row].Cells[column].Value);
        }

        private static void click(Control parent, string name)
        {
            Ui.Find<Button>(parent, b => b.Name == name).PerformClick();
        }

        private static void selectTab(Form main, string page)
        {
            TabControl tabs = Ui.Field<TabControl>(main, "tabControl");
            tabs.SelectedTab = Ui.Field<TabPage>(main, page);
            Ui.Pump(50);
        }

        [Fact]
        public void NetworkTabListsTheDevicesAndTheirConnectionState()
        {
            StartTests.SaveDeviceList("127.0.0.11", "Gate");
            using (new Network(network("Custom", ", { 'kind': 'barix', 'ip': '127.0.0.12' }")))
            {
                window((main, manager) =>
                {
                    Assert.Equal(1, grid(main).Rows.Count);
                    Assert.Equal("Gate", cell(main, 0, "ColumnDeviceName"));
                    Assert.Equal("127.0.0.11", cell(main, 0, "ColumnIpAddress"));
                    Assert.Equal("RalriTec", cell(main, 0, "ColumnDeviceType"));
                    Assert.Equal("Disconnected", cell(main, 0, "ColumnStatus"));

                    manager.AddDevice(new TelvotecIoDevice { RemoteIpAddress = "127.0.0.12", DeviceName = "Yard" });
                    grid(main).Rows[1].Selected = true;
                    Assert.Equal("Yard", manager.SelectedDevice.DeviceName);

                    Assert.True(connect(manager));
                    Assert.True(Ui.WaitFor(() => cell(main, 0, "ColumnStatus") == "Connected" && cell(main, 1, "ColumnStatus") == "Connected"));
                    Assert.Equal("00:08:E1:00:00:11", cell(main, 0, "ColumnMacAddress"));
                    Assert.True(grid(main).Rows[1].Selected);
                    Assert.Equal("Yard", manager.SelectedDevice.DeviceName);

                    ContextMenuStrip menu = (ContextMenuStrip)Ui.Call(navigator(main), "GetNewDeviceContextMenuStrip");
                    Assert.Equal(new[] { "Connect", "Configure" }, menu.Items.Cast<ToolStripItem>().Select(i => i.Text));
                    menu.Items["toolStripMenuItemConnect"].PerformClick();
                    Assert.True(Ui.WaitFor(() => cell(main, 1, "ColumnStatus") == "Disconnected"));
                    menu.Items["toolStripMenuItemConnect"].PerformClick();
                    Assert.True(Ui.WaitFor(() => cell(main, 1, "ColumnStatus") == "Connected"));

                    manager.SelectedDeviceIndex = 0;
                    Assert.Equal(new[] { true, false }, grid(main).Rows.Cast<DataGridViewRow>().Select(r => r.Selected));
                });
            }
        }

        [Fact]
        public void EmptyGridMenuAddsANewDeviceAndSearchesForDevices()
        {
            CommonControls.Properties.Settings.Default.SettingNetworkDeviceList = new StringCollection();
            AudioStreamerLibrary.DataManager.Instance.SettingDefaultBarixDiscoveryEnabled = true;
            string tower = ", { 'kind': 'barix', 'ip': '127.0.0.14', 'mac': '00:08:E1:00:00:14', 'name': 'Tower', 'type': 'RalriTec' }";
            using (new Network(network("Custom", tower)))
            {
                window((main, manager) =>
                {
                    ContextMenuStrip menu = Ui.Field<ContextMenuStrip>(navigator(main), "ContextMenuStripHitTestNone");
                    Assert.Equal(new[] { "Add New Device", "Search For Devices" }, menu.Items.Cast<ToolStripItem>().Select(i => i.Text));
                    using (when<FormAddNewRalriTec>(dialog =>
                    {
                        dialog.IpAddress = "127.0.0.11";
                        click(dialog, "buttonOk");
                    }))
                    {
                        menu.Items["toolStripMenuItemAddNewDevice"].PerformClick();
                    }
                    Assert.Equal(1, grid(main).Rows.Count);
                    Assert.Equal("127.0.0.11", cell(main, 0, "ColumnIpAddress"));

                    menu.Items["toolStripMenuItemRefresh"].PerformClick();
                    Assert.True(Ui.WaitFor(() => grid(main).Rows.Count == 2));
                    Assert.Equal("Tower", cell(main, 1, "ColumnDeviceName"));
                    Assert.Equal("127.0.0.14", cell(main, 1, "ColumnIpAddress"));
                    Assert.Equal(2, manager.DeviceCount);
                });
            }
        }

        [Fact]
        public void ConsoleButtonShowsOnlyInTestMode()
        {
            StartTests.SaveDeviceList("127.0.0.11", "Gate");
            foreach (bool testMode in new[] { false, true })
            {
                CommonControls.Properties.Settings.Default.SettingTestMode = testMode;
                window((main, manager) =>
                {
                    Button console = Ui.Find<Button>(main, b => b.Name == "buttonConsole");
                    Assert.Equal(testMode, console.Visible);
                    if (testMode)
                    {
                        console.PerformClick();
                        TelvotecDeviceDialogMessageConsole dialog = Ui.OpenForm<TelvotecDeviceDialogMessageConsole>();
                        Assert.Equal("TELVOTEC Debug Console", dialog.Text);
                        dialog.Close();
                    }
                });
            }
            CommonControls.Properties.Settings.Default.SettingTestMode = false;
        }

        [Fact]
        public void MulticastGroupsAreRefusedForNwhaiAndNoFirmware()
        {
            StartTests.SaveDeviceList("127.0.0.11", "Gate");
            foreach (string firmware in new[] { "NWHAI", "None" })
            {
                using (new Network(network(firmware)))
                {
                    window((main, manager) =>
                    {
                        Assert.True(connect(manager));
                        using (DialogAnswers answers = new DialogAnswers("OK"))
                        {
                            click(main, "buttonMulticastGroups");
                            Assert.Equal(new[] { "Error: Multicast groups are not supported by this type of Barix firmware." }, answers.Messages);
                        }
                    });
                }
            }
        }

        [Fact]
        public void RoutingSchemeDropDownWorksWhileAConnectedStreamerIsSelected()
        {
            StartTests.SaveDeviceList("127.0.0.11", "Gate");
            using (new Network(network()))
            {
                window((main, manager) =>
                {
                    ToolStripDropDownButton dropDown = Ui.Field<ToolStripDropDownButton>(main, "toolStripDropDownButtonMulticastStreamerMode");
                    Assert.False(dropDown.Enabled);

                    Assert.True(connect(manager));
                    Assert.True(Ui.WaitFor(() => dropDown.Enabled));
                    dropDown.DropDownItems["multicastToolStripMenuItem"].PerformClick();
                    Assert.Equal(RoutingSchemeType.Multicast, main.RoutingScheme);
                    Assert.Equal("Multicast", dropDown.Text);

                    manager.Close();
                    Assert.True(Ui.WaitFor(() => !dropDown.Enabled));
                    Assert.Equal(RoutingSchemeType.Unicast, main.RoutingScheme);
                });
            }
        }

        [Fact]
        public void RoutingSchemeCheckMarksFollowTheScheme()
        {
            StartTests.SaveDeviceList("127.0.0.11", "Gate");
            using (new Network(network()))
            {
                window((main, manager) =>
                {
                    Assert.True(connect(manager));
                    ToolStripDropDownButton dropDown = Ui.Field<ToolStripDropDownButton>(main, "toolStripDropDownButtonMulticastStreamerMode");
                    foreach (string scheme in new[] { "Broadcast", "Multicast", "Unicast", "Broadcast" })
                    {
                        dropDown.DropDownItems[scheme.ToLowerInvariant() + "ToolStripMenuItem"].PerformClick();
                        Assert.Equal(scheme, main.RoutingScheme.ToString());
                        Assert.Equal(new[] { scheme }, dropDown.DropDownItems.Cast<ToolStripMenuItem>().Where(i => i.Checked).Select(i => i.Text));
                    }
                });
            }
        }

        [Fact]
        public void AudioOptionsPresetsAndMulticastTabsServeTheSelectedDevice()
        {
            StartTests.SaveDeviceList("127.0.0.11", "Gate");
            AudioStreamerLibrary.DataManager.Instance.SettingAudioPresets = new StringCollection();
            AudioStreamerLibrary.DataManager.Instance.SettingMulticastList = new StringCollection { "239.0.0.1", "5004", "True" };
            using (new Network(network()))
            {
                window((main, manager) =>
                {
                    Assert.True(connect(manager));
                    TelvotecMnsDevice device = (TelvotecMnsDevice)manager.SelectedDevice;
                    BarixUserControlAudioPlayer player = Ui.Find<BarixUserControlAudioPlayer>(main);
                    Assert.Same(device.AudioStreamer, player.AudioStreamer);
                    Assert.Same(((BarixStreamingDevice)device.AudioStreamer).AudioController, player.AudioController);
                    Assert.Same(device.Router, Ui.Find<RouterUserControlPower>(main).Router);

                    TabPage multicast = Ui.Field<TabPage>(main, "tabPageMulticast");
                    Assert.Equal("239.0.0.1", Ui.Find<DataGridView>(multicast, g => g.Name == "dataGridViewGroups").Rows[0].Cells[0].Value);

                    AudioStreamerLibrary.DataManager.Instance.SettingAudioPresets = new StringCollection { "Alarm|alarm.wav|F1" };
                    selectTab(main, "tabPagePresets");
                    ListBox presets = Ui.Find<ListBox>(main, l => l.Name == "listBoxPresets");
                    Assert.Equal(new[] { "Alarm|alarm.wav|F1" }, presets.Items.Cast<string>());
                    Ui.Find<TextBox>(main, t => t.Name == "textBoxPreset").Text = "Fire|fire.wav|F2";
                    click(main, "buttonAdd");
                    selectTab(main, "tabPageNetwork");
                    Assert.Equal(2, AudioStreamerLibrary.DataManager.Instance.SettingAudioPresets.Count);

                    device.AudioStreamer.Play(new AudioPreset("Fire", "fire.wav", "F2"));
                    selectTab(main, "tabPagePresets");
                    Assert.False(Ui.Field<Control>(main, "presetListManagerUserControl").Enabled);
                });
            }
        }

        [Fact]
        public void AboutTabShowsTheProgramAndOpensTheOptions()
        {
            StartTests.SaveDeviceList("127.0.0.11", "Gate");
            window((main, manager) =>
            {
                selectTab(main, "tabPageAbout");
                UserControlAboutRalriTec about = Ui.Find<UserControlAboutRalriTec>(main);
                Assert.Equal(new[] { "RalriTec", "1.0.0.0", "Control of TELVOTEC mass-notification devices", "RalriTec", "Copyright © TELVOTEC", "TELVOTEC" },
                    about.PanelTable.Controls.OfType<Label>().Where(l => about.PanelTable.GetColumn(l) == 1).Select(l => l.Text));
                bool opened = false;
                using (when<FormDeviceOptions>(dialog =>
                {
                    opened = dialog.Modal;
                    dialog.Close();
                }))
                {
                    click(about, "buttonOptions");
                }
                Assert.True(opened);
            });
        }

        [Fact]
        public void ManageDeviceListOpensTheListManagerAndReloadsTheChangedList()
        {
            StartTests.SaveDeviceList("127.0.0.11", "Gate");
            window((main, manager) =>
            {
                using (when<RalriTecFormListManager>(dialog =>
                {
                    dialog.DeviceManager.RemoveDevice(dialog.DeviceManager.DeviceList[0]);
                    click(dialog, "buttonOk");
                }))
                {
                    click(main, "buttonManageDeviceList");
                }
                Assert.Equal(0, manager.DeviceCount);
                Assert.Equal(0, grid(main).Rows.Count);
            });
        }

        [Fact]
        public void ManageDeviceListIsRefusedWhileConnected()
        {
            StartTests.SaveDeviceList("127.0.0.11", "Gate");
            using (new Network(network()))
            {
                window((main, manager) =>
                {
                    Assert.True(connect(manager));
                    using (DialogAnswers answers = new DialogAnswers("OK"))
                    {
                        click(main, "buttonManageDeviceList");
                        Assert.Equal(new[] { "Error: Please disconnect before you manage the device list." }, answers.Messages);
                    }
                    Assert.Null(Ui.OpenForm<RalriTecFormListManager>());
                });
            }
        }

        [Fact]
        public void TimeoutDialogHidesThePortAndGroupsDialogServesTheStreamer()
        {
            StartTests.SaveDeviceList("127.0.0.11", "Gate");
            CommonControls.Properties.Settings.Default.SettingShowDeviceCommunicationErrors = true;
            AudioStreamerLibrary.DataManager.Instance.SettingMulticastList = new StringCollection { "239.0.0.1", "5004", "True" };
            using (Network devices = new Network("{ 'devices': [ ] }"))
            {
                window((main, manager) =>
                {
                    manager.Connect();
                    Assert.True(Ui.WaitFor(() => Ui.OpenForm<NetworkDeviceDialogCommunicationTimeout>() != null));
                    NetworkDeviceDialogCommunicationTimeout timeout = Ui.OpenForm<NetworkDeviceDialogCommunicationTimeout>();
                    Assert.False(timeout.ShowPortNumber);
                    Assert.Equal("The device Gate at 127.0.0.11 does not answer.", Ui.Find<Label>(timeout).Text);
                    manager.Close();
                });

                devices.Write(network());
                window((main, manager) =>
                {
                    Assert.True(connect(manager));
                    string caption = null;
                    string[] groups = null;
                    using (when<NetworkDeviceDialogChangeMulticastGroupSubscriptions>(dialog =>
                    {
                        caption = dialog.Text;
                        groups = Ui.Find<CheckedListBox>(dialog).Items.Cast<string>().ToArray();
                        dialog.Close();
                    }))
                    {
                        click(main, "buttonMulticastGroups");
                    }
                    Assert.Equal("Multicast Groups - " + ((ITelvotecDevice)manager.SelectedDevice).AudioStreamer, caption);
                    Assert.Equal(new[] { "239.0.0.1:5004" }, groups);
                });
            }
        }

        [Fact]
        public void UpgradeCarriesThePreviousDeviceAndMulticastListsOver()
        {
            Assembly entry = Assembly.GetEntryAssembly() ?? typeof(CommonLibrary.StandInSettings).Assembly;
            string previous = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), entry.GetName().Name, "0.0.0.1");
            TelvotecMnsDevice old = new TelvotecMnsDevice { RemoteIpAddress = "127.0.0.31", DeviceName = "Old" };
            Directory.CreateDirectory(previous);
            try
            {
                writeSettings(previous, "CommonControls.Properties.Settings", "SettingNetworkDeviceList", old.TelvotecType.ToString(), old.Stringify());
                writeSettings(previous, "AudioStreamerControls.Properties.Settings", "SettingMulticastList", "239.0.0.9", "5004", "True");
                writeSettings(previous, "AudioStreamerLibrary.DataManager", "SettingMulticastList", "239.0.0.9", "5004", "True");
                StartTests.SaveDeviceList("127.0.0.11", "Gate");
                TelvotecControls.Properties.Settings.Default.SettingUpgrade = true;
                window((main, manager) =>
                {
                    Assert.Equal(old.Stringify(), CommonControls.Properties.Settings.Default.SettingNetworkDeviceList[1]);
                    Assert.Equal("239.0.0.9", AudioStreamerLibrary.DataManager.Instance.SettingMulticastList[0]);
                    Assert.False(TelvotecControls.Properties.Settings.Default.SettingUpgrade);
                });
            }
            finally
            {
                Directory.Delete(previous, true);
            }
        }

        /// <summary>Writes one list setting into a settings file of the stand-in store.</summary>
        private static void writeSettings(string folder, string settingsClass, string name, params string[] values)
        {
            StringCollection list = new StringCollection();
            list.AddRange(values);
            StringWriter text = new StringWriter();
            new XmlSerializer(typeof(StringCollection)).Serialize(text, list);
            new XElement("settings", new XElement("setting", new XAttribute("name", name), text.ToString())).Save(Path.Combine(folder, settingsClass + ".xml"));
        }
    }
}
