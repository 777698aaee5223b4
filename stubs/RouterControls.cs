// Stand-in for the maker's RouterControls (not the maker's code): its settings, the router page of the options and
// the router power panel.
using System.Configuration;
using System.Drawing;
using System.Windows.Forms;
using RouterLibrary.Devices;

namespace RouterControls.Properties
{
    public sealed class Settings : CommonLibrary.StandInSettings
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        [UserScopedSetting, DefaultSettingValue("admin")]
        public string SettingRouterUserName { get { return (string)this["SettingRouterUserName"]; } set { this["SettingRouterUserName"] = value; } }
    }
}

namespace RouterControls.UserControls
{
    public class OptionDetailsRouterUserControl : ControlLibrary.OptionDetailsUserControl
    {
        public OptionDetailsRouterUserControl()
        {
            PanelMain.Controls.Add(new Label { Text = "Router user name", Location = new Point(14, 33), AutoSize = true });
            PanelMain.Controls.Add(NewTextBox(120, 30, Properties.Settings.Default, "SettingRouterUserName"));
        }

        protected override void InitializeTreeNode()
        {
            DefaultTitle = "Router";
            base.InitializeTreeNode();
        }
    }

    /// <summary>The router of the selected device and its connection state.</summary>
    public class RouterUserControlPower : CommonControls.UserControls.UserControlBase
    {
        private readonly Label labelRouter = new Label { Name = "labelRouter", Dock = DockStyle.Fill };
        private MikroTikRouterDevice router;

        public RouterUserControlPower()
        {
            Title = "Router";
            PanelMain.Controls.Add(labelRouter);
        }

        public MikroTikRouterDevice Router
        {
            get { return router; }
            set
            {
                if (router != null)
                {
                    router.PropertyChanged -= router_PropertyChanged;
                }
                router = value;
                if (router != null)
                {
                    router.PropertyChanged += router_PropertyChanged;
                }
                update();
            }
        }

        private void update()
        {
            labelRouter.Text = router == null ? string.Empty : CommonControls.StringResourceManager.Instance.GetConnectionStateString(router.ConnectionState);
            Enabled = router != null;
        }

        private void router_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ConnectionState")
            {
                update();
            }
        }
    }
}
