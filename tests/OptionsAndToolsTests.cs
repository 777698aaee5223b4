using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using AudioStreamerLibrary.Devices;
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
    /// <summary>Part E: the options and tools dialogs.</summary>
    public class OptionsAndToolsTests : IDisposable
    {
        private const string PierNetwork = "{ 'devices': [ { 'kind': 'barix', 'ip': '127.0.0.31', 'name': 'Pier', 'type': 'RalriTec', 'firmware': 'Custom', 'username': 'root', 'password': 'pier-pass' } ] }";

        /// <summary>Shows the dialog modally, as the program does, and runs the step on a timer until it returns true.</summary>
        internal static DialogResult ShowModal(Form dialog, Func<bool> step)
        {
            Exception failure = null;
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                timer.Stop();
                try
                {
                    if (!step())
                    {
                        timer.Start();
                    }
                }
                catch (Exception exception)
                {
                    failure = exception;
                    dialog.Close();
                }
            };
            timer.Start();
            DialogResult result = dialog.ShowDialog();
            timer.Dispose();
            if (failure != null)
            {
                throw new Exception("The step failed: " + failure.Message, failure);
            }
            return result;
        }

        /// <summary>Presses the button with the text on the next dialog of the type that opens; records "caption: message".</summary>
        internal static List<string> PressWhenOpen<T>(string buttonText) where T : Form
        {
            List<string> seen = new List<string>();
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                T form = Ui.OpenForm<T>();
                if (form == null || !form.Visible || !form.Modal)
                {
                    return;
                }
                timer.Dispose();
                seen.Add(form.Text + ": " + ((form as MessageDialog)?.Message ?? string.Empty));
                Ui.Find<Button>(form, b => b.Text == buttonText).PerformClick();
            };
            timer.Start();
            return seen;
        }

        private static TreeView tree(Form dialog)
        {
            return Ui.Find<TreeView>(dialog);
        }

        /// <summary>Selects the page's node as a user clicks it and returns the page shown.</summary>
        private static Control select(Form dialog, string title)
        {
            TreeNode node = tree(dialog).Nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(n.Nodes.Cast<TreeNode>())).Single(n => n.Text == title);
            tree(dialog).SelectedNode = node;
            return Ui.Find<Panel>(dialog, p => p.Name == "PanelOptionDetails").Controls.Cast<Control>().Single();
        }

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
            CommonSettings.Default.Reload();
            foreach (CommonLibrary.StandInSettings settings in pageSettings)
            {
                settings.Reload();
            }
        }

        /// <summary>Leaves the settings these tests change as a fresh start has them.</summary>
        public void Dispose()
        {
            foreach (CommonLibrary.StandInSettings settings in pageSettings)
            {
                settings.Reset();
            }
            CommonSettings.Default.SettingTestMode = false;
            CommonSettings.Default.SettingShowDisconnectWarning = true;
            CommonSettings.Default.SettingInformationServerEnabled = false;
            CommonSettings.Default.Save();
        }

        [Fact]
        public void OptionsShowEveryPageAndSaveThemAcrossARestart()
        {
            CommonSettings.Default.SettingTestMode = false;
            CommonSettings.Default.Save();
            CommonData.Instance.SettingMulticastTimeToLive = 40;
            CommonData.Instance.Save();
            AudioStreamerData.Instance.SettingAudioPresets = new StringCollection { "Siren|siren.wav|F2" };
            AudioStreamerData.Instance.Save();
            Dictionary<string, string> shown = new Dictionary<string, string>();
            int ttlShown = 0;
            List<string> presetDialog = null;
            bool restart = false;
            using (FormDeviceOptions dialog = new FormDeviceOptions())
            {
                DialogResult result = ShowModal(dialog, () =>
                {
                    foreach (TreeNode node in tree(dialog).Nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(n.Nodes.Cast<TreeNode>())).ToList())
                    {
                        shown[(node.Parent == null ? string.Empty : node.Parent.Text + "/") + node.Text] = select(dialog, node.Text).GetType().Name;
                    }
                    Ui.Find<CheckBox>(select(dialog, "General Environment"), c => c.Text == "Test mode").Checked = true;
                    OptionDetailsRalriTecGeneralUserControl general = (OptionDetailsRalriTecGeneralUserControl)select(dialog, "Devices");
                    ttlShown = general.MulticastTtl;
                    general.ConnectOnStartup = false;
                    general.MulticastTtl = 64;
                    Ui.Find<CheckBox>(general, c => c.Text == "Show disconnect warning").Checked = false;
                    Ui.Find<CheckBox>(select(dialog, "Information Server"), c => c.Text == "Enable the information server").Checked = true;
                    Ui.Find<TextBoxNumericInput>(select(dialog, "Text To Speech")).Value = 3;
                    OptionDetailsRalriTecDiscoveryUserControl discovery = (OptionDetailsRalriTecDiscoveryUserControl)select(dialog, "Discovery");
                    discovery.BarixDiscoveryEnabled = false;
                    discovery.MikroTikDiscoveryPort = 5679;
                    Control streamer = select(dialog, "Audio Streamer");
                    Ui.Find<TextBoxNumericInput>(streamer).Value = 12310;
                    presetDialog = PressWhenOpen<FormAudioPresetListManager>("OK");
                    Ui.Find<Button>(streamer, b => b.Text == "Manage preset list").PerformClick();
                    Ui.Find<TextBox>(select(dialog, "Router")).Text = "operator";
                    Ui.Find<TextBox>(select(dialog, "Mass Notification")).Text = "ops";
                    ComboBox preset = Ui.Find<ComboBox>(select(dialog, "Barionet"));
                    preset.SelectedItem = "Siren";
                    Ui.Find<Button>(dialog, b => b.Text == "Save").PerformClick();
                    return true;
                });
                Assert.Equal(DialogResult.OK, result);
                restart = dialog.RestartApplication;
            }
            Assert.Equal(new Dictionary<string, string>
            {
                ["General Environment"] = "OptionDetailsRalriTecGeneralEnvironmentUserControl",
                ["Information Server"] = "OptionDetailsInformationServerUserControl",
                ["Text To Speech"] = "OptionsDetailsTextToSpeechUserControl",
                ["Discovery"] = "OptionDetailsRalriTecDiscoveryUserControl",
                ["Devices"] = "OptionDetailsRalriTecGeneralUserControl",
                ["Devices/Audio Streamer"] = "OptionDetailsAudioStreamerUserControl",
                ["Devices/Router"] = "OptionDetailsRouterUserControl",
                ["Devices/Mass Notification"] = "OptionDetailsMassNotificationUserControl",
                ["Devices/Barionet"] = "OptionDetailsBarionetUserControl"
            }, shown);
            Assert.Equal(40, ttlShown);
            Assert.Equal(new[] { "Audio Presets: " }, presetDialog);
            Assert.True(restart);

            reloadAll();
            Assert.True(CommonSettings.Default.SettingTestMode);
            Assert.False(TelvotecSettings.Default.SettingConnectOnStartup);
            Assert.Equal(64, CommonData.Instance.SettingMulticastTimeToLive);
            Assert.False(CommonSettings.Default.SettingShowDisconnectWarning);
            Assert.True(CommonSettings.Default.SettingInformationServerEnabled);
            Assert.Equal(3, NAudioControls.Properties.Settings.Default.SettingTextToSpeechRate);
            Assert.False(AudioStreamerData.Instance.SettingDefaultBarixDiscoveryEnabled);
            Assert.Equal(5679, RouterLibrary.DataManager.Instance.SettingDefaultMikroTikDiscoveryPort);
            Assert.Equal(12310, AudioStreamerData.Instance.SettingDefaultControlPort);
            Assert.Equal("operator", RouterControls.Properties.Settings.Default.SettingRouterUserName);
            Assert.Equal("ops", MassNotificationLibrary.DataManager.Instance.SettingDefaultUserName);
            Assert.Equal("Siren", IoDeviceControls.Properties.Settings.Default.SettingBarionetInputPreset);

        }

        [Fact]
        public void SavingRequestsARestartOnlyWhenTestModeOrLoginChanged()
        {
            CommonSettings.Default.SettingTestMode = false;
            CommonSettings.Default.Save();
            CommonData.Instance.SettingLoginEnabled = false;
            CommonData.Instance.Save();
            bool[] restart = new bool[2];
            for (int i = 0; i < 2; i++)
            {
                using (FormDeviceOptions dialog = new FormDeviceOptions())
                {
                    ShowModal(dialog, () =>
                    {
                        Ui.Find<CheckBox>(select(dialog, "General Environment"), c => c.Text == "Login enabled").Checked = i == 1;
                        Ui.Find<Button>(dialog, b => b.Text == "Save").PerformClick();
                        return true;
                    });
                    restart[i] = dialog.RestartApplication;
                }
            }
            Assert.Equal(new[] { false, true }, restart);
        }

        [Fact]
        public void RestoreDefaultsResetsTheOptionsButKeepsGroupsEventsAndPresets()
        {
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
            MassNotificationLibrary.DataManager.Instance.SettingDefaultUserName = "ops";
            MassNotificationLibrary.DataManager.Instance.Save();
            TelvotecSettings.Default.SettingConnectOnStartup = false;
            TelvotecSettings.Default.Save();
            int ttlShown = 0;
            using (FormDeviceOptions dialog = new FormDeviceOptions())
            {
                ShowModal(dialog, () =>
                {
                    Ui.Find<Button>(dialog, b => b.Text == "Restore defaults").PerformClick();
                    ttlShown = ((OptionDetailsRalriTecGeneralUserControl)select(dialog, "Devices")).MulticastTtl;
                    Ui.Find<Button>(dialog, b => b.Text == "Save").PerformClick();
                    return true;
                });
            }
            Assert.Equal(32, ttlShown);
            reloadAll();
            Assert.Equal(32, CommonData.Instance.SettingMulticastTimeToLive);
            Assert.Equal(30718, AudioStreamerData.Instance.SettingDefaultBarixDiscoveryPort);
            Assert.Equal("telvotec", MassNotificationLibrary.DataManager.Instance.SettingDefaultUserName);
            Assert.True(TelvotecSettings.Default.SettingConnectOnStartup);
            Assert.Equal(groups.Cast<string>(), AudioStreamerData.Instance.SettingMulticastList.Cast<string>());
            Assert.Equal(presets.Cast<string>(), AudioStreamerData.Instance.SettingAudioPresets.Cast<string>());
            Assert.Equal(events.Cast<string>(), CommonData.Instance.SettingAutomationEvents.Cast<string>());
        }

        [Fact]
        public void MaxVolumeStaysReadOnlyUntilALoginIsAccepted()
        {
            Func<string, string, bool> check = DialogLogin.CheckLogin;
            bool readOnlyAfterRefusal = false;
            bool readOnlyAfterLogin = true;
            try
            {
                using (FormDeviceOptions dialog = new FormDeviceOptions())
                {
                    ShowModal(dialog, () =>
                    {
                        Control general = select(dialog, "Devices");
                        TextBoxNumericInput volume = Ui.Field<TextBoxNumericInput>(general, "textBoxNumericInputVolumeLimit");
                        Button change = Ui.Find<Button>(general, b => b.Text == "Change");
                        PressWhenOpen<DialogLogin>("OK");
                        change.PerformClick();
                        readOnlyAfterRefusal = volume.ReadOnly;
                        DialogLogin.CheckLogin = (userName, password) => true;
                        PressWhenOpen<DialogLogin>("OK");
                        change.PerformClick();
                        readOnlyAfterLogin = volume.ReadOnly;
                        volume.Value = 70;
                        Ui.Find<Button>(dialog, b => b.Text == "Save").PerformClick();
                        return true;
                    });
                }
            }
            finally
            {
                DialogLogin.CheckLogin = check;
            }
            Assert.True(readOnlyAfterRefusal);
            Assert.False(readOnlyAfterLogin);
            reloadAll();
            Assert.Equal(70, AudioStreamerData.Instance.SettingDefaultVolumePercentageLimit);
            Assert.Equal(70, MassNotificationLibrary.DataManager.Instance.SettingDefaultVolumePercentageLimit);
            Assert.Equal(70, AudioAmplifierLibrary.DataManager.Instance.SettingDefaultVolumePercentageLimit);
        }

        /// <summary>Opens the tools dialog for the device as the main window does (ShowToolsDialog).</summary>
        private static TelvotecDeviceDialogTools openTools(ITelvotecBase device)
        {
            TelvotecDeviceDialogTools tools = new TelvotecDeviceDialogTools();
            tools.Telvotec = device;
            tools.AudioStreamer = (device as ITelvotecDevice)?.HasAudioStreamer == true ? ((ITelvotecDevice)device).AudioStreamer : null;
            tools.Show();
            Ui.Pump(200);
            return tools;
        }

        private static string[] tabs(TelvotecDeviceDialogTools tools)
        {
            return Ui.Field<TabControl>(tools, "tabControl").TabPages.Cast<TabPage>().Select(p => p.Text).ToArray();
        }

        [Fact]
        public void ToolsShowTheDeviceTabsAndTheDebugPageInTestMode()
        {
            CommonSettings.Default.SettingTestMode = true;
            TelvotecSettings.Default.SettingShowDebugTabWarning = true;
            // A device raises its events through the context current when it is made: the UI thread's, as in the program.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            TelvotecMnsDevice device = new TelvotecMnsDevice { RemoteIpAddress = "127.0.0.31", DeviceName = "Pier" };
            using (new Network(PierNetwork))
            using (DialogAnswers answers = new DialogAnswers("OK", "OK"))
            {
                device.Connect();
                Assert.True(Ui.WaitFor(() => !device.NotConnected));
                TelvotecDeviceDialogTools tools = openTools(device);
                try
                {
                    Assert.Equal(new[] { "Audio", "Presets", "Microphone", "Debug" }, tabs(tools));
                    TabControl tabControl = Ui.Field<TabControl>(tools, "tabControl");
                    for (int i = 0; i < 2; i++)
                    {
                        tabControl.SelectedIndex = 0;
                        tabControl.SelectedIndex = 3;
                        Ui.Pump(300);
                    }
                    Ui.Find<Button>(tools, b => b.Text == "Console").PerformClick();
                    Ui.Find<Button>(tools, b => b.Text == "Events").PerformClick();
                    Assert.NotNull(Ui.OpenForm<TelvotecDeviceDialogMessageConsole>());
                    Assert.NotNull(Ui.OpenForm<EventLoggerFormViewer>());
                    Ui.Call(tools, "OnHelpButtonClicked", new CancelEventArgs());
                    Ui.Pump(300);
                }
                finally
                {
                    tools.Close();
                    device.Disconnect();
                }
                Assert.Equal(2, answers.Messages.Count);
                Assert.StartsWith("Warning: The Debug tab is for test purposes only.", answers.Messages[0]);
                Assert.StartsWith("TELVOTEC Debug Help: ", answers.Messages[1]);
                Assert.Contains("username: root", answers.Messages[1]);
                Assert.Contains("password: pier-pass", answers.Messages[1]);
            }
            Assert.Null(Ui.OpenForm<TelvotecDeviceDialogMessageConsole>());
        }

        [Fact]
        public void ToolsTabsFollowWhatTheDeviceHas()
        {
            CommonSettings.Default.SettingTestMode = false;
            List<string[]> shown = new List<string[]>();
            foreach (ITelvotecBase device in new ITelvotecBase[] { new TelvotecMnsDevice(), new TelvotecRxDevice(), new TelvotecIoDevice() })
            {
                TelvotecDeviceDialogTools tools = openTools(device);
                shown.Add(tabs(tools));
                tools.Close();
            }
            Assert.Equal(new[] { new[] { "Audio", "Presets", "Microphone" }, new[] { "Microphone" }, new[] { "Microphone" } }, shown);
        }

        [Fact]
        public void NormalizerOutputIsAddedOnceToTheAudioFiles()
        {
            AudioStreamerData.Instance.SettingAudioFiles = new StringCollection();
            string output = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "normalized-pier.wav");
            TelvotecDeviceDialogTools tools = openTools(new TelvotecMnsDevice { RemoteIpAddress = "127.0.0.32" });
            try
            {
                int changes = 0;
                tools.AudioFileListChanged += (sender, e) => changes++;
                Ui.Field<TabControl>(tools, "tabControl").SelectedTab = Ui.Field<TabPage>(tools, "tabPageMicrophone");
                Ui.Field<NAudioControls.UserControls.AudioIo.UserControlNormalizer>(tools, "userControlNormalizer").OutputFilePathFull = output;
                Button add = Ui.Find<Button>(Ui.Field<Control>(tools, "userControlNormalizer"), b => b.Text == "Add");
                add.PerformClick();
                int changesAfterFirst = changes;
                add.PerformClick();
                Assert.True(changesAfterFirst > 0);
                Assert.Equal(changesAfterFirst, changes);
                Assert.Equal(new[] { output }, AudioStreamerData.Instance.SettingAudioFiles.Cast<string>());
                Assert.Equal(new[] { output }, Ui.Find<ComboBox>(tools, c => c.Name == "comboBoxAudioFiles").Items.Cast<string>());
            }
            finally
            {
                tools.Close();
            }
        }

        [Fact]
        public void ToolsRememberTheirPositionAndSize()
        {
            TelvotecMnsDevice device = new TelvotecMnsDevice { RemoteIpAddress = "127.0.0.32" };
            TelvotecDeviceDialogTools first = openTools(device);
            first.Location = new Point(120, 90);
            first.Size = new Size(520, 430);
            Ui.Pump(200);
            first.Close();
            TelvotecSettings.Default.Reload();
            TelvotecDeviceDialogTools second = openTools(device);
            try
            {
                Assert.Equal(new Point(120, 90), second.Location);
                Assert.Equal(new Size(520, 430), second.Size);
            }
            finally
            {
                second.Close();
            }
        }
    }
}
