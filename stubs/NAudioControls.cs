// Stand-in for the maker's NAudioControls (not the maker's code): its settings, the microphone settings, the
// normalizer that records to a file, the text-to-speech page of the options and the remote player contract.
using System;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using NAudio.Telvotec.Devices;

namespace NAudioControls.Properties
{
    public sealed class Settings : CommonLibrary.StandInSettings
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        [UserScopedSetting, DefaultSettingValue("0")]
        public int SettingTextToSpeechRate { get { return (int)this["SettingTextToSpeechRate"]; } set { this["SettingTextToSpeechRate"] = value; } }

        [UserScopedSetting, DefaultSettingValue("100")]
        public int SettingTextToSpeechVolume { get { return (int)this["SettingTextToSpeechVolume"]; } set { this["SettingTextToSpeechVolume"] = value; } }

        [UserScopedSetting, DefaultSettingValue("")]
        public string SettingNormalizerOutputFile { get { return (string)this["SettingNormalizerOutputFile"]; } set { this["SettingNormalizerOutputFile"] = value; } }
    }
}

namespace NAudioControls.Forms
{
    internal static class FormsNamespace { }
}

namespace NAudioControls.UserControls
{
    public interface IRemotePlayerUserControl
    {
        IRemoteAudioPlayer RemotePlayer { get; set; }
    }
}

namespace NAudioControls.UserControls.AudioIo
{
    /// <summary>The microphone's settings and directions; there is no microphone here (see README.md).</summary>
    public class UserControlMicrophoneSettings : CommonControls.UserControls.UserControlBase
    {
        private readonly Label labelDirections = new Label { Name = "labelDirections", Dock = DockStyle.Top, Height = 40 };
        private readonly CheckBox checkBoxMicrophoneOn = new CheckBox { Name = "checkBoxMicrophoneOn", Text = "Microphone on", Dock = DockStyle.Top, AutoCheck = false };

        public UserControlMicrophoneSettings()
        {
            PanelMain.Controls.Add(checkBoxMicrophoneOn);
            PanelMain.Controls.Add(labelDirections);
        }

        public string DirectionsText
        {
            get { return labelDirections.Text; }
            set { labelDirections.Text = value; }
        }

        public bool MicrophoneIsOn
        {
            get { return checkBoxMicrophoneOn.Checked; }
            set { checkBoxMicrophoneOn.Checked = value; }
        }

        public bool DebugMode { get; set; }

        public bool PcmCompressionOnly { get; set; }
    }

    /// <summary>Names the file a normalized recording is written to; "Add" offers it to the audio file list.</summary>
    public class UserControlNormalizer : CommonControls.UserControls.UserControlBase
    {
        private readonly TextBox textBoxOutputFile = new TextBox { Name = "textBoxOutputFile", Location = new Point(3, 3), Width = 300 };

        public event EventHandler AddAudioFileToDropDownList;

        public UserControlNormalizer()
        {
            Button buttonAdd = new Button { Name = "buttonAdd", Text = "Add", Location = new Point(310, 2) };
            buttonAdd.Click += (sender, e) => AddAudioFileToDropDownList?.Invoke(this, e);
            PanelMain.Controls.Add(textBoxOutputFile);
            PanelMain.Controls.Add(buttonAdd);
            textBoxOutputFile.Text = Properties.Settings.Default.SettingNormalizerOutputFile;
        }

        public int InputBufferCount { get; set; }

        public int InputBufferSize { get; set; }

        public string OutputFilePathFull
        {
            get { return string.IsNullOrEmpty(textBoxOutputFile.Text) ? string.Empty : Path.GetFullPath(textBoxOutputFile.Text); }
            set { textBoxOutputFile.Text = value; }
        }

        public void SaveSettings()
        {
            Properties.Settings.Default.SettingNormalizerOutputFile = textBoxOutputFile.Text;
            Properties.Settings.Default.Save();
        }
    }

    public class OptionsDetailsTextToSpeechUserControl : ControlLibrary.OptionDetailsUserControl
    {
        public OptionsDetailsTextToSpeechUserControl()
        {
            PanelMain.Controls.Add(new Label { Text = "Rate", Location = new Point(14, 33), AutoSize = true });
            PanelMain.Controls.Add(NewNumericInput(120, 30, -10, 10, Properties.Settings.Default, "SettingTextToSpeechRate"));
            PanelMain.Controls.Add(new Label { Text = "Volume", Location = new Point(14, 59), AutoSize = true });
            PanelMain.Controls.Add(NewNumericInput(120, 56, 0, 100, Properties.Settings.Default, "SettingTextToSpeechVolume"));
        }

        protected override void InitializeTreeNode()
        {
            DefaultTitle = "Text To Speech";
            base.InitializeTreeNode();
        }
    }
}
