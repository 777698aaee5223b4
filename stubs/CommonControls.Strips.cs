// Stand-in for the maker's CommonControls (not the maker's code), part 5 of 5: the device menu strip, the main menu
// contract that the main forms wire to their commands, and the device tool strip (its items are shown, not wired).
using System;
using System.ComponentModel;
using System.Windows.Forms;
using CommonControls.Forms;
using CommonLibrary.Devices;

namespace CommonControls.MenuStrips
{
    /// <summary>The commands of a main menu; a main form wires each to its own command.</summary>
    public interface IDeviceMenuStripMain
    {
        IDeviceManager DeviceManager { get; set; }
        event EventHandler ToolStripItemModeClick;
        event EventHandler ToolStripItemAboutClick;
        event EventHandler ToolStripItemOptionsAndSettingsClick;
        event EventHandler ToolStripItemToolsClick;
        event EventHandler ToolStripItemManageDeviceListClick;
        event EventHandler ToolStripItemAutomationClick;
        event EventHandler ToolStripItemPowerClick;
        event EventHandler ToolStripItemStatusClick;
        event EventHandler ToolStripItemExitClick;
    }

    /// <summary>A menu strip that follows one device: enabled while there is one, updated when it changes.</summary>
    public class DeviceMenuStrip : MenuStrip, UserControls.IDeviceUserControl, UserControls.IUserControlBase
    {
        private ICommunicationsDevice device;

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ICommunicationsDevice Device
        {
            get { return device; }
            set
            {
                if (device != null)
                {
                    device.PropertyChanged -= device_PropertyChanged;
                }
                device = value;
                if (device != null)
                {
                    device.PropertyChanged += device_PropertyChanged;
                }
                HandleDevicePropertyChanged();
            }
        }

        public virtual void Enable()
        {
            foreach (ToolStripItem item in Items)
            {
                SetControlEnableState(item, true);
            }
        }

        public virtual void Disable()
        {
            foreach (ToolStripItem item in Items)
            {
                SetControlEnableState(item, false);
            }
        }

        protected virtual void HandleDevicePropertyChanged()
        {
            if (device == null)
            {
                Disable();
            }
            else
            {
                Enable();
            }
        }

        protected void SetControlEnableState(ToolStripItem item, bool state) { ControlState.Enable(item, state); }
        protected void SetControlText(ToolStripItem item, string text) { ControlState.Text(item, text); }

        protected void ShowNotImplementedDialog()
        {
            using (MessageDialog dialog = new MessageDialog("This function is not available.", Text, MessageBoxButtons.OK, MessageBoxIcon.Information))
            {
                dialog.ShowDialog(FindForm());
            }
        }

        private void device_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            HandleDevicePropertyChanged();
        }
    }
}

namespace CommonControls.ToolStrips
{
    /// <summary>The Configure, Status, Tools and Power commands of one device.</summary>
    public class DeviceToolStripDevice : ToolStrip, UserControls.IDeviceUserControl, UserControls.IUserControlBase
    {
        private readonly ToolStripButton toolStripItemConfigure = new ToolStripButton("Configure") { Name = "toolStripItemConfigure" };
        private readonly ToolStripButton toolStripItemStatus = new ToolStripButton(StringResourceManager.Instance.Status) { Name = "toolStripItemStatus" };
        private readonly ToolStripButton toolStripItemTools = new ToolStripButton(StringResourceManager.Instance.Tools) { Name = "toolStripItemTools" };
        private readonly ToolStripButton toolStripItemPower = new ToolStripButton("Power") { Name = "toolStripItemPower" };
        private ICommunicationsDevice device;

        public DeviceToolStripDevice()
        {
            Items.AddRange(new ToolStripItem[] { toolStripItemConfigure, toolStripItemStatus, toolStripItemTools, toolStripItemPower });
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ICommunicationsDevice Device
        {
            get { return device; }
            set
            {
                if (device != null)
                {
                    device.PropertyChanged -= device_PropertyChanged;
                }
                device = value;
                if (device != null)
                {
                    device.PropertyChanged += device_PropertyChanged;
                }
                Enable();
            }
        }

        public bool ToolStripItemConfigureVisible { get { return toolStripItemConfigure.Available; } set { toolStripItemConfigure.Available = value; } }
        public bool ToolStripItemConfigureEnabled { get { return toolStripItemConfigure.Enabled; } set { toolStripItemConfigure.Enabled = value; } }
        public bool ToolStripItemStatusVisible { get { return toolStripItemStatus.Available; } set { toolStripItemStatus.Available = value; } }
        public bool ToolStripItemStatusEnabled { get { return toolStripItemStatus.Enabled; } set { toolStripItemStatus.Enabled = value; } }
        public bool ToolStripItemToolsVisible { get { return toolStripItemTools.Available; } set { toolStripItemTools.Available = value; } }
        public bool ToolStripItemToolsEnabled { get { return toolStripItemTools.Enabled; } set { toolStripItemTools.Enabled = value; } }
        public bool ToolStripItemPowerVisible { get { return toolStripItemPower.Available; } set { toolStripItemPower.Available = value; } }
        public bool ToolStripItemPowerEnabled { get { return toolStripItemPower.Enabled; } set { toolStripItemPower.Enabled = value; } }

        public virtual void Enable() { SetControlEnableState(this, true); }

        public virtual void Disable() { SetControlEnableState(this, false); }

        protected void SetControlEnableState(Control control, bool state) { ControlState.Enable(control, state); }

        private void device_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Enable();
        }
    }
}
