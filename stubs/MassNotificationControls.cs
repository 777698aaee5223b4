// Stand-in for the maker's MassNotificationControls (not the maker's code): its settings, the mass notification
// page of the options and the notifier volume panel of the debug page.
using System.Drawing;
using System.Windows.Forms;

namespace MassNotificationControls.Properties
{
    public sealed class Settings : CommonLibrary.StandInSettings
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());
    }
}

namespace MassNotificationControls.UserControls
{
    /// <summary>The user name and password the mass notifiers are reached with.</summary>
    public class OptionDetailsMassNotificationUserControl : ControlLibrary.OptionDetailsUserControl
    {
        public OptionDetailsMassNotificationUserControl()
        {
            PanelMain.Controls.Add(new Label { Text = "User name", Location = new Point(14, 33), AutoSize = true });
            PanelMain.Controls.Add(NewTextBox(120, 30, MassNotificationLibrary.DataManager.Instance, "SettingDefaultUserName"));
            PanelMain.Controls.Add(new Label { Text = "Password", Location = new Point(14, 59), AutoSize = true });
            PanelMain.Controls.Add(NewTextBox(120, 56, MassNotificationLibrary.DataManager.Instance, "SettingDefaultPassword"));
        }

        protected override void InitializeTreeNode()
        {
            DefaultTitle = "Mass Notification";
            base.InitializeTreeNode();
        }
    }

    public class MassNotificationUserControlVolumePercent : CommonControls.UserControls.UserControlBase
    {
    }
}
