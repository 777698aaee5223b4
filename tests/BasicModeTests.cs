using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CommonControls.Forms;
using CommonLibrary;
using CommonLibrary.Devices;
using RalriTec.Forms;
using TelvotecLibrary.Devices;
using Xunit;

namespace RalriTec.Tests
{
    /// <summary>Part C: the basic mode window.</summary>
    public class BasicModeTests : IDisposable
    {
        private const string Pole = "{ 'kind': 'barix', 'ip': '127.0.0.31', 'name': 'Pole', 'type': 'RalriTec', 'firmware': 'Custom', 'power': true";
        private const string Gate = "{ 'kind': 'barix', 'ip': '127.0.0.32', 'name': 'Gate', 'type': 'RalriTec', 'firmware': 'Custom', 'power': true";

        /// <summary>Puts back the shared settings that these tests change.</summary>
        public void Dispose()
        {
            TelvotecControls.Properties.Settings.Default.SettingConnectOnStartup = true;
            CommonControls.Properties.Settings.Default.SettingShowPowerOffWarning = true;
            CommonControls.Properties.Settings.Default.SettingFormMainMaximized = false;
            CommonControls.Properties.Settings.Default.SettingTestMode = false;
            CommonControls.Properties.Settings.Default.Save();
            CommonLibrary.DataManager.Instance.SettingAutomationEvents = new StringCollection();
            CommonLibrary.DataManager.Instance.Save();
        }

        /// <summary>The network file with the given device entries (each ends its own object) and active events.</summary>
        private static string NetworkOf(string devices, string activeEvents = "")
        {
            return "{ 'devices': [ " + devices + " ], 'activeEvents': [ " + activeEvents + " ] }";
        }

        /// <summary>Saves the device list of MNS devices at the addresses (type RalriTec unless given).</summary>
        private static List<TelvotecMnsDevice> SaveDevices(params TelvotecMnsDevice[] devices)
        {
            StringCollection list = new StringCollection();
            foreach (TelvotecMnsDevice device in devices)
            {
                list.Add(device.TelvotecType.ToString());
                list.Add(device.Stringify());
            }
            CommonControls.Properties.Settings.Default.SettingNetworkDeviceList = list;
            CommonControls.Properties.Settings.Default.Save();
            return devices.ToList();
        }

        private static TelvotecMnsDevice Mns(string ipAddress, string name, TelvotecDeviceTypes type = TelvotecDeviceTypes.RalriTec)
        {
            return new TelvotecMnsDevice(type) { RemoteIpAddress = ipAddress, DeviceName = name };
        }

        /// <summary>
        /// Opens the basic window as the selector does (child form with its menu, a RalriTecGroupManager loaded from
        /// the saved list, shown over an owner), waits for connect-on-startup when it is set, runs the check and closes.
        /// </summary>
        private static void WithBasicWindow(bool connect, Action<RalriTecFormBasicMode, RalriTecGroupManager> check)
        {
            TelvotecControls.Properties.Settings.Default.SettingConnectOnStartup = connect;
            using (Form owner = new Form())
            using (RalriTecGroupManager manager = new RalriTecGroupManager())
            {
                manager.LoadDeviceList();
                manager.LoadMulticastList();
                RalriTecFormBasicMode form = new RalriTecFormBasicMode { ChildForm = true, ShowMainMenuStrip = true };
                form.DeviceManager = manager;
                form.Show(owner);
                try
                {
                    Assert.True(!connect || Ui.WaitFor(() => manager.DeviceList.All(d => d.ConnectionState == ConnectionStateType.Connected)));
                    check(form, manager);
                }
                finally
                {
                    if (!form.IsDisposed)
                    {
                        form.WarningOnFormClosingEnabled = false;
                        form.Close();
                        form.Dispose();
                    }
                }
            }
        }

        private static void Press(RalriTecFormBasicMode form, Keys keys)
        {
            Ui.Call(form, "OnKeyDown", new KeyEventArgs(keys));
        }

        /// <summary>While alive, hands each modal dialog that opens to the step (which closes it) and records its type.</summary>
        private sealed class DialogSteps : IDisposable
        {
            private readonly Timer timer = new Timer { Interval = 50 };
            private readonly HashSet<Form> seen = new HashSet<Form>();

            public DialogSteps(Action<Form> step)
            {
                timer.Tick += (sender, e) =>
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible && seen.Add(f)).ToList())
                    {
                        Opened.Add(form.GetType().Name + ": " + form.Text);
                        step(form);
                    }
                };
                timer.Start();
            }

            public List<string> Opened { get; } = new List<string>();

            public void Dispose()
            {
                timer.Dispose();
            }
        }

        private static string TraceLog()
        {
            return File.ReadAllText(Path.Combine(Debugging.GET_TRACE_LOGFILE_PATH(), "Trace.txt"));
        }

        [Fact]
        public void PresetClickPreparesTheGroupPlaysAndShowsPlaybackAndLevel()
        {
            AudioStreamerLibrary.DataManager.Instance.SettingAudioPresets = new StringCollection { "Siren|siren.wav|F2", "Evacuate|evacuate.wav|F3" };
            SaveDevices(Mns("127.0.0.31", "Pole"));
            using (new Network(NetworkOf(Pole.Replace("'power': true", "'power': false") + " }")))
            {
                WithBasicWindow(true, (form, manager) =>
                {
                    TelvotecMnsDevice pole = (TelvotecMnsDevice)manager.DeviceList[0];
                    pole.Mute = true;
                    manager.SelectedDeviceIndex = 0;
                    Ui.Find<Button>(form, b => b.Text == "Siren").PerformClick();
                    Ui.Pump(200);

                    Assert.True(pole.PowerState);
                    Assert.False(pole.Mute);
                    Assert.Equal("Siren", ((AudioStreamerLibrary.Devices.BarixStreamingDevice)pole.AudioStreamer).PlayingPreset.Name);
                    Assert.True(Ui.Field<ToolStripProgressBar>(form, "tschProgressBarAudioPlayback").Visible);
                    Assert.Equal(50, Ui.Field<ToolStripProgressBar>(form, "toolStripProgressBarAudioLevel").Value);
                });
            }
        }

        [Fact]
        public void AlarmDialogListsRemoteAlarmsFollowsThemAndClosesWhenNoneIsLeft()
        {
            SaveDevices(Mns("127.0.0.31", "Pole"));
            using (Network network = new Network(NetworkOf(Pole + ", 'alarm1': true, 'remotePlayback': true }")))
            {
                WithBasicWindow(true, (form, manager) =>
                {
                    Assert.True(Ui.WaitFor(() => Ui.OpenForm<AlarmDialog>() != null));
                    AlarmDialog dialog = Ui.OpenForm<AlarmDialog>();
                    Assert.Equal("Alarm Active", dialog.Text);
                    Assert.Equal("Pole alarm 1 active" + Environment.NewLine, dialog.Message);
                    Assert.False(form.PanelMain.Enabled);

                    network.Write(NetworkOf(Pole + ", 'alarm1': true, 'alarm2': true, 'remotePlayback': true }"));
                    Assert.True(Ui.WaitFor(() => dialog.Message.Contains("Pole alarm 2 active")));
                    Assert.Same(dialog, Ui.OpenForm<AlarmDialog>());

                    network.Write(NetworkOf(Pole + " }"));
                    Assert.True(Ui.WaitFor(() => Ui.OpenForm<AlarmDialog>() == null));
                    Assert.True(form.PanelMain.Enabled);
                });
            }
        }

        [Fact]
        public void AlarmListHoldsOnlyRemotePlaybackAlarmsOfConnectedDevices()
        {
            SaveDevices(Mns("127.0.0.31", "Pole"), Mns("127.0.0.32", "Gate"));
            string pole = Pole + ", 'alarm1': true, 'remotePlayback': true }";
            using (Network network = new Network(NetworkOf(pole + ", " + Gate + ", 'alarm2': true }")))
            {
                WithBasicWindow(true, (form, manager) =>
                {
                    Assert.True(Ui.WaitFor(() => Ui.OpenForm<AlarmDialog>() != null));
                    AlarmDialog dialog = Ui.OpenForm<AlarmDialog>();
                    Ui.Pump(1500);
                    Assert.Equal("Pole alarm 1 active" + Environment.NewLine, dialog.Message);

                    network.Write(NetworkOf(pole + ", " + Gate + ", 'alarm2': true, 'remotePlayback': true }"));
                    Assert.True(Ui.WaitFor(() => dialog.Message == "Pole alarm 1 active" + Environment.NewLine + "Gate alarm 2 active" + Environment.NewLine));

                    network.Write(NetworkOf(Gate + ", 'alarm2': true, 'remotePlayback': true }"));
                    Assert.True(Ui.WaitFor(() => dialog.Message == "Gate alarm 2 active" + Environment.NewLine));
                });
            }
        }

        [Fact]
        public void ActiveAudioEventIsShownAndAbortAbortsTheAutomation()
        {
            TelvotecMnsDevice saved = SaveDevices(Mns("127.0.0.31", "Pole"))[0];
            CommonLibrary.DataManager.Instance.SettingAutomationEvents = new StringCollection
            {
                "{ \"name\": \"Fire drill\", \"action\": \"AudioPlayback\", \"device\": \"" + saved.Guid + "\" }",
                "{ \"name\": \"Lunch bell\", \"action\": \"AudioPlayback\", \"device\": \"" + saved.Guid + "\" }"
            };
            using (Network network = new Network(NetworkOf(Pole + " }", "'Fire drill'")))
            {
                WithBasicWindow(true, (form, manager) =>
                {
                    Assert.True(Ui.WaitFor(() => Ui.OpenForm<AlarmDialog>() != null));
                    AlarmDialog dialog = Ui.OpenForm<AlarmDialog>();
                    Assert.Equal("Automation Event Active", dialog.Text);
                    Assert.Equal("Fire drill" + Environment.NewLine, dialog.Message);

                    network.Write(NetworkOf(Pole + " }", "'Fire drill', 'Lunch bell'"));
                    Assert.True(Ui.WaitFor(() => dialog.Message == "Fire drill" + Environment.NewLine + "Lunch bell" + Environment.NewLine));

                    Ui.Find<Button>(dialog, b => b.Visible && b.Text == "Abort").PerformClick();
                    Assert.True(Ui.WaitFor(() => Ui.OpenForm<AlarmDialog>() == null));
                    Assert.DoesNotContain(manager.AutomationManager.Events, e => e.IsActive);
                    Assert.True(form.PanelMain.Enabled);
                    Ui.Pump(1500);
                    Assert.Null(Ui.OpenForm<AlarmDialog>());
                });
            }
        }

        [Fact]
        public void PowerControlEventShowsThePowerProgressOfItsDevice()
        {
            TelvotecMnsDevice saved = SaveDevices(Mns("127.0.0.31", "Pole"))[0];
            CommonLibrary.DataManager.Instance.SettingAutomationEvents = new StringCollection
            {
                "{ \"name\": \"Lights out\", \"action\": \"PowerControl\", \"device\": \"" + saved.Guid + "\" }"
            };
            using (Network network = new Network(NetworkOf(Pole + " }")))
            using (DialogAnswers answers = new DialogAnswers())
            {
                WithBasicWindow(true, (form, manager) =>
                {
                    network.Write(NetworkOf(Pole + " }", "'Lights out'"));
                    Assert.True(Ui.WaitFor(() => !((TelvotecMnsDevice)manager.DeviceList[0]).PowerState));
                    Assert.Equal(new[] { "Waiting for RalriTec to power off...: " }, answers.Messages);
                    Assert.Null(Ui.OpenForm<AlarmDialog>());
                });
            }
        }

        [Fact]
        public void PowerToggleWarnsFlipsThePowerAndShowsTheProgress()
        {
            CommonControls.Properties.Settings.Default.SettingShowPowerOffWarning = true;
            SaveDevices(Mns("127.0.0.31", "Mast"));
            using (new Network(NetworkOf(Pole + " }")))
            using (DialogAnswers answers = new DialogAnswers("Yes"))
            {
                WithBasicWindow(true, (form, manager) =>
                {
                    manager.SelectedDeviceIndex = 0;
                    Press(form, Keys.Control | Keys.P);
                    Assert.False(((TelvotecMnsDevice)manager.DeviceList[0]).PowerState);
                });
                Assert.Equal(new[] { "Power Off Warning: You are about to power off. Do you wish to continue?", "Waiting for RalriTec to power off...: " }, answers.Messages);
            }
            Assert.Contains("127.0.0.31,Mast: Powering off (should take 5 seconds)", TraceLog());
        }

        [Fact]
        public void PowerDelaysFollowTheDeviceType()
        {
            SaveDevices(Mns("127.0.0.31", "Pa", TelvotecDeviceTypes.TelvotecPa), Mns("127.0.0.32", "Mini", TelvotecDeviceTypes.TelvotecMiniMnsPa),
                Mns("127.0.0.33", "Lrs", TelvotecDeviceTypes.TelvotecLrsPa));
            string devices = string.Join(", ", Enumerable.Range(31, 3).Select(i => "{ 'kind': 'telvotec', 'ip': '127.0.0." + i + "', 'power': true }"));
            using (new Network(NetworkOf(devices)))
            using (new DialogAnswers())
            {
                WithBasicWindow(true, (form, manager) =>
                {
                    foreach (ICommunicationsDevice device in manager.DeviceList)
                    {
                        Ui.Call(form, "HandleDevicePowerToggle", device, true);
                    }
                    Ui.Call(form, "HandleDevicePowerToggle", manager.DeviceList[0], true);
                });
            }
            string trace = TraceLog();
            Assert.Contains("127.0.0.31,Pa: Powering off (should take 1 seconds)", trace);
            Assert.Contains("127.0.0.32,Mini: Powering off (should take 1 seconds)", trace);
            Assert.Contains("127.0.0.33,Lrs: Powering off (should take 4 seconds)", trace);
            Assert.Contains("127.0.0.31,Pa: Powering on (should take 20 seconds)", trace);
        }

        [Fact]
        public void PowerOffWarningSwitchedOffStaysOff()
        {
            CommonControls.Properties.Settings.Default.SettingShowPowerOffWarning = true;
            SaveDevices(Mns("127.0.0.31", "Pole"));
            using (new Network(NetworkOf(Pole + " }")))
            {
                DialogSteps steps = new DialogSteps(dialog =>
                {
                    if (dialog is MessageDialog)
                    {
                        Ui.Find<CheckBox>(dialog).Checked = false;
                        Ui.Find<Button>(dialog, b => b.Text == "Yes").PerformClick();
                    }
                    else
                    {
                        dialog.DialogResult = DialogResult.Cancel;
                    }
                });
                using (steps)
                {
                    WithBasicWindow(true, (form, manager) =>
                    {
                        manager.SelectedDeviceIndex = 0;
                        for (int i = 0; i < 3; i++)
                        {
                            Press(form, Keys.Control | Keys.P);
                        }
                        Assert.False(((TelvotecMnsDevice)manager.DeviceList[0]).PowerState);
                    });
                }
                Assert.Single(steps.Opened, o => o.StartsWith("MessageDialog"));
                Assert.Equal(4, steps.Opened.Count);
            }
            CommonControls.Properties.Settings.Default.Reload();
            Assert.False(CommonControls.Properties.Settings.Default.SettingShowPowerOffWarning);
        }

        [Fact]
        public void KeysOpenTheProjectsDialogsAndOptionsRestartClosesTheWindow()
        {
            CommonControls.Properties.Settings.Default.SettingTestMode = false;
            TelvotecMnsDevice saved = SaveDevices(Mns("127.0.0.31", "Pole"))[0];
            bool restarting = false;
            DialogSteps steps = new DialogSteps(dialog =>
            {
                if (dialog is FormDeviceOptions)
                {
                    Ui.Find<CheckBox>(dialog, c => c.Text == "Test mode").Checked = true;
                    Ui.Find<Button>(dialog, b => b.Text == "Save").PerformClick();
                }
                else
                {
                    dialog.DialogResult = DialogResult.Cancel;
                }
            });
            using (new Network(NetworkOf(Pole + " }")))
            using (steps)
            {
                WithBasicWindow(false, (form, manager) =>
                {
                    manager.SelectedDeviceIndex = 0;
                    foreach (Keys keys in new[] { Keys.F1, Keys.Control | Keys.M, Keys.Control | Keys.U, Keys.Control | Keys.T })
                    {
                        Press(form, keys);
                    }
                    TelvotecDeviceDialogTools tools = Ui.OpenForm<TelvotecDeviceDialogTools>();
                    Assert.Equal(saved.Guid, tools.Telvotec.Guid);
                    Assert.True(tools.Visible);
                    form.FormClosed += (sender, e) => restarting = form.Restarting;
                    Press(form, Keys.Control | Keys.O);
                    Assert.True(form.IsDisposed);
                });
            }
            Assert.Equal(new[] { "AboutBox: About RalriTec", "RalriTecFormListManager: Manage Device List", "TelvotecAutomationManagerForm: Automation", "FormDeviceOptions: Options" }, steps.Opened);
            Assert.True(restarting);
        }

        [Fact]
        public void LayoutAndMapSettingsAreSavedOnCloseAndRestoredOnTheNextStart()
        {
            SaveDevices(Mns("127.0.0.31", "Pole"));
            CommonControls.Properties.Settings.Default.SettingFormMainMaximized = true;
            int[] splitters = { 120, 250, 400 };
            using (new DialogAnswers("Yes"))
            {
                WithBasicWindow(false, (form, manager) =>
                {
                    form.Location = new Point(40, 30);
                    form.Size = new Size(1000, 700);
                    Ui.Pump(200);
                    Ui.Field<SplitContainer>(form, "splitContainerMain").SplitterDistance = splitters[0];
                    Ui.Field<SplitContainer>(form, "splitContainerLeft").SplitterDistance = splitters[1];
                    Ui.Field<SplitContainer>(form, "splitContainerRight").SplitterDistance = splitters[2];
                    TelvotecControls.UserControls.TelvotecDeviceNavigatorMap map = Ui.Field<TelvotecControls.UserControls.TelvotecDeviceNavigatorMap>(form, "telvotecDeviceNavigatorMap");
                    map.NumberOfCircles = 5;
                    map.Zoom = 150;
                    form.Close();
                    Assert.True(form.IsDisposed);
                });
            }
            Properties.Settings.Default.Reload();
            CommonControls.Properties.Settings.Default.Reload();
            TelvotecControls.Properties.Settings.Default.Reload();
            WithBasicWindow(false, (form, manager) =>
            {
                Assert.Equal(new Point(40, 30), form.Location);
                Assert.Equal(new Size(1000, 700), form.Size);
                Assert.Equal(splitters, new[] { "splitContainerMain", "splitContainerLeft", "splitContainerRight" }.Select(n => Ui.Field<SplitContainer>(form, n).SplitterDistance));
                TelvotecControls.UserControls.TelvotecDeviceNavigatorMap map = Ui.Field<TelvotecControls.UserControls.TelvotecDeviceNavigatorMap>(form, "telvotecDeviceNavigatorMap");
                Assert.Equal(5, map.NumberOfCircles);
                Assert.Equal(150, map.Zoom);
                Assert.False(form.Maximized);
            });

            // Xvfb has no window manager to maximize a window: the setting a maximized window leaves is written here.
            CommonControls.Properties.Settings.Default.SettingFormMainMaximized = true;
            CommonControls.Properties.Settings.Default.Save();
            WithBasicWindow(false, (form, manager) => Assert.True(form.Maximized));
        }
    }
}
