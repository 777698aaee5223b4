/*
 * Tests drive the basic mode window end to end. Each test stores a device list in the shared
 * settings, and sometimes automation events or audio presets as well. It then opens a Network with
 * device states written as JSON-like text, and works the window through key presses, button clicks
 * and private-field lookups. Network.Write swaps the reported state during a test, and Ui.WaitFor
 * polls until the window has reacted to the alarm, event or power change. DialogAnswers records
 * the text of each message box and is given answers that match the expected dialogs by position,
 * so the order of actions fixes the expected message lists.
 */
using System;
using System.Collections.Specialized;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AudioStreamerLibrary.AudioIo;
using CommonControls.Forms;
using RalriTec.Forms;
using TelvotecLibrary.Devices;
using Xunit;

namespace RalriTec.Tests
{
    /// <summary>Part C: the basic mode window, as the program opens it.</summary>
    public class BasicModeTests : IDisposable
    {
        /// <summary>
        /// Each entry is left without its closing brace so a test can append fields such as alarm
        /// flags and then close the object; NetworkOf expects complete objects.
        /// </summary>
        private const string Pole = "{ 'kind': 'barix', 'ip': '127.0.0.31', 'name': 'Pole', 'type': 'RalriTec', 'firmware': 'Custom', 'power': true";
        private const string Gate = "{ 'kind': 'barix', 'ip': '127.0.0.32', 'name': 'Gate', 'type': 'RalriTec', 'firmware': 'Custom', 'power': true";

        /// <summary>Puts back the shared settings that these tests change.</summary>
        public void Dispose()
        {
            // xUnit builds a new instance for every test and disposes it afterwards, so resetting
            // these shared values here keeps one test's settings from reaching the next.
            CommonControls.Properties.Settings.Default.SettingShowPowerOffWarning = true;
            CommonControls.Properties.Settings.Default.SettingFormMainMaximized = false;
            CommonControls.Properties.Settings.Default.SettingTestMode = false;
            CommonControls.Properties.Settings.Default.Save();
            // An empty collection, saved, leaves later tests with no automation events.
            CommonLibrary.DataManager.Instance.SettingAutomationEvents = new StringCollection();
            CommonLibrary.DataManager.Instance.Save();
        }

        /// <summary>The network file with the given device entries (each ends its own object) and active events.</summary>
        private static string NetworkOf(string devices, string activeEvents = "")
        {
            // For example, NetworkOf("{...}", "'A', 'B'") gives "{ 'devices': [ {...} ],
            // 'activeEvents': [ 'A', 'B' ] }"; the default gives an empty activeEvents array.
            return "{ 'devices': [ " + devices + " ], 'activeEvents': [ " + activeEvents + " ] }";
        }

        /// <summary>Saves the device list of MNS devices (type RalriTec) at the addresses and gives back the first.</summary>
        private static TelvotecMnsDevice SaveDevices(params string[] addressesAndNames)
        {
            // Arguments come in address and name pairs, so an odd count indexes past the end at i
            // + 1.
            StringCollection list = new StringCollection();
            TelvotecMnsDevice first = null;
            for (int i = 0; i < addressesAndNames.Length; i += 2)
            {
                TelvotecMnsDevice device = new TelvotecMnsDevice { RemoteIpAddress = addressesAndNames[i], DeviceName = addressesAndNames[i + 1] };
                // Only the first device built is kept; later ones leave it unchanged.
                first = first ?? device;
                // Each device takes two strings, its type name followed by its serialized form, so
                // two devices give a list of four.
                list.Add(device.TelvotecType.ToString());
                list.Add(device.Stringify());
            }
            // The tests read these devices back by index from the window's
            // DeviceManager.DeviceList, and one test compares the returned device's Guid with the
            // device the window shows.
            CommonControls.Properties.Settings.Default.SettingNetworkDeviceList = list;
            CommonControls.Properties.Settings.Default.Save();
            return first;
        }

        /// <summary>
        /// Saves one automation event per name, each a JSON object carrying the given action and
        /// the device's Guid; the names are placed into the JSON text exactly as written.
        /// </summary>
        private static void SaveEvents(TelvotecMnsDevice device, string action, params string[] names)
        {
            // A fresh collection replaces any events left by earlier tests before the new ones are
            // added.
            CommonLibrary.DataManager.Instance.SettingAutomationEvents = new StringCollection();
            CommonLibrary.DataManager.Instance.SettingAutomationEvents.AddRange(names
                .Select(name => "{ \"name\": \"" + name + "\", \"action\": \"" + action + "\", \"device\": \"" + device.Guid + "\" }").ToArray());
            CommonLibrary.DataManager.Instance.Save();
        }

        /// <summary>
        /// The cast throws if the window's DeviceManager is not a RalriTecGroupManager.
        /// </summary>
        private static RalriTecGroupManager manager(RalriTecFormBasicMode form)
        {
            return (RalriTecGroupManager)form.DeviceManager;
        }

        /// <summary>
        /// The tests only use index 0, which is the single device they save.
        /// </summary>
        private static TelvotecMnsDevice device(RalriTecFormBasicMode form, int index)
        {
            return (TelvotecMnsDevice)form.DeviceManager.DeviceList[index];
        }

        /// <summary>
        /// Calls the form's OnKeyDown with the key combination, so Keys.Control | Keys.P acts as
        /// Ctrl+P without a real key event or focus.
        /// </summary>
        private static void Press(RalriTecFormBasicMode form, Keys keys)
        {
            Ui.Call(form, "OnKeyDown", new KeyEventArgs(keys));
        }

        /// <summary>
        /// The pole is reported powered off and is muted before the click, so the asserts show that
        /// the preset powers it on, unmutes it and starts playback.
        /// </summary>
        [Fact]
        public void PresetClickPreparesTheGroupPlaysAndShowsPlaybackAndLevel()
        {
            AudioStreamerLibrary.DataManager.Instance.SettingAudioPresets = new StringCollection { "Siren|siren.wav|F2", "Evacuate|evacuate.wav|F3" };
            SaveDevices("127.0.0.31", "Pole");
            // Replacing the power flag makes the network report the pole as off.
            using (new Network(NetworkOf(Pole.Replace("'power': true", "'power': false") + " }")))
            {
                Start.Window<RalriTecFormBasicMode>(true, form =>
                {
                    TelvotecMnsDevice pole = device(form, 0);
                    // Muting first is what lets the later Assert.False prove that the preset click
                    // clears the mute.
                    pole.Mute = true;
                    form.DeviceManager.SelectedDeviceIndex = 0;
                    Ui.Find<Button>(form, b => b.Text == "Siren").PerformClick();
                    // Pumps the message loop so the work that follows the click runs before the
                    // asserts.
                    Ui.Pump(200);

                    Assert.True(pole.PowerState);
                    Assert.False(pole.Mute);
                    Assert.True(Ui.Field<ToolStripProgressBar>(form, "tschProgressBarAudioPlayback").Visible);
                    // The sample peak is scaled to a percentage and truncated, so 0.427 gives 42;
                    // the audio level bar must show exactly that value.
                    int level = (int)(pole.AudioStreamer.AggregateMaxSample * 100);
                    Assert.True(level > 0);
                    Assert.Equal(level, Ui.Field<ToolStripProgressBar>(form, "toolStripProgressBarAudioLevel").Value);
                });
            }
        }

        /// <summary>
        /// One remote-playback alarm opens the dialog and disables the main panel. A second alarm
        /// updates the same dialog instance, and clearing every alarm closes it and enables the
        /// panel again.
        /// </summary>
        [Fact]
        public void AlarmDialogListsRemoteAlarmsFollowsThemAndClosesWhenNoneIsLeft()
        {
            SaveDevices("127.0.0.31", "Pole");
            using (Network network = new Network(NetworkOf(Pole + ", 'alarm1': true, 'remotePlayback': true }")))
            {
                Start.Window<RalriTecFormBasicMode>(true, form =>
                {
                    Assert.True(Ui.WaitFor(() => Ui.OpenForm<AlarmDialog>() != null));
                    AlarmDialog dialog = Ui.OpenForm<AlarmDialog>();
                    Assert.Equal("Alarm Active", dialog.Text);
                    Assert.Equal("Pole alarm 1 active" + Environment.NewLine, dialog.Message);
                    Assert.False(form.PanelMain.Enabled);

                    // Adding alarm2 must extend the message of the open dialog rather than open a
                    // new one.
                    network.Write(NetworkOf(Pole + ", 'alarm1': true, 'alarm2': true, 'remotePlayback': true }"));
                    Assert.True(Ui.WaitFor(() => dialog.Message.Contains("Pole alarm 2 active")));
                    Assert.Same(dialog, Ui.OpenForm<AlarmDialog>());

                    // A bare entry carries no alarm flags, which leaves no alarm to list.
                    network.Write(NetworkOf(Pole + " }"));
                    Assert.True(Ui.WaitFor(() => Ui.OpenForm<AlarmDialog>() == null));
                    Assert.True(form.PanelMain.Enabled);
                });
            }
        }

        /// <summary>
        /// Gate reports alarm2 without remotePlayback, so it must stay out of the list. Once Gate
        /// reports remotePlayback its line follows Pole's, and once Pole is no longer reported only
        /// Gate's line remains.
        /// </summary>
        [Fact]
        public void AlarmListHoldsOnlyRemotePlaybackAlarmsOfConnectedDevices()
        {
            SaveDevices("127.0.0.31", "Pole", "127.0.0.32", "Gate");
            string pole = Pole + ", 'alarm1': true, 'remotePlayback': true }";
            using (Network network = new Network(NetworkOf(pole + ", " + Gate + ", 'alarm2': true }")))
            {
                Start.Window<RalriTecFormBasicMode>(true, form =>
                {
                    Assert.True(Ui.WaitFor(() => Ui.OpenForm<AlarmDialog>() != null));
                    AlarmDialog dialog = Ui.OpenForm<AlarmDialog>();
                    // The fixed wait gives the window time to add Gate's alarm if it were going
                    // to, so the exact-match assert that follows is meaningful.
                    Ui.Pump(1500);
                    Assert.Equal("Pole alarm 1 active" + Environment.NewLine, dialog.Message);

                    network.Write(NetworkOf(pole + ", " + Gate + ", 'alarm2': true, 'remotePlayback': true }"));
                    Assert.True(Ui.WaitFor(() => dialog.Message == "Pole alarm 1 active" + Environment.NewLine + "Gate alarm 2 active" + Environment.NewLine));

                    // Pole is left out of the device list, so its alarm must drop from the
                    // message.
                    network.Write(NetworkOf(Gate + ", 'alarm2': true, 'remotePlayback': true }"));
                    Assert.True(Ui.WaitFor(() => dialog.Message == "Gate alarm 2 active" + Environment.NewLine));
                });
            }
        }

        /// <summary>
        /// An AudioPlayback event opens an "Automation Event Active" dialog and starts audio. Abort
        /// closes the dialog, clears every active event and stops the audio. Aborted events stay
        /// out of the next dialog even while the network still lists them.
        /// </summary>
        [Fact]
        public void ActiveAudioEventIsShownAndAbortStopsItsAudioAndLeavesItOutOfTheNextDialog()
        {
            SaveEvents(SaveDevices("127.0.0.31", "Pole"), "AudioPlayback", "Fire drill", "Lunch bell", "Lockdown");
            using (Network network = new Network(NetworkOf(Pole + " }")))
            {
                Start.Window<RalriTecFormBasicMode>(true, form =>
                {
                    network.Write(NetworkOf(Pole + " }", "'Fire drill'"));
                    Assert.True(Ui.WaitFor(() => Ui.OpenForm<AlarmDialog>() != null));
                    AlarmDialog dialog = Ui.OpenForm<AlarmDialog>();
                    Assert.Equal("Automation Event Active", dialog.Text);
                    Assert.Equal("Fire drill" + Environment.NewLine, dialog.Message);
                    Assert.NotEqual(AudioStateType.Stopped, device(form, 0).AudioStreamer.AudioStreamState);

                    network.Write(NetworkOf(Pole + " }", "'Fire drill', 'Lunch bell'"));
                    Assert.True(Ui.WaitFor(() => dialog.Message == "Fire drill" + Environment.NewLine + "Lunch bell" + Environment.NewLine));

                    // Only a visible button with the Abort text is clicked.
                    Ui.Find<Button>(dialog, b => b.Visible && b.Text == "Abort").PerformClick();
                    Assert.True(Ui.WaitFor(() => Ui.OpenForm<AlarmDialog>() == null));
                    Assert.DoesNotContain(manager(form).AutomationManager.Events, e => e.IsActive);
                    Assert.True(Ui.WaitFor(() => device(form, 0).AudioStreamer.AudioStreamState == AudioStateType.Stopped));
                    Assert.True(form.PanelMain.Enabled);

                    // Fire drill and Lunch bell are still reported active but were aborted, so
                    // only Lockdown should appear.
                    network.Write(NetworkOf(Pole + " }", "'Fire drill', 'Lunch bell', 'Lockdown'"));
                    Assert.True(Ui.WaitFor(() => Ui.OpenForm<AlarmDialog>() != null));
                    Assert.Equal("Lockdown" + Environment.NewLine, Ui.OpenForm<AlarmDialog>().Message);
                });
            }
        }

        /// <summary>
        /// A PowerControl event powers the device off without an alarm dialog; the only message
        /// recorded is the power-off progress.
        /// </summary>
        [Fact]
        public void PowerControlEventShowsThePowerProgressOfItsDevice()
        {
            SaveEvents(SaveDevices("127.0.0.31", "Pole"), "PowerControl", "Lights out");
            using (Network network = new Network(NetworkOf(Pole + " }")))
            using (DialogAnswers answers = new DialogAnswers())
            {
                Start.Window<RalriTecFormBasicMode>(true, form =>
                {
                    network.Write(NetworkOf(Pole + " }", "'Lights out'"));
                    Assert.True(Ui.WaitFor(() => !device(form, 0).PowerState));
                    Assert.Null(Ui.OpenForm<AlarmDialog>());
                });
                // Checked after the window has closed, once every message has been recorded.
                Assert.Equal(new[] { "Waiting for RalriTec to power off...: " }, answers.Messages);
            }
        }

        /// <summary>
        /// The device is saved as "Mast" while the network reports "Pole", and the trace line is
        /// expected to carry the saved name.
        /// </summary>
        [Fact]
        public void PowerToggleWarnsFlipsThePowerAndShowsTheProgress()
        {
            CommonControls.Properties.Settings.Default.SettingShowPowerOffWarning = true;
            SaveDevices("127.0.0.31", "Mast");
            TraceLog trace = new TraceLog();
            int delay = 0;
            using (new Network(NetworkOf(Pole + " }")))
            using (DialogAnswers answers = new DialogAnswers("Yes"))
            {
                Start.Window<RalriTecFormBasicMode>(true, form =>
                {
                    form.DeviceManager.SelectedDeviceIndex = 0;
                    // The reset interval is read as milliseconds and truncated to whole seconds,
                    // for example 15500 gives 15, which must match the number in the trace text.
                    delay = (int)(device(form, 0).DeviceResetTimerInterval / 1000.0);
                    Press(form, Keys.Control | Keys.P);
                    Assert.False(device(form, 0).PowerState);
                });
                // The warning is answered "Yes", then the progress message follows.
                Assert.Equal(new[] { "Power Off Warning: You are about to power off. Do you wish to continue?", "Waiting for RalriTec to power off...: " }, answers.Messages);
            }
            // Checked after the window and the dialogs are gone, so the full trace has been
            // written.
            Assert.Contains("127.0.0.31,Mast: Powering off (should take " + delay + " seconds)", trace.Text);
        }

        [Fact]
        public void PowerOffWarningSwitchedOffStaysOff()
        {
            CommonControls.Properties.Settings.Default.SettingShowPowerOffWarning = true;
            SaveDevices("127.0.0.31", "Pole");
            // Unchecks the dialog's only checkbox to turn the warning off, then confirms with Yes.
            Action<Form> dontShowAgain = dialog =>
            {
                Ui.Find<CheckBox>(dialog).Checked = false;
                Ui.Find<Button>(dialog, b => b.Text == "Yes").PerformClick();
            };
            using (new Network(NetworkOf(Pole + " }")))
            using (DialogAnswers answers = new DialogAnswers(dontShowAgain))
            {
                Start.Window<RalriTecFormBasicMode>(true, form =>
                {
                    form.DeviceManager.SelectedDeviceIndex = 0;
                    // Three toggles turn the device off, on and off again, ending with PowerState
                    // false.
                    for (int i = 0; i < 3; i++)
                    {
                        Press(form, Keys.Control | Keys.P);
                    }
                    Assert.False(device(form, 0).PowerState);
                });
                // The warning shows once; the other three messages come with the three toggles,
                // making four in all.
                Assert.Single(answers.Messages, m => m.StartsWith("Power Off Warning"));
                Assert.Equal(4, answers.Messages.Count);
            }
            // Reloading reads the stored value, so the assert shows the unchecked box was saved
            // and not just held in memory.
            CommonControls.Properties.Settings.Default.Reload();
            Assert.False(CommonControls.Properties.Settings.Default.SettingShowPowerOffWarning);
        }

        /// <summary>
        /// The answers line up with the dialogs in this order: About, the disconnect warning (Yes),
        /// Manage Device List, Automation, then Options, where test mode is switched on and saved.
        /// Options must close the window and set the selector's Restarting flag.
        /// </summary>
        [Fact]
        public void KeysOpenTheProjectsDialogsManageTheListWhileConnectedAndOptionsRestartClosesTheWindow()
        {
            CommonControls.Properties.Settings.Default.SettingTestMode = false;
            TelvotecMnsDevice saved = SaveDevices("127.0.0.31", "Pole");
            bool restarting = false;
            bool reconnected = false;
            Action<Form> testMode = dialog =>
            {
                Ui.Find<CheckBox>(dialog, c => c.Text == "Test mode").Checked = true;
                Ui.Find<Button>(dialog, b => b.Text == "Save").PerformClick();
            };
            using (new Network(NetworkOf(Pole + " }")))
            using (DialogAnswers answers = new DialogAnswers(null, "Yes", null, null, testMode))
            {
                Start.Window<RalriTecFormBasicMode>(true, form =>
                {
                    form.DeviceManager.SelectedDeviceIndex = 0;
                    Press(form, Keys.F1);
                    Press(form, Keys.Control | Keys.M);
                    // Captured after the manage-list dialog closes, to show that the device
                    // manager is connected again after the disconnect that was answered Yes.
                    reconnected = form.DeviceManager.Connected;
                    Press(form, Keys.Control | Keys.U);
                    Press(form, Keys.Control | Keys.T);
                    // The tools window must show the saved device, matched by Guid, and stay
                    // visible.
                    TelvotecDeviceDialogTools tools = Ui.OpenForm<TelvotecDeviceDialogTools>();
                    Assert.Equal(saved.Guid, tools.Telvotec.Guid);
                    Assert.True(tools.Visible);
                    RalriTecFormSelector selector = Ui.OpenForm<RalriTecFormSelector>();
                    // The flag is recorded at close and then cleared.
                    selector.FormClosed += (sender, e) =>
                    {
                        restarting = selector.Restarting;
                        selector.Restarting = false;
                    };
                    Press(form, Keys.Control | Keys.O);
                    Assert.True(form.IsDisposed);
                });
                Assert.Equal(new[] { "About RalriTec: ", "Warning: Please disconnect before you manage the device list. Disconnect now?",
                    "Manage Device List: ", "Automation: ", "Options: " }, answers.Messages);
            }
            Assert.True(reconnected);
            Assert.True(restarting);
        }

        /// <summary>
        /// Location, size, three splitter distances and the map's circle count are changed in one
        /// window and must come back in the next one.
        /// </summary>
        [Fact]
        public void LayoutAndMapSettingsAreSavedOnCloseAndRestoredOnTheNextStart()
        {
            SaveDevices("127.0.0.31", "Pole");
            CommonControls.Properties.Settings.Default.SettingFormMainMaximized = true;
            int[] splitters = { 120, 250, 400 };
            string[] splitContainers = { "splitContainerMain", "splitContainerLeft", "splitContainerRight" };
            Start.Window<RalriTecFormBasicMode>(false, form =>
            {
                form.Location = new Point(40, 30);
                form.Size = new Size(1000, 700);
                Ui.Pump(200);
                for (int i = 0; i < splitters.Length; i++)
                {
                    Ui.Field<SplitContainer>(form, splitContainers[i]).SplitterDistance = splitters[i];
                }
                Ui.Field<TelvotecControls.UserControls.TelvotecDeviceNavigatorMap>(form, "telvotecDeviceNavigatorMap").NumberOfCircles = 5;
            });
            // Reloading all three settings classes makes the second window read the values stored
            // at close rather than values still held in memory.
            Properties.Settings.Default.Reload();
            CommonControls.Properties.Settings.Default.Reload();
            TelvotecControls.Properties.Settings.Default.Reload();
            Start.Window<RalriTecFormBasicMode>(false, form =>
            {
                Assert.Equal(new Point(40, 30), form.Location);
                Assert.Equal(new Size(1000, 700), form.Size);
                Assert.Equal(splitters, splitContainers.Select(n => Ui.Field<SplitContainer>(form, n).SplitterDistance));
                Assert.Equal(5, Ui.Field<TelvotecControls.UserControls.TelvotecDeviceNavigatorMap>(form, "telvotecDeviceNavigatorMap").NumberOfCircles);
                // The maximized flag was set before the first start, yet the second window opens
                // normal, because the value the first window stored on close replaces it.
                Assert.False(form.Maximized);
            });

            // Xvfb has no window manager to maximize a window: the setting a maximized window leaves is written here.
            CommonControls.Properties.Settings.Default.SettingFormMainMaximized = true;
            // Saved so the next start reads the flag from storage.
            CommonControls.Properties.Settings.Default.Save();
            Start.Window<RalriTecFormBasicMode>(false, form => Assert.True(form.Maximized));
        }
    }
}
