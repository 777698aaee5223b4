// Stand-in for the maker's CommonControls (not the maker's code), part 4 of 5: the options tree and its general
// pages (device general, information server, network device discovery).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AudioStreamerControls.UserControls.Options;
using CommonLibrary.Utilities;
using ControlLibrary;
using Settings = CommonControls.Properties.Settings;

namespace CommonControls.UserControls.Options
{
    /// <summary>The options tree: pages on the left, the selected page on the right, Save / Restore defaults / Cancel.</summary>
    public class OptionsUserControl : UserControlBase
    {
        private readonly List<OptionDetailsUserControl> pages = new List<OptionDetailsUserControl>();
        private TreeNode devicesNode;

        public OptionsUserControl()
        {
            TreeViewOptions = new TreeView { Name = "TreeViewOptions", Dock = DockStyle.Left, Width = 200, HideSelection = false };
            PanelOptionDetails = new Panel { Name = "PanelOptionDetails", Dock = DockStyle.Fill };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 32, FlowDirection = FlowDirection.RightToLeft };
            Button buttonCancel = new Button { Name = "buttonCancel", Text = StringResourceManager.Instance.Cancel };
            Button buttonRestore = new Button { Name = "buttonRestoreDefaults", Text = "Restore defaults", AutoSize = true };
            Button buttonSave = new Button { Name = "buttonSave", Text = "Save" };
            buttonCancel.Click += (sender, e) => close(DialogResult.Cancel);
            buttonRestore.Click += (sender, e) =>
            {
                RestoreDefaultOptionSettings();
                LoadOptionSettings();
            };
            buttonSave.Click += (sender, e) =>
            {
                saveOptionSettings();
                close(DialogResult.OK);
            };
            buttons.Controls.AddRange(new Control[] { buttonCancel, buttonRestore, buttonSave });
            PanelMain.Controls.Add(PanelOptionDetails);
            PanelMain.Controls.Add(TreeViewOptions);
            PanelMain.Controls.Add(buttons);
            TreeViewOptions.AfterSelect += (sender, e) => TreeViewOptions_AfterSelect(sender, e);
        }

        protected TreeView TreeViewOptions { get; }

        protected Panel PanelOptionDetails { get; }

        public bool HideOptionDetailsGeneralDirectInput { get; set; }

        public bool HideOptionDetailsGeneralUnits { get; set; }

        public IInputEventManager GlobalInputEventManager { get; set; }

        /// <summary>Whether saved settings take effect only after a restart (test mode, login).</summary>
        public bool RestartApplication { get; private set; }

        protected virtual OptionDetailsGeneralEnvironmentUserControl GetOptionDetailsGeneralEnvironmentUserControl()
        {
            return new OptionDetailsGeneralEnvironmentUserControl();
        }

        protected virtual OptionDetailsDeviceGeneralUserControl GetOptionDetailsDeviceGeneralUserControl()
        {
            return new OptionDetailsDeviceGeneralUserControl();
        }

        protected virtual OptionDetailsInformationServerUserControl GetOptionDetailsInformationServerUserControl()
        {
            return new OptionDetailsInformationServerUserControl();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            foreach (OptionDetailsUserControl page in new OptionDetailsUserControl[] { GetOptionDetailsGeneralEnvironmentUserControl(), GetOptionDetailsInformationServerUserControl() })
            {
                AddOptionDetailsUserControlToList(page);
                TreeViewOptions.Nodes.Add(page.TreeNodeDetails);
            }
        }

        protected void AddOptionDetailsUserControlToList(OptionDetailsUserControl page)
        {
            if (!pages.Contains(page))
            {
                pages.Add(page);
            }
        }

        /// <summary>Puts a page under the Devices node; the device general page is the Devices node itself.</summary>
        protected void AddDeviceNode(OptionDetailsUserControl page)
        {
            AddOptionDetailsUserControlToList(page);
            if (page is OptionDetailsDeviceGeneralUserControl)
            {
                if (devicesNode != null)
                {
                    TreeViewOptions.Nodes.Remove(devicesNode);
                    pages.RemoveAll(p => p.TreeNodeDetails == devicesNode);
                    pages.Add(page);
                }
                devicesNode = page.TreeNodeDetails;
                TreeViewOptions.Nodes.Add(devicesNode);
                return;
            }
            if (devicesNode == null)
            {
                AddDeviceNode(GetOptionDetailsDeviceGeneralUserControl());
            }
            if (!devicesNode.Nodes.Contains(page.TreeNodeDetails))
            {
                devicesNode.Nodes.Add(page.TreeNodeDetails);
            }
        }

        public void LoadOptionSettings()
        {
            foreach (OptionDetailsUserControl page in pages)
            {
                page.LoadOptionSettings();
            }
        }

        private void saveOptionSettings()
        {
            bool testMode = Settings.Default.SettingTestMode;
            bool loginEnabled = CommonLibrary.DataManager.Instance.SettingLoginEnabled;
            foreach (OptionDetailsUserControl page in pages)
            {
                page.SaveOptionSettings();
            }
            RestartApplication = RestartApplication || testMode != Settings.Default.SettingTestMode
                || loginEnabled != CommonLibrary.DataManager.Instance.SettingLoginEnabled;
        }

        protected virtual void RestoreDefaultOptionSettings()
        {
            foreach (OptionDetailsUserControl page in pages)
            {
                page.RestoreDefaultOptionSettings();
            }
            CommonLibrary.DataManager.Instance.Reset();
        }

        /// <summary>Shows the page of the selected node.</summary>
        protected virtual void TreeViewOptions_AfterSelect(object sender, TreeViewEventArgs e)
        {
            OptionDetailsUserControl page = pages.FirstOrDefault(p => p.TreeNodeDetails == e.Node);
            if (page == null)
            {
                return;
            }
            PanelOptionDetails.Controls.Clear();
            page.Dock = DockStyle.Fill;
            PanelOptionDetails.Controls.Add(page);
        }

        private void close(DialogResult result)
        {
            Form form = FindForm();
            if (form != null)
            {
                form.DialogResult = result;
            }
        }
    }

    public class OptionDetailsDeviceGeneralUserControl : OptionDetailsUserControl
    {
        protected Label labelTitle;
        protected CheckBox checkBoxShowDeviceCommunicationErrors;
        protected CheckBox checkBoxShowDisconnectWarning;
        protected CheckBox checkBoxDevicePowerOffWarning;
        protected CheckBox checkBoxReconnectLostConnection;
        protected Label labelReconnectLostConnectionDelay;
        protected Components.TextBoxNumericInput textBoxNumericInputReconnectLostConnectionDelay;
        protected Label labelDelayBetweenDeviceConnections;
        protected Components.TextBoxNumericInput textBoxNumericInputDelayBetweenDeviceConnections;
        protected CheckBox checkBoxAvailability;
        protected Label labelPingRate;
        protected Components.TextBoxNumericInput textBoxNumericInputPingRate;
        protected CheckBox checkBoxLogNetworkTrafficStatistics;

        public OptionDetailsDeviceGeneralUserControl()
        {
            labelTitle = new Label { Name = "labelTitle", Text = Title, Location = new Point(14, 6), AutoSize = true, Font = new Font(Control.DefaultFont, FontStyle.Bold) };
            checkBoxShowDeviceCommunicationErrors = NewCheckBox("Show device communication errors", 14, 30, Settings.Default, "SettingShowDeviceCommunicationErrors");
            checkBoxShowDisconnectWarning = NewCheckBox("Show disconnect warning", 14, 53, Settings.Default, "SettingShowDisconnectWarning");
            checkBoxDevicePowerOffWarning = NewCheckBox("Show device power off warning", 14, 76, Settings.Default, "SettingShowPowerOffWarning");
            checkBoxReconnectLostConnection = NewCheckBox("Reconnect lost connections after (s)", 14, 99, Settings.Default, "SettingReconnectLostConnection");
            labelReconnectLostConnectionDelay = new Label { Text = "Delay", Location = new Point(182, 103), AutoSize = true };
            textBoxNumericInputReconnectLostConnectionDelay = NewNumericInput(234, 99, 0, 3600, Settings.Default, "SettingReconnectLostConnectionDelay");
            labelDelayBetweenDeviceConnections = new Label { Text = "Delay between device connections (ms)", Location = new Point(14, 155), AutoSize = true };
            textBoxNumericInputDelayBetweenDeviceConnections = NewNumericInput(234, 152, 0, 60000, Settings.Default, "SettingDelayBetweenDeviceConnections");
            checkBoxAvailability = NewCheckBox("Check availability", 17, 178, Settings.Default, "SettingAvailability");
            labelPingRate = new Label { Text = "Rate (s)", Location = new Point(182, 179), AutoSize = true };
            textBoxNumericInputPingRate = NewNumericInput(234, 176, 1, 3600, Settings.Default, "SettingPingRate");
            checkBoxLogNetworkTrafficStatistics = NewCheckBox("Log network traffic statistics", 17, 201, Settings.Default, "SettingLogNetworkTrafficStatistics");
            PanelMain.Controls.AddRange(new Control[] { labelTitle, checkBoxShowDeviceCommunicationErrors, checkBoxShowDisconnectWarning,
                checkBoxDevicePowerOffWarning, checkBoxReconnectLostConnection, labelReconnectLostConnectionDelay,
                textBoxNumericInputReconnectLostConnectionDelay, labelDelayBetweenDeviceConnections, textBoxNumericInputDelayBetweenDeviceConnections,
                checkBoxAvailability, labelPingRate, textBoxNumericInputPingRate, checkBoxLogNetworkTrafficStatistics });
        }

        /// <summary>Saves the page and CommonLibrary's device settings, which a derived page sets before (multicast TTL).</summary>
        public override void SaveOptionSettings()
        {
            base.SaveOptionSettings();
            CommonLibrary.DataManager.Instance.Save();
        }

        protected override void InitializeTreeNode()
        {
            DefaultTitle = StringResourceManager.Instance.Devices;
            base.InitializeTreeNode();
        }
    }

    /// <summary>The web information server's options; the server itself is not rebuilt (see README.md).</summary>
    public class OptionDetailsInformationServerUserControl : OptionDetailsUserControl
    {
        public OptionDetailsInformationServerUserControl()
        {
            PanelMain.Controls.Add(NewCheckBox("Enable the information server", 14, 30, Settings.Default, "SettingInformationServerEnabled"));
            PanelMain.Controls.Add(new Label { Text = "Port", Location = new Point(14, 58), AutoSize = true });
            PanelMain.Controls.Add(NewNumericInput(120, 55, 1, 65535, Settings.Default, "SettingInformationServerPort"));
        }

        protected override void InitializeTreeNode()
        {
            DefaultTitle = "Information Server";
            base.InitializeTreeNode();
        }
    }

    /// <summary>Searching for devices on startup.</summary>
    public class UserControlStartupDiscoveryOptions : UserControlBase
    {
        private readonly CheckBox checkBoxDiscoverOnStartup = new CheckBox { Text = "Search for devices on startup", AutoSize = true, Location = new Point(3, 3) };

        public UserControlStartupDiscoveryOptions()
        {
            PanelMain.Controls.Add(checkBoxDiscoverOnStartup);
        }

        public void LoadSettings() { checkBoxDiscoverOnStartup.Checked = Settings.Default.SettingDiscoverOnStartup; }

        public void SaveSettings()
        {
            Settings.Default.SettingDiscoverOnStartup = checkBoxDiscoverOnStartup.Checked;
            Settings.Default.Save();
        }
    }

    public class OptionDetailsNetworkDeviceDiscoveryUserControl : OptionDetailsUserControl
    {
        public OptionDetailsNetworkDeviceDiscoveryUserControl()
        {
            LabelDiscoveryResponseWaitTime = new Label { Text = "Response wait time (ms)", Location = new Point(28, 14), AutoSize = true };
            TextBoxNumericInputDiscoveryResponseWaitTime = NewNumericInput(180, 11, 100, 60000, Settings.Default, "SettingDiscoveryResponseWaitTime");
            UserControlStartupDiscoveryOptions = new UserControlStartupDiscoveryOptions { Location = new Point(28, 130), Size = new Size(300, 30) };
            PanelMain.Controls.AddRange(new Control[] { LabelDiscoveryResponseWaitTime, TextBoxNumericInputDiscoveryResponseWaitTime, UserControlStartupDiscoveryOptions });
        }

        protected Label LabelDiscoveryResponseWaitTime { get; }
        protected Components.TextBoxNumericInput TextBoxNumericInputDiscoveryResponseWaitTime { get; }
        protected UserControlStartupDiscoveryOptions UserControlStartupDiscoveryOptions { get; }
    }
}
