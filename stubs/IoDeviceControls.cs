// Stand-in for the maker's IoDeviceControls (not the maker's code): its settings, the Barionet page of the options
// (which preset an input plays) and the I/O panel of the debug page.
using System.Collections.Specialized;
using System.Configuration;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using IoDeviceLibrary.Devices;

namespace IoDeviceControls.Properties
{
    /// <summary>
    /// The Barionet page binds its combo box to SettingBarionetInputPreset and refills the box with
    /// the audio preset names on every load, before the bound value is shown.
    /// </summary>
    public sealed class Settings : CommonLibrary.StandInSettings
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        [UserScopedSetting, DefaultSettingValue("")]
        public string SettingBarionetInputPreset { get { return (string)this["SettingBarionetInputPreset"]; } set { this["SettingBarionetInputPreset"] = value; } }
    }
}

namespace IoDeviceControls.UserControls
{
    public interface IDiscreteIoDeviceUserControl
    {
        IDiscreteIoDevice Barionet { get; set; }
    }

    public class DiscreteIoDeviceUserControl : CommonControls.UserControls.UserControlBase, IDiscreteIoDeviceUserControl
    {
        public IDiscreteIoDevice Barionet { get; set; }
    }

    public class BarionetUserControlIo : DiscreteIoDeviceUserControl
    {
    }

    /// <summary>The preset a Barionet input plays, chosen from the audio presets.</summary>
    public class OptionDetailsBarionetUserControl : ControlLibrary.OptionDetailsUserControl
    {
        private readonly ComboBox comboBoxPreset = new ComboBox { Name = "comboBoxPreset", Location = new Point(120, 30), Width = 150 };

        public OptionDetailsBarionetUserControl()
        {
            PanelMain.Controls.Add(new Label { Text = "Input 1 plays", Location = new Point(14, 33), AutoSize = true });
            PanelMain.Controls.Add(comboBoxPreset);
            Bind(comboBoxPreset, Properties.Settings.Default, "SettingBarionetInputPreset");
        }

        public override void LoadOptionSettings()
        {
            comboBoxPreset.Items.Clear();
            comboBoxPreset.Items.AddRange(AudioStreamerControls.ApplicationDataManager.Instance.AudioPresets.Select(p => (object)p.Name).ToArray());
            base.LoadOptionSettings();
        }

        protected override void InitializeTreeNode()
        {
            DefaultTitle = "Barionet";
            base.InitializeTreeNode();
        }
    }
}
