// Stand-in for the maker's AudioStreamerControls (not the maker's code): the application's preset data, the status
// strip's playback and level bars, the audio player, preset list, multicast group editor and the options pages
// for the general environment and the audio streamer.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using AudioStreamerLibrary.AudioIo;
using AudioStreamerLibrary.Devices;
using CommonControls.UserControls;
using CommonLibrary.Devices;

namespace AudioStreamerControls
{
    /// <summary>The program's audio presets (kept in AudioStreamerLibrary's SettingAudioPresets) and the preset hot keys.</summary>
    public sealed class ApplicationDataManager : IDisposable
    {
        private static ApplicationDataManager instance;

        public static ApplicationDataManager Instance { get { return instance ?? (instance = new ApplicationDataManager()); } }

        public StringCollection SettingAudioPresets { get { return AudioStreamerLibrary.DataManager.Instance.SettingAudioPresets ?? new StringCollection(); } }

        public IEnumerable<AudioPreset> AudioPresets
        {
            get { return SettingAudioPresets.Cast<string>().Where(line => !string.IsNullOrEmpty(line)).Select(AudioPreset.Parse); }
        }

        public AudioPreset AlertPreset { get; } = new AudioPreset("Alert", string.Empty, "F12");

        public AudioPreset MicrophonePreset { get; } = new AudioPreset("Microphone", string.Empty, "F11");

        public void Dispose() { instance = null; }
    }
}

namespace AudioStreamerControls.Properties
{
    public sealed class Settings : CommonLibrary.StandInSettings
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        [UserScopedSetting]
        public StringCollection SettingAudioPresets { get { return (StringCollection)this["SettingAudioPresets"]; } set { this["SettingAudioPresets"] = value; } }

        [UserScopedSetting]
        public StringCollection SettingMulticastList { get { return (StringCollection)this["SettingMulticastList"]; } set { this["SettingMulticastList"] = value; } }
    }
}

namespace AudioStreamerControls.Utilities
{
    internal static class UtilitiesNamespace { }
}

namespace AudioStreamerControls.Components
{
    /// <summary>Shows a streamer's playback on the status strip while it plays.</summary>
    public class TschProgressBarAudioPlayback : ToolStripProgressBar
    {
        private IAudioStreamerDevice audioStreamer;

        public IAudioStreamerDevice AudioStreamer
        {
            get { return audioStreamer; }
            set
            {
                if (audioStreamer != null)
                {
                    audioStreamer.PropertyChanged -= audioStreamer_PropertyChanged;
                }
                audioStreamer = value;
                if (audioStreamer != null)
                {
                    audioStreamer.PropertyChanged += audioStreamer_PropertyChanged;
                }
                update();
            }
        }

        private void update()
        {
            bool playing = audioStreamer != null && audioStreamer.AudioStreamState != AudioStateType.Stopped;
            Visible = playing;
            Style = playing ? ProgressBarStyle.Marquee : ProgressBarStyle.Blocks;
        }

        private void audioStreamer_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "AudioStreamState" || e.PropertyName == "ConnectionState")
            {
                update();
            }
        }
    }

    public class TschProgressBarAudioLevel : ToolStripProgressBar
    {
    }
}

namespace AudioStreamerControls.UserControls
{
    public interface IAudioStreamerUserControl
    {
        IAudioStreamerDevice AudioStreamer { get; set; }
    }

    public class PlayAudioEventArgs : EventArgs
    {
        public PlayAudioEventArgs(bool setVolume) { SetVolume = setVolume; }

        public bool SetVolume { get; }
    }

    /// <summary>Plays a preset on the streamer, or stops it.</summary>
    public class BarixUserControlAudioPlayer : UserControlBase, IAudioStreamerUserControl
    {
        private readonly ComboBox comboBoxPresets = new ComboBox { Name = "comboBoxPresets", DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(3, 3), Width = 300 };
        private readonly Label labelState = new Label { Name = "labelState", Location = new Point(3, 60), AutoSize = true };
        private IAudioStreamerDevice audioStreamer;

        public BarixUserControlAudioPlayer()
        {
            Button buttonPlay = new Button { Name = "buttonPlay", Text = "Play", Location = new Point(3, 30) };
            Button buttonStop = new Button { Name = "buttonStop", Text = "Stop", Location = new Point(84, 30) };
            buttonPlay.Click += (sender, e) =>
            {
                AudioPreset preset = comboBoxPresets.SelectedItem as AudioPreset;
                if (audioStreamer != null && preset != null)
                {
                    audioStreamer.Play(preset);
                }
            };
            buttonStop.Click += (sender, e) => audioStreamer?.Stop();
            PanelMain.Controls.AddRange(new Control[] { comboBoxPresets, buttonPlay, buttonStop, labelState });
        }

        public AudioController AudioController { get; set; }

        public IAudioStreamerDevice AudioStreamer
        {
            get { return audioStreamer; }
            set
            {
                if (audioStreamer != null)
                {
                    audioStreamer.PropertyChanged -= audioStreamer_PropertyChanged;
                }
                audioStreamer = value;
                if (audioStreamer != null)
                {
                    audioStreamer.PropertyChanged += audioStreamer_PropertyChanged;
                }
                showState();
            }
        }

        public void LoadAudioPresets()
        {
            comboBoxPresets.Items.Clear();
            comboBoxPresets.Items.AddRange(ApplicationDataManager.Instance.AudioPresets.Cast<object>().ToArray());
            comboBoxPresets.DisplayMember = "Name";
            if (comboBoxPresets.Items.Count > 0)
            {
                comboBoxPresets.SelectedIndex = 0;
            }
        }

        private void showState()
        {
            labelState.Text = audioStreamer == null ? string.Empty : audioStreamer + ": " + audioStreamer.AudioStreamState;
        }

        private void audioStreamer_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            showState();
        }
    }

    /// <summary>The custom TELVOTEC firmware of the streamer: its name and firmware type.</summary>
    public class BarixCustomTelvotecFirmwareControllerUserControlTools : UserControlBase, IAudioStreamerUserControl
    {
        private readonly Label labelFirmware = new Label { Name = "labelFirmware", Dock = DockStyle.Top };
        private IAudioStreamerDevice audioStreamer;

        public BarixCustomTelvotecFirmwareControllerUserControlTools()
        {
            PanelMain.Controls.Add(labelFirmware);
        }

        public IAudioStreamerDevice AudioStreamer
        {
            get { return audioStreamer; }
            set
            {
                audioStreamer = value;
                labelFirmware.Text = value == null ? string.Empty : "Firmware: " + value.ExstreamerFirmware;
            }
        }
    }

    public class BarixUserControlVolumeControl : UserControlBase, IAudioStreamerUserControl
    {
        private readonly TrackBar trackBarVolume = new TrackBar { Name = "trackBarVolume", Dock = DockStyle.Top, Maximum = 100, TickFrequency = 10 };
        private IAudioStreamerDevice audioStreamer;

        public BarixUserControlVolumeControl()
        {
            PanelMain.Controls.Add(trackBarVolume);
            trackBarVolume.ValueChanged += (sender, e) =>
            {
                IAudioControllerDevice controller = audioStreamer as IAudioControllerDevice;
                if (controller != null)
                {
                    controller.AudioController.Volume = trackBarVolume.Value;
                }
            };
        }

        public bool AudioLevelLimitVisible { get; set; }

        public IAudioStreamerDevice AudioStreamer
        {
            get { return audioStreamer; }
            set
            {
                audioStreamer = value;
                IAudioControllerDevice controller = value as IAudioControllerDevice;
                if (controller != null)
                {
                    trackBarVolume.Value = controller.AudioController.Volume;
                }
            }
        }
    }
}

namespace AudioStreamerControls.UserControls.Presets
{
    /// <summary>Edits the audio preset list ("name|file|hotkey" a line).</summary>
    public class PresetListManagerUserControl : UserControlBase
    {
        private readonly ListBox listBoxPresets = new ListBox { Name = "listBoxPresets", Dock = DockStyle.Fill };
        private readonly TextBox textBoxPreset = new TextBox { Name = "textBoxPreset", Dock = DockStyle.Top };
        private bool modified;

        public PresetListManagerUserControl()
        {
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 32 };
            Button buttonAdd = new Button { Name = "buttonAdd", Text = "Add" };
            Button buttonRemove = new Button { Name = "buttonRemove", Text = "Remove" };
            buttonAdd.Click += (sender, e) =>
            {
                if (textBoxPreset.Text.Length > 0)
                {
                    listBoxPresets.Items.Add(AudioPreset.Parse(textBoxPreset.Text).ToString());
                    modified = true;
                }
            };
            buttonRemove.Click += (sender, e) =>
            {
                if (listBoxPresets.SelectedIndex >= 0)
                {
                    listBoxPresets.Items.RemoveAt(listBoxPresets.SelectedIndex);
                    modified = true;
                }
            };
            buttons.Controls.AddRange(new Control[] { buttonAdd, buttonRemove });
            PanelMain.Controls.Add(listBoxPresets);
            PanelMain.Controls.Add(textBoxPreset);
            PanelMain.Controls.Add(buttons);
        }

        public bool UseBarixUserControlPresets { get; set; }

        public void LoadAudioPresets()
        {
            listBoxPresets.Items.Clear();
            foreach (string preset in AudioStreamerLibrary.DataManager.Instance.SettingAudioPresets ?? new StringCollection())
            {
                listBoxPresets.Items.Add(preset);
            }
            modified = false;
        }

        /// <summary>Saves the list when it was changed here, so that a list saved elsewhere since it was loaded stays.</summary>
        public void SaveAudioPresets()
        {
            if (!modified)
            {
                return;
            }
            modified = false;
            StringCollection presets = new StringCollection();
            presets.AddRange(listBoxPresets.Items.Cast<string>().ToArray());
            AudioStreamerLibrary.DataManager.Instance.SettingAudioPresets = presets;
            AudioStreamerLibrary.DataManager.Instance.Save();
        }
    }
}

namespace AudioStreamerControls.UserControls.Network
{
    /// <summary>Edits the multicast groups (address, port, enabled) of the device manager's multicaster.</summary>
    public class MulticastAudioStreamEditorTable : UserControlBase, IDeviceManagerUserControl
    {
        private readonly DataGridView dataGridViewGroups = new DataGridView { Name = "dataGridViewGroups", Dock = DockStyle.Fill, RowHeadersVisible = false };
        private readonly GroupBox groupBoxMode = new GroupBox { Name = "groupBoxMode", Text = "Mode", Dock = DockStyle.Bottom, Height = 40 };
        private IDeviceManager deviceManager;
        private bool showing;

        public MulticastAudioStreamEditorTable()
        {
            dataGridViewGroups.Columns.Add("ColumnAddress", "Address");
            dataGridViewGroups.Columns.Add("ColumnPort", "Port");
            dataGridViewGroups.Columns.Add(new DataGridViewCheckBoxColumn { Name = "ColumnEnabled", HeaderText = "Enabled" });
            dataGridViewGroups.CellValueChanged += (sender, e) => takeRows();
            dataGridViewGroups.UserDeletedRow += (sender, e) => takeRows();
            groupBoxMode.Controls.Add(new Label { Text = "Groups are streamed to in multicast routing.", Dock = DockStyle.Fill });
            PanelMain.Controls.Add(dataGridViewGroups);
            PanelMain.Controls.Add(groupBoxMode);
        }

        public bool HideGroupBoxMode
        {
            get { return !groupBoxMode.Visible; }
            set { groupBoxMode.Visible = !value; }
        }

        private MulticastAudioStreamDevice multicaster { get { return (deviceManager as IRoutingSchemeManager)?.Multicaster as MulticastAudioStreamDevice; } }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IDeviceManager DeviceManager
        {
            get { return deviceManager; }
            set
            {
                if (multicaster != null)
                {
                    multicaster.PropertyChanged -= multicaster_PropertyChanged;
                }
                deviceManager = value;
                if (multicaster != null)
                {
                    multicaster.PropertyChanged += multicaster_PropertyChanged;
                }
                showGroups();
            }
        }

        /// <summary>Shows the multicaster's groups as they are now.</summary>
        private void showGroups()
        {
            showing = true;
            dataGridViewGroups.Rows.Clear();
            foreach (MulticastEndPoint endPoint in multicaster?.MulticastEndPoints ?? new List<MulticastEndPoint>())
            {
                dataGridViewGroups.Rows.Add(endPoint.Address, endPoint.Port.ToString(CultureInfo.InvariantCulture), endPoint.Enabled);
            }
            showing = false;
        }

        private void multicaster_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "MulticastSocketList")
            {
                showGroups();
            }
        }

        /// <summary>A disposed table no longer follows the multicaster (which outlives the window).</summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                DeviceManager = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>Takes the complete, valid rows over as the multicaster's groups.</summary>
        private void takeRows()
        {
            MulticastAudioStreamDevice target = multicaster;
            if (showing || target == null)
            {
                return;
            }
            target.MulticastEndPoints.Clear();
            foreach (DataGridViewRow row in dataGridViewGroups.Rows)
            {
                System.Net.IPAddress address;
                int port;
                if (!row.IsNewRow && System.Net.IPAddress.TryParse(Convert.ToString(row.Cells[0].Value), out address)
                    && int.TryParse(Convert.ToString(row.Cells[1].Value), out port))
                {
                    target.MulticastEndPoints.Add(new MulticastEndPoint(address.ToString(), port, Convert.ToBoolean(row.Cells[2].Value ?? false)));
                }
            }
        }
    }
}

namespace AudioStreamerControls.UserControls.Options
{
    public class OptionDetailsGeneralEnvironmentUserControl : ControlLibrary.OptionDetailsUserControl
    {
        public OptionDetailsGeneralEnvironmentUserControl()
        {
            PanelMain.Controls.Add(NewCheckBox("Test mode", 14, 30, CommonControls.Properties.Settings.Default, "SettingTestMode"));
            PanelMain.Controls.Add(NewCheckBox("Login enabled", 14, 53, CommonLibrary.DataManager.Instance, "SettingLoginEnabled"));
        }

        protected override void InitializeTreeNode()
        {
            DefaultTitle = "General Environment";
            base.InitializeTreeNode();
        }
    }

    /// <summary>The streamer's default ports; "Manage preset list" raises ManagePresetList.</summary>
    public class OptionDetailsAudioStreamerUserControl : ControlLibrary.OptionDetailsUserControl
    {
        public event EventHandler ManagePresetList;

        public OptionDetailsAudioStreamerUserControl()
        {
            PanelMain.Controls.Add(new Label { Text = CommonControls.StringResourceManager.Instance.ControlPort, Location = new Point(14, 33), AutoSize = true });
            PanelMain.Controls.Add(NewNumericInput(120, 30, 0, 65535, AudioStreamerLibrary.DataManager.Instance, "SettingDefaultControlPort"));
            PanelMain.Controls.Add(new Label { Text = CommonControls.StringResourceManager.Instance.StreamPort, Location = new Point(14, 59), AutoSize = true });
            PanelMain.Controls.Add(NewNumericInput(120, 56, 0, 65535, AudioStreamerLibrary.DataManager.Instance, "SettingDefaultStreamPort"));
            Button buttonManagePresetList = new Button { Name = "buttonManagePresetList", Text = "Manage preset list", AutoSize = true, Location = new Point(14, 90) };
            buttonManagePresetList.Click += (sender, e) => ManagePresetList?.Invoke(this, e);
            PanelMain.Controls.Add(buttonManagePresetList);
        }

        public bool UseBarixUserControlPresets { get; set; }

        protected override void InitializeTreeNode()
        {
            DefaultTitle = "Audio Streamer";
            base.InitializeTreeNode();
        }
    }
}
