/*
 * Drives the advanced main window through its grid, tabs, menus and dialogs, and checks what each
 * one shows and changes. Each test saves settings first and usually wraps the run in a Network
 * built from a JSON device description. It then opens the window with Start.Window, passing a
 * callback that receives the form. The helpers reach the group manager, the device grid and its
 * cells, buttons and tab pages by control or field name, so renaming a designer control breaks
 * them. A dialog opened during a click is answered by a When or DialogAnswers scope, which must
 * exist before the click.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Reflection;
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

namespace RalriTec.Tests
{
    /// <summary>Part B: the advanced main window, as the program opens it.</summary>
    public class MainWindowTests
    {
        /// <summary>
        /// A device record in single-quoted JSON. network replaces the percent sign with a firmware
        /// value, so one record serves every firmware case. Its mac is the text the MAC column is
        /// expected to show once the device is connected.
        /// </summary>
        private const string Gate = "{ 'kind': 'barix', 'ip': '127.0.0.11', 'mac': '00:08:E1:00:00:11', 'name': 'Gate', 'type': 'RalriTec', 'firmware': '%' }";

        /// <summary>
        /// more is appended inside the array right after the gate record, so it must begin with a
        /// comma. For example, network("None") gives an array that holds only the gate record, with
        /// firmware None.
        /// </summary>
        private static string network(string firmware = "Custom", string more = "")
        {
            return "{ 'devices': [ " + Gate.Replace("%", firmware) + more + " ] }";
        }

        private static RalriTecGroupManager manager(Form main)
        {
            // The casts throw InvalidCastException if the window's manager is of another type, so
            // a wrong window fails the test at once.
            return (RalriTecGroupManager)((TelvotecDeviceFormMain)main).DeviceManager;
        }

        private static bool connect(Form main)
        {
            // Connect is called once, and the wait then needs every listed device to report
            // Connected. All is true on an empty list, so with no devices the helper can succeed
            // without any connection.
            manager(main).Connect();
            return Ui.WaitFor(() => manager(main).DeviceList.All(d => d.ConnectionState == ConnectionStateType.Connected));
        }

        private static RalriTecManagerDataGridView navigator(Form main)
        {
            return Ui.Find<RalriTecManagerDataGridView>(main);
        }

        private static DataGridView grid(Form main)
        {
            // The grid is a private field of the navigator, so it is read by its field name.
            return Ui.Field<DataGridView>(navigator(main), "dataGridViewDeviceList");
        }

        private static string cell(Form main, int row, string column)
        {
            // Convert.ToString turns a null cell value into an empty string, so a cell that has
            // not been filled yet fails a comparison instead of throwing.
            return Convert.ToString(grid(main).Rows[row].Cells[column].Value);
        }

        private static void click(Control parent, string name)
        {
            Ui.Find<Button>(parent, b => b.Name == name).PerformClick();
        }

        private static void selectTab(Form main, string page)
        {
            // Setting SelectedTab runs the tab's change handlers. The short pump afterwards lets
            // work queued by those handlers run before the caller inspects the page.
            TabControl tabs = Ui.Field<TabControl>(main, "tabControl");
            tabs.SelectedTab = Ui.Field<TabPage>(main, page);
            Ui.Pump(50);
        }

        private static DataGridView groupsTable(Form main)
        {
            // The search is limited to the multicast tab page, so a grid with the same name on
            // another page is never returned.
            return Ui.Find<DataGridView>(Ui.Field<TabPage>(main, "tabPageMulticast"), g => g.Name == "dataGridViewGroups");
        }

        [Fact]
        public void NetworkTabListsTheDevicesAndTheirConnectionState()
        {
            // Only the first device is in the saved list. The second record exists only on the
            // network, so the grid starts with exactly one row.
            StartTests.SaveDeviceList("127.0.0.11", "Gate");
            using (new Network(network("Custom", ", { 'kind': 'barix', 'ip': '127.0.0.12' }")))
            {
                Start.Window<RalriTecFormMainOld>(false, main =>
                {
                    // Before any connection, the name, address and type come from the saved list,
                    // and the status reads Disconnected.
                    Assert.Equal(1, grid(main).Rows.Count);
                    Assert.Equal("Gate", cell(main, 0, "ColumnDeviceName"));
                    Assert.Equal("127.0.0.11", cell(main, 0, "ColumnIpAddress"));
                    Assert.Equal("RalriTec", cell(main, 0, "ColumnDeviceType"));
                    Assert.Equal("Disconnected", cell(main, 0, "ColumnStatus"));

                    // A device added at run time becomes row 1. Selecting that row must move the
                    // manager's SelectedDevice to it.
                    manager(main).AddDevice(new TelvotecIoDevice { RemoteIpAddress = "127.0.0.12", DeviceName = "Yard" });
                    grid(main).Rows[1].Selected = true;
                    Assert.Equal("Yard", manager(main).SelectedDevice.DeviceName);

                    click(main, "buttonConnect");
                    // Both rows must reach Connected, and the same button must then offer
                    // Disconnect.
                    Assert.True(Ui.WaitFor(() => cell(main, 0, "ColumnStatus") == "Connected" && cell(main, 1, "ColumnStatus") == "Connected"));
                    Assert.Equal("Disconnect", Ui.Find<Button>(main, b => b.Name == "buttonConnect").Text);
                    // The MAC address is not in the saved entry, so this cell checks that the
                    // value read from the connected device reaches the grid.
                    Assert.Equal("00:08:E1:00:00:11", cell(main, 0, "ColumnMacAddress"));
                    // Connecting must not drop the user's row selection or the manager's matching
                    // device.
                    Assert.True(grid(main).Rows[1].Selected);
                    Assert.Equal("Yard", manager(main).SelectedDevice.DeviceName);

                    // The private menu builder is called through reflection for the selected row,
                    // Yard. Its Connect item is clicked twice, and row 1 must go to Disconnected
                    // and then back to Connected.
                    ContextMenuStrip menu = (ContextMenuStrip)Ui.Call(navigator(main), "GetNewDeviceContextMenuStrip");
                    Assert.Equal(new[] { "Connect", "Configure" }, menu.Items.Cast<ToolStripItem>().Select(i => i.Text));
                    menu.Items["toolStripMenuItemConnect"].PerformClick();
                    Assert.True(Ui.WaitFor(() => cell(main, 1, "ColumnStatus") == "Disconnected"));
                    menu.Items["toolStripMenuItemConnect"].PerformClick();
                    Assert.True(Ui.WaitFor(() => cell(main, 1, "ColumnStatus") == "Connected"));

                    // Selecting from the manager side must move the grid selection, so that only
                    // row 0 is selected afterwards.
                    manager(main).SelectedDeviceIndex = 0;
                    Assert.Equal(new[] { true, false }, grid(main).Rows.Cast<DataGridViewRow>().Select(r => r.Selected));
                });
            }
        }

        [Fact]
        public void EmptyGridMenuAddsANewDeviceAndSearchesForDevices()
        {
            // An empty saved list gives an empty grid. This brings the menu for a click on no row
            // into play, and lets discovery find Tower.
            CommonControls.Properties.Settings.Default.SettingNetworkDeviceList = new StringCollection();
            AudioStreamerLibrary.DataManager.Instance.SettingDefaultBarixDiscoveryEnabled = true;
            string tower = ", { 'kind': 'barix', 'ip': '127.0.0.14', 'mac': '00:08:E1:00:00:14', 'name': 'Tower', 'type': 'RalriTec' }";
            using (new Network(network("Custom", tower)))
            {
                Start.Window<RalriTecFormMainOld>(false, main =>
                {
                    ContextMenuStrip menu = Ui.Field<ContextMenuStrip>(navigator(main), "ContextMenuStripHitTestNone");
                    Assert.Equal(new[] { "Add New Device", "Search For Devices" }, menu.Items.Cast<ToolStripItem>().Select(i => i.Text));
                    // The add dialog opens during PerformClick, so the handler that fills in the
                    // address and confirms is registered before the click.
                    using (new When<FormAddNewRalriTec>(dialog =>
                    {
                        dialog.IpAddress = "127.0.0.11";
                        click(dialog, "buttonOk");
                    }))
                    {
                        menu.Items["toolStripMenuItemAddNewDevice"].PerformClick();
                    }
                    Assert.Equal(1, grid(main).Rows.Count);
                    Assert.Equal("127.0.0.11", cell(main, 0, "ColumnIpAddress"));

                    // The wait for exactly two rows expects Tower to be added and the gate, whose
                    // address was just added by hand, not to be added a second time.
                    menu.Items["toolStripMenuItemRefresh"].PerformClick();
                    Assert.True(Ui.WaitFor(() => grid(main).Rows.Count == 2));
                    Assert.Equal("Tower", cell(main, 1, "ColumnDeviceName"));
                    Assert.Equal("127.0.0.14", cell(main, 1, "ColumnIpAddress"));
                    Assert.Equal(2, manager(main).DeviceCount);
                });
            }
        }

        [Fact]
        public void ConsoleButtonShowsOnlyInTestMode()
        {
            StartTests.SaveDeviceList("127.0.0.11", "Gate");
            // The window is opened once for each setting value, so the false run shows the button
            // hidden and the true run shows it working.
            foreach (bool testMode in new[] { false, true })
            {
                CommonControls.Properties.Settings.Default.SettingTestMode = testMode;
                Start.Window<RalriTecFormMainOld>(false, main =>
                {
                    Button console = Ui.Find<Button>(main, b => b.Name == "buttonConsole");
                    Assert.Equal(testMode, console.Visible);
                    if (testMode)
                    {
                        console.PerformClick();
                        // The click is expected to leave the console dialog open, so it is fetched
                        // from the open forms and closed by the test.
                        TelvotecDeviceDialogMessageConsole dialog = Ui.OpenForm<TelvotecDeviceDialogMessageConsole>();
                        Assert.Equal("TELVOTEC Debug Console", dialog.Text);
                        dialog.Close();
                    }
                });
            }
            // The setting is reset here so that later tests start with test mode off.
            CommonControls.Properties.Settings.Default.SettingTestMode = false;
        }

        [Fact]
        public void MulticastGroupsAreRefusedForNwhaiAndNoFirmware()
        {
            StartTests.SaveDeviceList("127.0.0.11", "Gate");
            // Both firmware values must be refused with the same single message.
            foreach (string firmware in new[] { "NWHAI", "None" })
            {
                using (new Network(network(firmware)))
                using (DialogAnswers answers = new DialogAnswers("OK"))
                {
                    Start.Window<RalriTecFormMainOld>(true, main =>
                    {
                        selectTab(main, "tabPageNetwork");
                        click(main, "buttonMulticastGroups");
                    });
                    Assert.Equal(new[] { "Error: Multicast groups are not supported by this type of Barix firmware." }, answers.Messages);
                }
            }
        }

        [Fact]
        public void RoutingSchemeDropDownWorksWhileAConnectedStreamerIsSelected()
        {
            StartTests.SaveDeviceList("127.0.0.11", "Gate");
            using (new Network(network()))
            {
                Start.Window<RalriTecFormMainOld>(false, main =>
                {
                    ToolStripDropDownButton dropDown = Ui.Field<ToolStripDropDownButton>(main, "toolStripDropDownButtonMulticastStreamerMode");
                    // The drop-down stays disabled until a connected streamer is selected.
                    Assert.False(dropDown.Enabled);

                    Assert.True(connect(main));
                    Assert.True(Ui.WaitFor(() => dropDown.Enabled));
                    // Choosing Multicast must update the window's RoutingScheme and the button
                    // text, and leave only that item checked.
                    dropDown.DropDownItems["multicastToolStripMenuItem"].PerformClick();
                    Assert.Equal(RoutingSchemeType.Multicast, main.RoutingScheme);
                    Assert.Equal("Multicast", dropDown.Text);
                    Assert.Equal(new[] { "Multicast" }, dropDown.DropDownItems.Cast<ToolStripMenuItem>().Where(i => i.Checked).Select(i => i.Text));

                    // Closing the manager must disable the drop-down again and put the scheme back
                    // to Unicast.
                    manager(main).Close();
                    Assert.True(Ui.WaitFor(() => !dropDown.Enabled));
                    Assert.Equal(RoutingSchemeType.Unicast, main.RoutingScheme);
                });
            }
        }

        [Fact]
        public void AudioOptionsPresetsAndMulticastTabsServeTheSelectedDevice()
        {
            StartTests.SaveDeviceList("127.0.0.11", "Gate");
            // Presets start empty. The multicast list is flat, holding an address, a port and a
            // flag in turn, so these three values make one group.
            AudioStreamerLibrary.DataManager.Instance.SettingAudioPresets = new StringCollection();
            AudioStreamerLibrary.DataManager.Instance.SettingMulticastList = new StringCollection { "239.0.0.1", "5004", "True" };
            using (new Network(network()))
            {
                Start.Window<RalriTecFormMainOld>(true, main =>
                {
                    TelvotecMnsDevice device = (TelvotecMnsDevice)manager(main).SelectedDevice;
                    BarixUserControlAudioPlayer player = Ui.Find<BarixUserControlAudioPlayer>(main);
                    // Assert.Same requires the player and the power control to use the selected
                    // device's own streamer, audio controller and router objects.
                    Assert.Same(device.AudioStreamer, player.AudioStreamer);
                    Assert.Same(((BarixStreamingDevice)device.AudioStreamer).AudioController, player.AudioController);
                    Assert.Same(device.Router, Ui.Find<RouterUserControlPower>(main).Router);
                    Assert.Equal("239.0.0.1", groupsTable(main).Rows[0].Cells[0].Value);

                    // The preset setting is replaced before the presets tab is selected. Selecting
                    // the tab is expected to load the setting, so the list shows the new entry.
                    AudioStreamerLibrary.DataManager.Instance.SettingAudioPresets = new StringCollection { "Alarm|alarm.wav|F1" };
                    selectTab(main, "tabPagePresets");
                    ListBox presets = Ui.Find<ListBox>(main, l => l.Name == "listBoxPresets");
                    Assert.Equal(new[] { "Alarm|alarm.wav|F1" }, presets.Items.Cast<string>());
                    Ui.Find<TextBox>(main, t => t.Name == "textBoxPreset").Text = "Fire|fire.wav|F2";
                    click(main, "buttonAdd");
                    // Leaving the tab is expected to store the entry added with buttonAdd, which
                    // brings the setting to two presets.
                    selectTab(main, "tabPageNetwork");
                    Assert.Equal(2, AudioStreamerLibrary.DataManager.Instance.SettingAudioPresets.Count);

                    // While the streamer is playing a preset, the preset list manager must be
                    // disabled.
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
            bool opened = false;
            Start.Window<RalriTecFormMainOld>(false, main =>
            {
                selectTab(main, "tabPageAbout");
                UserControlAboutRalriTec about = Ui.Find<UserControlAboutRalriTec>(main);
                // Only the labels in column 1 of the table are compared, in control order. These
                // are the value labels, not their captions.
                Assert.Equal(new[] { "RalriTec", "1.0.0.0", "Control of TELVOTEC mass-notification devices", "RalriTec", "Copyright © TELVOTEC", "TELVOTEC" },
                    about.PanelTable.Controls.OfType<Label>().Where(l => about.PanelTable.GetColumn(l) == 1).Select(l => l.Text));
                // The options dialog must be shown modally. The flag is recorded inside the
                // handler and asserted only after the window has closed.
                using (new When<FormDeviceOptions>(dialog =>
                {
                    opened = dialog.Modal;
                    dialog.Close();
                }))
                {
                    click(about, "buttonOptions");
                }
            });
            Assert.True(opened);
        }

        [Fact]
        public void ManageDeviceListAsksToDisconnectThenOpensTheListManagerAndReloadsTheChangedList()
        {
            StartTests.SaveDeviceList("127.0.0.11", "Gate");
            using (new Network(network()))
            {
                Start.Window<RalriTecFormMainOld>(true, main =>
                {
                    selectTab(main, "tabPageNetwork");
                    // Answering No must leave the device connected, so the list manager is never
                    // reached.
                    using (DialogAnswers answers = new DialogAnswers("No"))
                    {
                        click(main, "buttonManageDeviceList");
                        Assert.Equal(new[] { "Warning: Please disconnect before you manage the device list. Disconnect now?" }, answers.Messages);
                    }
                    Assert.True(manager(main).Connected);

                    // The first scope answers the warning with Yes. The second removes the only
                    // device in the list manager and confirms. The window must then be
                    // disconnected and show the reloaded, empty list.
                    using (new When<MessageDialog>(dialog => Ui.Find<Button>(dialog, b => b.Text == "Yes").PerformClick()))
                    using (new When<RalriTecFormListManager>(dialog =>
                    {
                        dialog.DeviceManager.RemoveDevice(dialog.DeviceManager.DeviceList[0]);
                        click(dialog, "buttonOk");
                    }))
                    {
                        click(main, "buttonManageDeviceList");
                    }
                    Assert.False(manager(main).Connected);
                    Assert.Equal(0, manager(main).DeviceCount);
                    Assert.Equal(0, grid(main).Rows.Count);
                });
            }
        }

        [Fact]
        public void TimeoutDialogHidesThePortAndAGroupTickedForTheStreamerShowsInTheTable()
        {
            StartTests.SaveDeviceList("127.0.0.11", "Gate");
            // This setting lets the communication timeout dialog appear when a connection fails.
            CommonControls.Properties.Settings.Default.SettingShowDeviceCommunicationErrors = true;
            // The group's flag starts as False, so the table cell checked at the end starts
            // unticked.
            AudioStreamerLibrary.DataManager.Instance.SettingMulticastList = new StringCollection { "239.0.0.1", "5004", "False" };
            // The network starts with no devices, so the first connect is expected to time out.
            using (Network devices = new Network("{ 'devices': [ ] }"))
            {
                Start.Window<RalriTecFormMainOld>(false, main =>
                {
                    manager(main).Connect();
                    Assert.True(Ui.WaitFor(() => Ui.OpenForm<NetworkDeviceDialogCommunicationTimeout>() != null));
                    // The timeout dialog is expected to hide the port number.
                    Assert.False(Ui.OpenForm<NetworkDeviceDialogCommunicationTimeout>().ShowPortNumber);
                    manager(main).Close();

                    // Rewriting the description brings the gate online before the second connect.
                    devices.Write(network());
                    Assert.True(connect(main));
                    string[] groups = null;
                    using (new When<NetworkDeviceDialogChangeMulticastGroupSubscriptions>(dialog =>
                    {
                        CheckedListBox list = Ui.Find<CheckedListBox>(dialog);
                        groups = list.Items.Cast<string>().ToArray();
                        list.SetItemChecked(0, true);
                        click(dialog, "buttonOk");
                    }))
                    {
                        click(main, "buttonMulticastGroups");
                    }
                    // The subscription dialog lists each group as address:port, built from the
                    // flat multicast list.
                    Assert.Equal(new[] { "239.0.0.1:5004" }, groups);
                    // true.Equals is used so that a null cell value, while the table refreshes,
                    // reads as false instead of throwing.
                    Assert.True(Ui.WaitFor(() => true.Equals(groupsTable(main).Rows[0].Cells[2].Value)));
                });
            }
        }

        [Fact]
        public void UpgradeFromAnOlderStoreShowsItsDeviceAndMulticastListsAndKeepsThem()
        {
            // GetEntryAssembly can return null when no managed entry assembly exists. The fallback
            // assembly's name then picks the folder.
            Assembly entry = Assembly.GetEntryAssembly() ?? typeof(CommonLibrary.StandInSettings).Assembly;
            string previous = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), entry.GetName().Name, "0.0.0.1");
            TelvotecMnsDevice old = new TelvotecMnsDevice { RemoteIpAddress = "127.0.0.31", DeviceName = "Old" };
            Directory.CreateDirectory(previous);
            try
            {
                // Device list entries come in pairs: a type, then the stringified device. This is
                // why the reload check reads index 1.
                writeSettings(previous, "CommonControls.Properties.Settings", "SettingNetworkDeviceList", old.TelvotecType.ToString(), old.Stringify());
                writeSettings(previous, "AudioStreamerControls.Properties.Settings", "SettingMulticastList", "239.0.0.9", "5004", "True");
                writeSettings(previous, "AudioStreamerLibrary.DataManager", "SettingMulticastList", "239.0.0.9", "5004", "True");
                // The current store holds the gate, and SettingUpgrade asks for the upgrade. The
                // window must show Old from the older store and clear the flag.
                StartTests.SaveDeviceList("127.0.0.11", "Gate");
                TelvotecControls.Properties.Settings.Default.SettingUpgrade = true;
                Start.Window<RalriTecFormMainOld>(false, main =>
                {
                    Assert.True(Ui.WaitFor(() => cell(main, 0, "ColumnDeviceName") == "Old" && "239.0.0.9".Equals(groupsTable(main).Rows[0].Cells[0].Value)));
                    Assert.False(TelvotecControls.Properties.Settings.Default.SettingUpgrade);
                });
            }
            finally
            {
                // The older store is deleted even when an assertion in the window fails.
                Directory.Delete(previous, true);
            }
            // Both stores are reloaded so that the checks prove the upgraded lists were saved, not
            // only shown.
            CommonControls.Properties.Settings.Default.Reload();
            AudioStreamerLibrary.DataManager.Instance.Reload();
            Assert.Equal(old.Stringify(), CommonControls.Properties.Settings.Default.SettingNetworkDeviceList[1]);
            Assert.Equal("239.0.0.9", AudioStreamerLibrary.DataManager.Instance.SettingMulticastList[0]);
        }

        /// <summary>Writes one list setting into a settings file of the stand-in store.</summary>
        private static void writeSettings(string folder, string settingsClass, string name, params string[] values)
        {
            // The values are serialized as one StringCollection, and its XML becomes the escaped
            // text of a setting element named after the setting. The file is named after the
            // settings class. For example, settingsClass "A" and name "B" write A.xml, holding a
            // settings root with one setting named B.
            StringCollection list = new StringCollection();
            list.AddRange(values);
            StringWriter text = new StringWriter();
            new XmlSerializer(typeof(StringCollection)).Serialize(text, list);
            new XElement("settings", new XElement("setting", new XAttribute("name", name), text.ToString())).Save(Path.Combine(folder, settingsClass + ".xml"));
        }
    }
}
