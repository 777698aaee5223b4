/*
 * Tests that open the options dialog from the advanced window's About tab and the tools dialog
 * from the basic window. They change values through the dialogs' own controls, then reload every
 * settings store to check what was written or kept. Each test seeds and saves the stores it
 * depends on before it opens a window. Values read inside a dialog callback are copied into locals
 * and asserted only after the window call returns. Dispose runs after every test: it resets the
 * page stores and puts back the two CommonControls values that the tests change.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CommonControls.Components;
using CommonControls.Forms;
using RalriTec.Forms;
using RalriTec.UserControls;
using TelvotecControls.Forms;
using TelvotecLibrary.Devices;
using Xunit;
using AudioStreamerData = AudioStreamerLibrary.DataManager;
using CommonData = CommonLibrary.DataManager;
using CommonSettings = CommonControls.Properties.Settings;
using TelvotecSettings = TelvotecControls.Properties.Settings;

namespace RalriTec.Tests
{
    /// <summary>Part E: the options and tools dialogs, as the program opens them.</summary>
    public class OptionsAndToolsTests : IDisposable
    {
        private const string PierNetwork = "{ 'devices': [ { 'kind': 'barix', 'ip': '127.0.0.31', 'name': 'Pier', 'type': 'RalriTec', 'firmware': 'Custom', 'username': 'root', 'password': 'pier-pass' } ] }";

        /// <summary>The settings the options pages and the tools dialog keep, but CommonControls' (which holds the device list).</summary>
        private static readonly CommonLibrary.StandInSettings[] pageSettings =
        {
            CommonData.Instance, AudioStreamerData.Instance, RouterLibrary.DataManager.Instance, MassNotificationLibrary.DataManager.Instance,
            AudioAmplifierLibrary.DataManager.Instance, TelvotecSettings.Default, NAudioControls.Properties.Settings.Default,
            RouterControls.Properties.Settings.Default, IoDeviceControls.Properties.Settings.Default
        };

        /// <summary>Loads the settings anew, as the next start of the program does.</summary>
        private static void reloadAll()
        {
            // CommonControls is reloaded on its own because it is not in pageSettings; after these
            // calls every getter returns the saved value rather than what a dialog left in memory.
            CommonSettings.Default.Reload();
            foreach (CommonLibrary.StandInSettings settings in pageSettings)
            {
                settings.Reload();
            }
        }

        /// <summary>Leaves the settings these tests change as a fresh start has them.</summary>
        public void Dispose()
        {
            // CommonControls is not reset here, so the device list saved by one test outlives it;
            // each test that needs devices therefore saves its own list first.
            foreach (CommonLibrary.StandInSettings settings in pageSettings)
            {
                settings.Reset();
            }
            CommonSettings.Default.SettingTestMode = false;
            CommonSettings.Default.SettingShowDisconnectWarning = true;
            // Saving matters: tests that call Reload would otherwise read the values a previous
            // test saved.
            CommonSettings.Default.Save();
        }

        /// <summary>Opens the options as the program does (Options on the advanced window's About tab) and runs the step on them.</summary>
        private static void options(Action<FormDeviceOptions> step)
        {
            Start.Window<RalriTecFormMainOld>(false, main =>
            {
                // The About tab is selected first, as a user would do before clicking the Options
                // button on that tab.
                Ui.Field<TabControl>(main, "tabControl").SelectedTab = Ui.Field<TabPage>(main, "tabPageAbout");
                // The using block ties the step to this one click and drops it right after, so
                // later dialogs of the same type are not handled by it.
                using (new When<FormDeviceOptions>(step))
                {
                    Ui.Find<Button>(Ui.Find<UserControlAboutRalriTec>(main), b => b.Name == "buttonOptions").PerformClick();
                }
            });
        }

        /// <summary>Selects the page's node as a user clicks it and returns the page shown.</summary>
        private static Control select(Form dialog, string title)
        {
            TreeView tree = Ui.Find<TreeView>(dialog);
            // Only the top-level nodes and their direct children are searched; Single throws if no
            // node or more than one node has the title, so a missing or duplicated page fails the
            // test here.
            tree.SelectedNode = tree.Nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(n.Nodes.Cast<TreeNode>())).Single(n => n.Text == title);
            // Single also checks that selecting a node leaves exactly one page control in the
            // details panel, and returns that page.
            return Ui.Find<Panel>(dialog, p => p.Name == "PanelOptionDetails").Controls.Cast<Control>().Single();
        }

        /// <summary>
        /// Clicks the button under parent whose visible text matches, so callers name buttons by
        /// their label and not by their field name.
        /// </summary>
        private static void press(Control parent, string text)
        {
            Ui.Find<Button>(parent, b => b.Text == text).PerformClick();
        }

        /// <summary>
        /// Saves a TTL of 40 and one preset, then opens the options. It records which control each
        /// of three pages shows, changes one value on each page and adds a second preset. After
        /// Save and a reload, each value must be in its own store: test mode in CommonControls,
        /// connect-on-startup in Telvotec, TTL in CommonLibrary, Barix discovery in AudioStreamer,
        /// and the MikroTik port in RouterLibrary.
        /// </summary>
        [Fact]
        public void OptionsShowTheProgramsPagesSaveThemAcrossARestartAndKeepAPresetAddedThere()
        {
            // Test mode starts off so that the later assert on true can only pass if the checkbox
            // change was saved.
            CommonSettings.Default.SettingTestMode = false;
            CommonSettings.Default.Save();
            CommonData.Instance.SettingMulticastTimeToLive = 40;
            CommonData.Instance.Save();
            AudioStreamerData.Instance.SettingAudioPresets = new StringCollection { "Siren|siren.wav|F2" };
            AudioStreamerData.Instance.Save();
            Type[] pages = null;
            int ttlShown = 0;
            options(dialog =>
            {
                // The same dialog is switched between pages repeatedly, so the test also relies on
                // select working more than once per dialog.
                pages = new[] { "General Environment", "Devices", "Discovery" }.Select(title => select(dialog, title).GetType()).ToArray();
                Ui.Find<CheckBox>(select(dialog, "General Environment"), c => c.Text == "Test mode").Checked = true;
                // The cast throws InvalidCastException if the Devices node ever shows another page
                // type.
                OptionDetailsRalriTecGeneralUserControl general = (OptionDetailsRalriTecGeneralUserControl)select(dialog, "Devices");
                // This is read before any change; the assert on 40 shows that the page loaded the
                // saved CommonLibrary value.
                ttlShown = general.MulticastTtl;
                general.ConnectOnStartup = false;
                general.MulticastTtl = 64;
                OptionDetailsRalriTecDiscoveryUserControl discovery = (OptionDetailsRalriTecDiscoveryUserControl)select(dialog, "Discovery");
                discovery.BarixDiscoveryEnabled = false;
                discovery.MikroTikDiscoveryPort = 5679;
                // The handler types a new preset, adds it and confirms; the final assert expects
                // it after the existing one: Siren, then Fire.
                using (new When<FormAudioPresetListManager>(presets =>
                {
                    Ui.Find<TextBox>(presets, t => t.Name == "textBoxPreset").Text = "Fire|fire.wav|F4";
                    press(presets, "Add");
                    press(presets, "OK");
                }))
                {
                    press(select(dialog, "Audio Streamer"), "Manage preset list");
                }
                // Save comes last, so the checks after reloadAll see only what this click wrote.
                press(dialog, "Save");
            });
            Assert.Equal(new[] { typeof(OptionDetailsRalriTecGeneralEnvironmentUserControl), typeof(OptionDetailsRalriTecGeneralUserControl),
                typeof(OptionDetailsRalriTecDiscoveryUserControl) }, pages);
            Assert.Equal(40, ttlShown);

            // Reloading drops the in-memory values, as a restart would, so the asserts below test
            // persistence.
            reloadAll();
            Assert.True(CommonSettings.Default.SettingTestMode);
            Assert.False(TelvotecSettings.Default.SettingConnectOnStartup);
            Assert.Equal(64, CommonData.Instance.SettingMulticastTimeToLive);
            Assert.False(AudioStreamerData.Instance.SettingDefaultBarixDiscoveryEnabled);
            Assert.Equal(5679, RouterLibrary.DataManager.Instance.SettingDefaultMikroTikDiscoveryPort);
            Assert.Equal(new[] { "Siren|siren.wav|F2", "Fire|fire.wav|F4" }, AudioStreamerData.Instance.SettingAudioPresets.Cast<string>());
        }

        /// <summary>
        /// Seeds three collections (one multicast group, one preset, one automation event) and two
        /// scalars (Barix port 31000, TTL 99). After Restore defaults and Save, the scalars return
        /// to their defaults (TTL 32, port 30718, connect-on-startup true). The three collections
        /// must still compare equal, item by item, to what was seeded.
        /// </summary>
        [Fact]
        public void RestoreDefaultsResetsTheOptionsButKeepsGroupsEventsAndPresets()
        {
            // One group is stored as three consecutive strings: address, port, flag.
            StringCollection groups = new StringCollection { "239.1.1.1", "5000", "True" };
            StringCollection presets = new StringCollection { "Siren|siren.wav|F2" };
            StringCollection events = new StringCollection { "{\"name\": \"Fire drill\", \"action\": \"AudioPlayback\", \"device\": \"\"}" };
            AudioStreamerData.Instance.SettingMulticastList = groups;
            AudioStreamerData.Instance.SettingAudioPresets = presets;
            AudioStreamerData.Instance.SettingDefaultBarixDiscoveryPort = 31000;
            AudioStreamerData.Instance.Save();
            CommonData.Instance.SettingAutomationEvents = events;
            CommonData.Instance.SettingMulticastTimeToLive = 99;
            CommonData.Instance.Save();
            int ttlShown = 0;
            options(dialog =>
            {
                press(dialog, "Restore defaults");
                // Reading the TTL after Restore defaults but before Save shows that the page
                // displays the default of 32 at once, not only after saving.
                ttlShown = ((OptionDetailsRalriTecGeneralUserControl)select(dialog, "Devices")).MulticastTtl;
                press(dialog, "Save");
            });
            Assert.Equal(32, ttlShown);
            reloadAll();
            Assert.Equal(32, CommonData.Instance.SettingMulticastTimeToLive);
            Assert.Equal(30718, AudioStreamerData.Instance.SettingDefaultBarixDiscoveryPort);
            Assert.True(TelvotecSettings.Default.SettingConnectOnStartup);
            Assert.Equal(groups.Cast<string>(), AudioStreamerData.Instance.SettingMulticastList.Cast<string>());
            Assert.Equal(presets.Cast<string>(), AudioStreamerData.Instance.SettingAudioPresets.Cast<string>());
            Assert.Equal(events.Cast<string>(), CommonData.Instance.SettingAutomationEvents.Cast<string>());
        }

        /// <summary>
        /// First presses Change with the real login check, then tries to lower the volume limit,
        /// which must not change it. It then swaps in a check that accepts every login and presses
        /// Change again. After that the field must be editable, and a limit of 70 must be saved to
        /// all three volume stores.
        /// </summary>
        [Fact]
        public void MaxVolumeCannotChangeUntilALoginIsAccepted()
        {
            // The original check is kept so that the finally block can put it back even when the
            // dialog step throws; otherwise later tests would accept any login.
            Func<string, string, bool> check = DialogLogin.CheckLogin;
            // The two starting values differ (0 and -1), so the later equality only holds if both
            // were really read from the field.
            decimal refusedBefore = 0;
            decimal refusedAfterDown = -1;
            bool readOnlyAfterLogin = true;
            try
            {
                options(dialog =>
                {
                    Control general = select(dialog, "Devices");
                    TextBoxNumericInput volume = Ui.Field<TextBoxNumericInput>(general, "textBoxNumericInputVolumeLimit");
                    using (new When<DialogLogin>(login => press(login, "OK")))
                    {
                        press(general, "Change");
                    }
                    refusedBefore = volume.Value;
                    // With the login refused, DownButton must leave the value as it was; this is
                    // asserted as refusedBefore == refusedAfterDown.
                    volume.DownButton();
                    refusedAfterDown = volume.Value;
                    // From here on every user name and password passes, so the second Change is
                    // accepted.
                    DialogLogin.CheckLogin = (userName, password) => true;
                    using (new When<DialogLogin>(login => press(login, "OK")))
                    {
                        press(general, "Change");
                    }
                    // The local starts as true, so asserting false proves that the field was read
                    // after the accepted login and is no longer read-only.
                    readOnlyAfterLogin = volume.ReadOnly;
                    // The one value typed here must come back as 70 from the AudioStreamer,
                    // MassNotification and AudioAmplifier stores after reload.
                    volume.Value = 70;
                    press(dialog, "Save");
                });
            }
            finally
            {
                DialogLogin.CheckLogin = check;
            }
            Assert.Equal(refusedBefore, refusedAfterDown);
            Assert.False(readOnlyAfterLogin);
            reloadAll();
            Assert.Equal(70, AudioStreamerData.Instance.SettingDefaultVolumePercentageLimit);
            Assert.Equal(70, MassNotificationLibrary.DataManager.Instance.SettingDefaultVolumePercentageLimit);
            Assert.Equal(70, AudioAmplifierLibrary.DataManager.Instance.SettingDefaultVolumePercentageLimit);
        }

        /// <summary>Opens the tools as the basic window does: ShowToolsDialog for the selected device.</summary>
        private static TelvotecDeviceDialogTools openTools(RalriTecFormBasicMode basic, int device)
        {
            // The index is zero-based in the device manager's list, which follows the order of the
            // saved device list; it must be set before ShowToolsDialog reads it.
            basic.DeviceManager.SelectedDeviceIndex = device;
            Ui.Call(basic, "ShowToolsDialog");
            Ui.Pump(200);
            return Ui.OpenForm<TelvotecDeviceDialogTools>();
        }

        private static string[] tabs(TelvotecDeviceDialogTools tools)
        {
            // The tab captions in display order, so the asserts also check the order of the tabs.
            return Ui.Field<TabControl>(tools, "tabControl").TabPages.Cast<TabPage>().Select(p => p.Text).ToArray();
        }

        /// <summary>
        /// With test mode on, an MNS device shows a fourth Debug tab. Selecting that tab twice must
        /// give the debug warning only once: exactly two messages are answered, the warning and
        /// then the help text. After a disconnect and reconnect the debug register controls are
        /// enabled again. Console and Events each open their own window, and the help text lists
        /// the device's credentials from the network description.
        /// </summary>
        [Fact]
        public void ToolsShowTheDeviceTabsAndTheDebugPageInTestMode()
        {
            CommonSettings.Default.SettingTestMode = true;
            TelvotecSettings.Default.SettingShowDebugTabWarning = true;
            StartTests.SaveDeviceList("127.0.0.31", "Pier");
            string[] shown = null;
            using (new Network(PierNetwork))
            using (DialogAnswers answers = new DialogAnswers("OK", "OK"))
            {
                Start.Window<RalriTecFormBasicMode>(true, basic =>
                {
                    TelvotecDeviceDialogTools tools = openTools(basic, 0);
                    shown = tabs(tools);
                    TabControl tabControl = Ui.Field<TabControl>(tools, "tabControl");
                    // Each pass selects the first tab and then the Debug tab at index 3, so the
                    // Debug tab is entered twice.
                    for (int i = 0; i < 2; i++)
                    {
                        tabControl.SelectedIndex = 0;
                        tabControl.SelectedIndex = 3;
                        Ui.Pump(300);
                    }
                    TelvotecUserControlToolsDebug debug = Ui.Find<TelvotecUserControlToolsDebug>(tools);
                    CommonLibrary.Devices.ICommunicationsDevice pier = basic.DeviceManager.DeviceList[0];
                    // The pump after the disconnect lets the dialog process it before the
                    // reconnect.
                    pier.Disconnect();
                    Ui.Pump(300);
                    pier.Connect();
                    Assert.True(Ui.WaitFor(() => !pier.NotConnected));
                    Ui.Pump(300);
                    Assert.True(Ui.Field<Control>(debug, "audioAmplifierUserControlRegisters0").Enabled);
                    Assert.True(Ui.Field<Control>(debug, "audioAmplifierUserControlSpeakerArray").Enabled);
                    press(tools, "Console");
                    press(tools, "Events");
                    Assert.NotNull(Ui.OpenForm<TelvotecDeviceDialogMessageConsole>());
                    Assert.NotNull(Ui.OpenForm<EventLoggerFormViewer>());
                    // Stands in for the title-bar help button; its message is the second of the
                    // two answered.
                    Ui.Call(tools, "OnHelpButtonClicked", new CancelEventArgs());
                    Ui.Pump(300);
                    tools.Close();
                });
                Assert.Equal(2, answers.Messages.Count);
                Assert.StartsWith("Warning: The Debug tab is for test purposes only.", answers.Messages[0]);
                Assert.StartsWith("TELVOTEC Debug Help: ", answers.Messages[1]);
                Assert.Contains("username: root", answers.Messages[1]);
                Assert.Contains("password: pier-pass", answers.Messages[1]);
            }
            // Debug is fourth, which is why the loop above selects index 3.
            Assert.Equal(new[] { "Audio", "Presets", "Microphone", "Debug" }, shown);
            // Once the basic window is gone, no message console stays open.
            Assert.Null(Ui.OpenForm<TelvotecDeviceDialogMessageConsole>());
        }

        /// <summary>
        /// With test mode off, three default devices are saved in order MNS, Rx, IO. Only the MNS
        /// device gets Audio and Presets besides Microphone, and none of them gets Debug.
        /// </summary>
        [Fact]
        public void ToolsTabsFollowWhatTheDeviceHas()
        {
            CommonSettings.Default.SettingTestMode = false;
            CommonSettings.Default.SettingNetworkDeviceList = new StringCollection();
            foreach (TelvotecNetworkDevice device in new TelvotecNetworkDevice[] { new TelvotecMnsDevice(), new TelvotecRxDevice(), new TelvotecIoDevice() })
            {
                // Each device takes two entries, type then Stringify, the same layout
                // SaveDeviceList writes; list position equals the index passed to openTools.
                CommonSettings.Default.SettingNetworkDeviceList.AddRange(new[] { device.TelvotecType.ToString(), device.Stringify() });
            }
            CommonSettings.Default.Save();
            string[][] shown = new string[3][];
            Start.Window<RalriTecFormBasicMode>(false, basic =>
            {
                for (int device = 0; device < shown.Length; device++)
                {
                    TelvotecDeviceDialogTools tools = openTools(basic, device);
                    shown[device] = tabs(tools);
                    tools.Close();
                }
            });
            Assert.Equal(new[] { new[] { "Audio", "Presets", "Microphone" }, new[] { "Microphone" }, new[] { "Microphone" } }, shown);
        }

        /// <summary>
        /// Adds the normalizer's output file to the audio file list twice. The first Add must raise
        /// AudioFileListChanged, and the second must raise nothing more and add no duplicate,
        /// leaving exactly one entry in the combo box. The stored list must still hold that one
        /// entry after a reload.
        /// </summary>
        [Fact]
        public void NormalizerOutputIsAddedOnceToTheAudioFilesAndKeptAfterARestart()
        {
            AudioStreamerData.Instance.Reset();
            StartTests.SaveDeviceList("127.0.0.32", "Pier");
            string output = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "normalized-pier.wav");
            int changesAfterFirst = 0;
            int changes = 0;
            string[] listed = null;
            Start.Window<RalriTecFormBasicMode>(false, basic =>
            {
                TelvotecDeviceDialogTools tools = openTools(basic, 0);
                tools.AudioFileListChanged += (sender, e) => changes++;
                Ui.Field<TabControl>(tools, "tabControl").SelectedTab = Ui.Field<TabPage>(tools, "tabPageMicrophone");
                Ui.Field<NAudioControls.UserControls.AudioIo.UserControlNormalizer>(tools, "userControlNormalizer").OutputFilePathFull = output;
                // A null list is the empty starting point, so the combo box and the stored list
                // must end with the output path alone.
                AudioStreamerData.Instance.SettingAudioFiles = null;
                Button add = Ui.Find<Button>(Ui.Field<Control>(tools, "userControlNormalizer"), b => b.Text == "Add");
                add.PerformClick();
                // The count is taken between the two clicks so that the second click's effect can
                // be measured on its own.
                changesAfterFirst = changes;
                add.PerformClick();
                listed = Ui.Find<ComboBox>(tools, c => c.Name == "comboBoxAudioFiles").Items.Cast<string>().ToArray();
            });
            Assert.True(changesAfterFirst > 0);
            Assert.Equal(changesAfterFirst, changes);
            Assert.Equal(new[] { output }, listed);
            AudioStreamerData.Instance.Reload();
            Assert.Equal(new[] { output }, AudioStreamerData.Instance.SettingAudioFiles.Cast<string>());
        }

        /// <summary>
        /// Moves and resizes the first tools dialog, closes it and reloads the Telvotec store, so
        /// the second dialog can only get 120,90 and 520×430 from saved settings.
        /// </summary>
        [Fact]
        public void ToolsRememberTheirPositionAndSize()
        {
            StartTests.SaveDeviceList("127.0.0.32", "Pier");
            Point location = Point.Empty;
            Size size = Size.Empty;
            Start.Window<RalriTecFormBasicMode>(false, basic =>
            {
                TelvotecDeviceDialogTools first = openTools(basic, 0);
                first.Location = new Point(120, 90);
                first.Size = new Size(520, 430);
                Ui.Pump(200);
                first.Close();
                TelvotecSettings.Default.Reload();
                TelvotecDeviceDialogTools second = openTools(basic, 0);
                location = second.Location;
                size = second.Size;
            });
            Assert.Equal(new Point(120, 90), location);
            Assert.Equal(new Size(520, 430), size);
        }
    }
}
