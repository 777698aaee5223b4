/*
 * Shows discovered and manually added network devices in a grid with name, IP address, MAC
 * address, connection status and device type columns, bound through a BindingSource to a list of
 * device objects. Discovery responses are turned into device objects and appended to that list.
 * The status column has no bound property and is filled from each device's connection state after
 * every binding pass. Grid row index and list index must stay in step, because the change check
 * and the status fill read both by the same index. One context menu for empty grid space offers
 * adding or searching for devices, a per-device menu offers connect and configure, and in test
 * mode a console button opens a single debug window that follows the selected device.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using AudioStreamerLibrary.Devices;
using AudioStreamerLibrary.Protocol.Barix;
using CommonControls.UserControls.DeviceNavigators;
using CommonLibrary;
using CommonLibrary.Protocol;
using CommonLibrary.Devices;
using TelvotecControls.Forms;
using TelvotecLibrary.Devices;
using RalriTec.Forms;
using VideoStreamerLibrary.Protocol.Axis;
using RouterLibrary.Protocol.MikroTik;

namespace RalriTec.UserControls
{
    /// <summary>
    /// Grid-based device navigator that owns the bound device list and its column layout, and adds
    /// context menus, a multicast firmware check and a debug console on top of the base navigator.
    /// </summary>
    public class RalriTecManagerDataGridView : DeviceNavigatorDataGridView
    {
        /// <summary>
        /// Prefix for every trace message; each method appends its own "::Name", so a trace line
        /// reads as this value followed by "::OnLoad" and so on.
        /// </summary>
        private string className = "RalriTecManagerDataGridView";
        /// <summary>
        /// Built once in initializeProperties and attached to the empty-space menu items; they must
        /// exist before CreateContextMenuStripHitTestNone runs, since adding a null delegate to an
        /// event attaches nothing.
        /// </summary>
        private EventHandler eventHandlerToolStripMenuItemAddNewDeviceClick;
        private EventHandler eventHandlerToolStripMenuItemRefreshDeviceListClick;
        private DataGridViewTextBoxColumn ColumnDeviceName;
        private DataGridViewTextBoxColumn ColumnIpAddress;
        private DataGridViewTextBoxColumn ColumnStatus;
        private DataGridViewTextBoxColumn ColumnMacAddress;
        private DataGridViewTextBoxColumn ColumnDeviceType;
        /// <summary>
        /// Column positions found with IndexOf after the columns are added, so they stay correct if
        /// the grid already holds other columns or the AddRange order changes; with no other
        /// columns they are name 0, IP 1, MAC 2, status 3, type 4.
        /// </summary>
        private int dataGridViewColumnsIndexStatus;
        private int dataGridViewColumnsIndexIpAddress;
        private int dataGridViewColumnsIndexMacAddress;
        private int dataGridViewColumnsIndexDeviceName;
        private int dataGridViewColumnsIndexDeviceType;
        /// <summary>
        /// Backing store for the grid rows; row N shows element N, and CheckForDevicePropertyChange
        /// and DataBindingComplete index both with the same number.
        /// </summary>
        private BindingList<ITelvotecDevice> bindingList;
        /// <summary>
        /// The one open debug console window, or null when none is open; created by the console
        /// button and reset to null when it closes.
        /// </summary>
        private TelvotecDeviceDialogMessageConsole controlDeviceDialogMessageConsoleTelvotec;

        /// <summary>
        /// Items of the menu for empty grid space. Enum order is the index into
        /// ContextMenuStripHitTestNoneStrings, and each name with underscores turned into spaces is
        /// the item text, e.g. Add_New_Device shows as "Add New Device".
        /// </summary>
        public enum ContextMenuStripHitTestNoneItems
        {
            Add_New_Device,
            Search_For_Devices
        }

        /// <summary>
        /// Items of the per-device menu; same name-to-text and order-to-index rule as the enum
        /// above.
        /// </summary>
        public enum ContextMenuStripDeviceItems
        {
            Connect,
            Configure
        }

        public RalriTecManagerDataGridView()
        {
            string methodName = "::" + className;
            Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + methodName);
            // InitializeComponent runs first so the console button exists; initializeProperties
            // then builds the columns and the bound list that AddDeviceToControl needs.
            InitializeComponent();
            initializeProperties();
        }

        /// <summary>
        /// Converts a discovery response into a device and passes it to the base. Two response
        /// types each build a device through their own constructor overload.
        /// </summary>
        protected override void AddDeviceToControl(IDiscoveryResponse discoveryResponse)
        {
            string methodName = "::AddDeviceToControl";
            Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + methodName);
            TelvotecMnsDevice device = null;

            if (discoveryResponse is MikroTikDiscoveryResponse)
            {
                device = new TelvotecMnsDevice(discoveryResponse as MikroTikDiscoveryResponse);
            }
            else
                if (discoveryResponse is BarixDiscoveryResponse)
            {
                device = new TelvotecMnsDevice(discoveryResponse as BarixDiscoveryResponse);
            }
            else
                if (!(discoveryResponse is AxisDiscoveryResponse) && !(discoveryResponse is DiscoveryResponse))
            {
                throw (new NotSupportedException("Unknown broadcast response"));
            }

            base.AddDeviceToControl(device);
        }

        protected override void AddDeviceToControl(ICommunicationsDevice device)
        {
            string methodName = "::AddDeviceToControl(CommonLibrary.Devices.ICommunicationsDevice)";
            Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + methodName);
            // The as-cast yields null for a device that does not implement the list's interface,
            // so such a device adds a null entry. Appending to the BindingList raises ListChanged
            // through the BindingSource, and the grid gains a row.
            bindingList.Add(device as ITelvotecDevice);
            base.AddDeviceToControl(device);
        }

        /// <summary>
        /// Opens the add dialog and hands its device to DeviceManager only when the dialog returns
        /// OK; without a DeviceManager no dialog is shown.
        /// </summary>
        protected void AddNewDevice()
        {
            string methodName = "::AddNewDevice";
            Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + methodName);
            if (DeviceManager == null)
            {
                return;
            }

            FormAddNewRalriTec dialog = new FormAddNewRalriTec();

            if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }

            DeviceManager.AddDevice(dialog.NetworkDevice);
        }

        /// <summary>
        /// Returns true on the first difference between a device and the text its row shows, after
        /// asking the base first. Status is compared as the localized connection-state string,
        /// because that column holds text written in DataBindingComplete rather than a bound value.
        /// With no rows the loop is skipped and the result is false.
        /// </summary>
        protected override bool CheckForDevicePropertyChange()
        {
            string methodName = "::CheckForDevicePropertyChange";
            Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + methodName);
            if (base.CheckForDevicePropertyChange())
            {
                return (true);
            }

            // The loop bound is the grid row count but values come from bindingList at the same
            // index, so both must have the same length and order.
            for (int index = 0; index < dataGridViewDeviceList.Rows.Count; index++)
            {
                // Example: a device whose state changed after the last binding pass yields a new
                // string that no longer equals the cell text, so true is returned and the
                // remaining columns are not checked.
                if (CommonControls.StringResourceManager.Instance.GetConnectionStateString(bindingList[index].ConnectionState) !=
                    (string)dataGridViewDeviceList[dataGridViewColumnsIndexStatus, index].Value)
                {
                    return (true);
                }

                // The remaining checks compare bound columns directly as strings; a null cell
                // value casts to null and equals only a null property.
                if (bindingList[index].RemoteIpAddress !=
                    (string)dataGridViewDeviceList[dataGridViewColumnsIndexIpAddress, index].Value)
                {
                    return (true);
                }

                if (bindingList[index].MacAddress !=
                    (string)dataGridViewDeviceList[dataGridViewColumnsIndexMacAddress, index].Value)
                {
                    return (true);
                }

                if (bindingList[index].DeviceName !=
                    (string)dataGridViewDeviceList[dataGridViewColumnsIndexDeviceName, index].Value)
                {
                    return (true);
                }

                if (bindingList[index].DeviceDescription !=
                    (string)dataGridViewDeviceList[dataGridViewColumnsIndexDeviceType, index].Value)
                {
                    return (true);
                }
            }

            return (false);
        }

        /// <summary>
        /// Fills the unbound status column after each binding pass, since the BindingSource leaves
        /// cells without a DataPropertyName empty.
        /// </summary>
        protected override void DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            string methodName = "::DataBindingComplete";
            Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + methodName);

            for (int rowIndex = 0; rowIndex < dataGridViewDeviceList.Rows.Count; rowIndex++)
            {
                ITelvotecDevice device = bindingList[rowIndex];

                // Skips null list entries, which the as-cast in AddDeviceToControl can produce.
                if (device != null)
                {
                    dataGridViewDeviceList[dataGridViewColumnsIndexStatus, rowIndex].Value =
                        CommonControls.StringResourceManager.Instance.GetConnectionStateString(device.ConnectionState);
                }
            }
        }

        /// <summary>
        /// Builds a new strip on every call, with Connect and Configure items wired to the
        /// inherited handlers. Item text comes from ContextMenuStripDeviceStrings, which
        /// initializeProperties fills, so that must have run first.
        /// </summary>
        protected override ContextMenuStrip GetNewDeviceContextMenuStrip()
        {
            string methodName = "::GetNewDeviceContextMenuStrip";
            Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + methodName);
            ContextMenuStrip newContextMenuStrip = new ContextMenuStrip(new System.ComponentModel.Container());
            System.Windows.Forms.ToolStripMenuItem newToolStripMenuItem = null;

            newContextMenuStrip.Name = "contextMenuStrip";
            // Shares the same Opening handler as the empty-space menu.
            newContextMenuStrip.Opening += EventHandlerContextMenuStripOpening;

            newToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            newToolStripMenuItem.Name = "toolStripMenuItemConnect";
            newToolStripMenuItem.Size = new System.Drawing.Size(119, 22);
            newToolStripMenuItem.Text = ContextMenuStripDeviceStrings[(int)ContextMenuStripDeviceItems.Connect];
            newToolStripMenuItem.Click += EventHandlerContextMenuStripConnnect;

            newContextMenuStrip.Items.Add(newToolStripMenuItem);

            newToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            newToolStripMenuItem.Name = "toolStripMenuItemConfigure";
            newToolStripMenuItem.Size = new System.Drawing.Size(119, 22);
            newToolStripMenuItem.Text = ContextMenuStripDeviceStrings[(int)ContextMenuStripDeviceItems.Configure];
            newToolStripMenuItem.Click += EventHandlerContextMenuStripConfigure;

            newContextMenuStrip.Items.Add(newToolStripMenuItem);

            return (newContextMenuStrip);
        }

        /// <summary>
        /// Replaces ContextMenuStripHitTestNone with a fresh strip holding the add and search
        /// items; each item's click handler later re-checks the item text against the same strings
        /// used here.
        /// </summary>
        protected override void CreateContextMenuStripHitTestNone()
        {
            string methodName = "::CreateContextMenuStripHitTestNone";
            Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + methodName);
            ContextMenuStripHitTestNone = new ContextMenuStrip(new System.ComponentModel.Container());
            ToolStripMenuItem newToolStripMenuItem;

            ContextMenuStripHitTestNone.Name = "contextMenuStrip";
            ContextMenuStripHitTestNone.Opening += EventHandlerContextMenuStripOpening;

            newToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            newToolStripMenuItem.Name = "toolStripMenuItemAddNewDevice";
            newToolStripMenuItem.Size = new System.Drawing.Size(119, 22);
            newToolStripMenuItem.Text = ContextMenuStripHitTestNoneStrings[(int)ContextMenuStripHitTestNoneItems.Add_New_Device];
            // Uses the stored delegate field, so if it were still null the item would have no
            // click handler.
            newToolStripMenuItem.Click += eventHandlerToolStripMenuItemAddNewDeviceClick;

            ContextMenuStripHitTestNone.Items.Add(newToolStripMenuItem);

            newToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            newToolStripMenuItem.Name = "toolStripMenuItemRefresh";
            newToolStripMenuItem.Size = new System.Drawing.Size(119, 22);
            newToolStripMenuItem.Text = ContextMenuStripHitTestNoneStrings[(int)ContextMenuStripHitTestNoneItems.Search_For_Devices];
            newToolStripMenuItem.Click += eventHandlerToolStripMenuItemRefreshDeviceListClick;

            ContextMenuStripHitTestNone.Items.Add(newToolStripMenuItem);
        }

        /// <summary>
        /// Gate before the base multicast handling: it needs a DeviceManager and a selected device
        /// of the list's interface type, and each failure is only traced. Firmware None and the
        /// other rejected value show an error dialog and stop; any other firmware proceeds to the
        /// base.
        /// </summary>
        protected override void OnChangeMulticastGroupSubscription(EventArgs e)
        {
            string methodName = "::OnChangeMulticastGroupSubscription";
            Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + methodName);
            if (DeviceManager == null)
            {
                Debugging.TRACE_EVENT(TraceEventType.Error, Debugging.TraceEventId.Exception,
                    className + methodName +": null SelectedNetworkDevice.");
                return;
            }

            ITelvotecDevice device = DeviceManager.SelectedDevice as ITelvotecDevice;

            if (device == null)
            {
                Debugging.TRACE_EVENT(TraceEventType.Error, Debugging.TraceEventId.Exception, className + methodName +
                    ": SelectedDevice is not TelvotecLibrary.Devices.TelvotecDevice");
                return;
            }

            ExstreamerFirmwareType firmwareType = device.AudioStreamer.ExstreamerFirmware;

            if ((firmwareType == ExstreamerFirmwareType.NWHAI) ||
                (firmwareType == ExstreamerFirmwareType.None))
            {
                ShowErrorDialog("Multicast groups are not supported by this type of Barix firmware.");
                return;
            }

            base.OnChangeMulticastGroupSubscription(e);
        }

        protected override void HandleSelectedDeviceChanged()
        {
            string methodName = "::HandleSelectedDeviceChanged";
            Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + methodName);
            // The base handler runs before the console is re-pointed, so the console gets whatever
            // SelectedDevice holds once the base has finished.
            base.HandleSelectedDeviceChanged();
            if (controlDeviceDialogMessageConsoleTelvotec != null)
            {
                controlDeviceDialogMessageConsoleTelvotec.Device = DeviceManager.SelectedDevice;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            string methodName = "::OnLoad";
            Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + methodName);
            base.OnLoad(e);

            // The console button starts hidden from InitializeComponent and is shown only when the
            // shared test-mode setting is on; nothing here hides it again.
            if (CommonControls.Properties.Settings.Default.SettingTestMode)
            {
                buttonConsole.Visible = true;
            }
        }

        /// <summary>
        /// Sets up menu strings, grid columns and the binding; run once from the constructor after
        /// InitializeComponent.
        /// </summary>
        private void initializeProperties()
        {
            string methodName = "::initializeProperties";
            Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + methodName);
            eventHandlerToolStripMenuItemAddNewDeviceClick = new EventHandler(this.toolStripMenuItemAddNewDevice_Click);
            eventHandlerToolStripMenuItemRefreshDeviceListClick = new EventHandler(this.toolStripMenuItemRefreshDeviceList_Click);

            // Enum.GetNames returns names in value order, so index (int)Add_New_Device gives "Add
            // New Device" after the replace and (int)Search_For_Devices gives "Search For
            // Devices".
            ContextMenuStripHitTestNoneStrings = System.Enum.GetNames(typeof(ContextMenuStripHitTestNoneItems));
            for (int index = 0; index < ContextMenuStripHitTestNoneStrings.Length; index++)
            {
                ContextMenuStripHitTestNoneStrings[index] = ContextMenuStripHitTestNoneStrings[index].Replace('_', ' ');
            }

            ContextMenuStripDeviceStrings = System.Enum.GetNames(typeof(ContextMenuStripDeviceItems));
            for (int index = 0; index < ContextMenuStripDeviceStrings.Length; index++)
            {
                ContextMenuStripDeviceStrings[index] = ContextMenuStripDeviceStrings[index].Replace('_', ' ');
            }

            // Layout and grid initialization are suspended while the columns are created and
            // added, then resumed below.
            this.PanelMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewDeviceList)).BeginInit();
            this.SuspendLayout();
            // 
            // ColumnDeviceName
            // 
            this.ColumnDeviceName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnDeviceName.DataPropertyName = "DeviceName";
            this.ColumnDeviceName.HeaderText = CommonControls.StringResourceManager.Instance.DeviceName;
            this.ColumnDeviceName.MinimumWidth = 55;
            this.ColumnDeviceName.Name = "ColumnDeviceName";
            this.ColumnDeviceName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.ColumnDeviceName.ToolTipText = CommonControls.StringResourceManager.Instance.DeviceName;
            this.ColumnDeviceName.Width = 91;
            // 
            // ColumnIpAddress
            // 
            this.ColumnIpAddress = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnIpAddress.DataPropertyName = "RemoteIpAddress";
            this.ColumnIpAddress.HeaderText = CommonControls.StringResourceManager.Instance.IpAddress;
            this.ColumnIpAddress.MinimumWidth = 55;
            this.ColumnIpAddress.Name = "ColumnIpAddress";
            this.ColumnIpAddress.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.ColumnIpAddress.ToolTipText = CommonControls.StringResourceManager.Instance.IpAddress;
            this.ColumnIpAddress.Width = 90;
            // 
            // ColumnStatus
            // 
            this.ColumnStatus = new System.Windows.Forms.DataGridViewTextBoxColumn();
            // No DataPropertyName: the binding never fills this column, so code writes its values.
            this.ColumnStatus.HeaderText = CommonControls.StringResourceManager.Instance.Status;
            this.ColumnStatus.MinimumWidth = 55;
            this.ColumnStatus.Name = "ColumnStatus";
            this.ColumnStatus.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.ColumnStatus.ToolTipText = CommonControls.StringResourceManager.Instance.ConnectionStatus;
            this.ColumnStatus.Width = 91;
            // 
            // ColumnMacAddress
            // 
            this.ColumnMacAddress = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnMacAddress.DataPropertyName = "MacAddress";
            this.ColumnMacAddress.HeaderText = CommonControls.StringResourceManager.Instance.MACAddress;
            this.ColumnMacAddress.MinimumWidth = 55;
            this.ColumnMacAddress.Name = "ColumnMacAddress";
            this.ColumnMacAddress.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.ColumnMacAddress.ToolTipText = CommonControls.StringResourceManager.Instance.MACAddress;
            this.ColumnMacAddress.Width = 90;
            // 
            // ColumnDeviceType
            // 
            this.ColumnDeviceType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnDeviceType.DataPropertyName = "DeviceDescription";
            this.ColumnDeviceType.HeaderText = CommonControls.StringResourceManager.Instance.DeviceType;
            this.ColumnDeviceType.MinimumWidth = 55;
            this.ColumnDeviceType.Name = "ColumnDeviceType";
            this.ColumnDeviceType.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.ColumnDeviceType.ToolTipText = CommonControls.StringResourceManager.Instance.DeviceType;
            this.ColumnDeviceType.Width = 91;
            // 
            // dataGridViewDeviceList
            // 
            this.dataGridViewDeviceList.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnDeviceName,
            this.ColumnIpAddress,
            this.ColumnMacAddress,
            this.ColumnStatus,
            this.ColumnDeviceType});
            this.PanelMain.ResumeLayout(false);
            this.PanelMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewDeviceList)).EndInit();
            this.ResumeLayout(false);
            // Indexes are read only after AddRange, since IndexOf returns -1 for a column not yet
            // in the grid.
            dataGridViewColumnsIndexStatus = dataGridViewDeviceList.Columns.IndexOf(ColumnStatus);
            dataGridViewColumnsIndexIpAddress = dataGridViewDeviceList.Columns.IndexOf(ColumnIpAddress);
            dataGridViewColumnsIndexMacAddress = dataGridViewDeviceList.Columns.IndexOf(ColumnMacAddress);
            dataGridViewColumnsIndexDeviceName = dataGridViewDeviceList.Columns.IndexOf(ColumnDeviceName);
            dataGridViewColumnsIndexDeviceType = dataGridViewDeviceList.Columns.IndexOf(ColumnDeviceType);
            // Turned off before DataSource is set so binding uses only the five columns above
            // instead of generating one per public property of the device type.
            dataGridViewDeviceList.AutoGenerateColumns = false;
            // The BindingSource wraps this list, so list changes reach the grid without rebuilding
            // rows by hand.
            bindingList = new BindingList<ITelvotecDevice>();
            dataGridViewDeviceList.DataSource = new BindingSource(bindingList, null);
        }

        /// <summary>
        /// Calls AddNewDevice only when the clicked item's text equals the add-item string; other
        /// sender types are ignored and other text is only traced. Renaming the enum value changes
        /// both the menu text and this match together.
        /// </summary>
        private void toolStripMenuItemAddNewDevice_Click(object sender, EventArgs e)
        {
            string methodName = "::toolStripMenuItemAddNewDevice_Click";
            Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + methodName);
            if ((sender is ToolStripDropDownItem) == false)
            {
                return;
            }

            ToolStripDropDownItem toolStripItem = (ToolStripDropDownItem)sender;

            if (toolStripItem.Text == ContextMenuStripHitTestNoneStrings[(int)ContextMenuStripHitTestNoneItems.Add_New_Device])
            {
                AddNewDevice();
            }
            else
            {
                Debugging.TRACE_EVENT(TraceEventType.Warning, Debugging.TraceEventId.Warning, className + methodName +
                    ": unknown context menu strip text: " + toolStripItem.Text);
            }
        }

        /// <summary>
        /// Takes no action for the search item text or the Cancel text; any other text is traced as
        /// unknown, and non-menu senders are ignored.
        /// </summary>
        private void toolStripMenuItemRefreshDeviceList_Click(object sender, EventArgs e)
        {
            string methodName = "::toolStripMenuItemRefreshDeviceList_Click";
            Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + methodName);
            if ((sender is ToolStripDropDownItem) == false)
            {
                return;
            }
            ToolStripDropDownItem toolStripItem = (ToolStripDropDownItem)sender;

            if ((toolStripItem.Text != ContextMenuStripHitTestNoneStrings[(int)ContextMenuStripHitTestNoneItems.Search_For_Devices]) &&
                (toolStripItem.Text != CommonControls.StringResourceManager.Instance.Cancel))
            {
                Debugging.TRACE_EVENT(TraceEventType.Warning, Debugging.TraceEventId.Warning, className + methodName +
                    ": unknown context menu strip text: " + toolStripItem.Text);
            }
        }

        /// <summary>
        /// Opens at most one console; a later click brings the existing window forward instead of
        /// opening another.
        /// </summary>
        private void buttonConsole_Click(object sender, EventArgs e)
        {
            string methodName = "::buttonConsole_Click";
            Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + methodName);
            if (DeviceManager == null)
            {
                return;
            }

            if (controlDeviceDialogMessageConsoleTelvotec == null)
            {
                controlDeviceDialogMessageConsoleTelvotec = new TelvotecDeviceDialogMessageConsole();
                controlDeviceDialogMessageConsoleTelvotec.Text = "TELVOTEC Debug Console";
                controlDeviceDialogMessageConsoleTelvotec.Device = DeviceManager.SelectedDevice;
                // The FormClosed handler disposes the window and clears the field, so the next
                // click builds a new one.
                controlDeviceDialogMessageConsoleTelvotec.FormClosed += new FormClosedEventHandler(controlDeviceDialogMessageConsoleTelvotec_FormClosed);
                controlDeviceDialogMessageConsoleTelvotec.Show();
            }
            else
            {
                controlDeviceDialogMessageConsoleTelvotec.BringToFront();
            }
        }

        /// <summary>
        /// Clearing the field here is how buttonConsole_Click and HandleSelectedDeviceChanged tell
        /// that no console is open.
        /// </summary>
        private void controlDeviceDialogMessageConsoleTelvotec_FormClosed(object sender, FormClosedEventArgs e)
        {
            string methodName = "::controlDeviceDialogMessageConsoleTelvotec_FormClosed";
            Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + methodName);
            if (controlDeviceDialogMessageConsoleTelvotec != null)
            {
                controlDeviceDialogMessageConsoleTelvotec.Dispose();
                controlDeviceDialogMessageConsoleTelvotec = null;
            }
        }

        /// <summary>
        /// Disposes the console whether or not disposing is true, then the designer container when
        /// disposing, then the base.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (controlDeviceDialogMessageConsoleTelvotec != null)
            {
                controlDeviceDialogMessageConsoleTelvotec.Dispose();
                controlDeviceDialogMessageConsoleTelvotec = null;
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Debug console button, hidden by default; OnLoad shows it in test mode.
        /// </summary>
        private System.Windows.Forms.Button buttonConsole;

        /// <summary>
        /// Designer layout: adds the console button to PanelMain, anchored bottom-right, and
        /// reorders the panel's children. Each SetChildIndex(..., 0) moves that control to the
        /// front, so the last call leaves the console button frontmost in the z-order.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonConsole = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewDeviceList)).BeginInit();
            this.PanelMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // dataGridViewDeviceList
            // 
            this.dataGridViewDeviceList.RowTemplate.Height = 24;
            // 
            // PanelMain
            // 
            this.PanelMain.Controls.Add(this.buttonConsole);
            this.PanelMain.Controls.SetChildIndex(this.dataGridViewDeviceList, 0);
            this.PanelMain.Controls.SetChildIndex(this.buttonMulticastGroups, 0);
            this.PanelMain.Controls.SetChildIndex(this.buttonConfigure, 0);
            this.PanelMain.Controls.SetChildIndex(this.buttonStatus, 0);
            this.PanelMain.Controls.SetChildIndex(this.buttonConnect, 0);
            this.PanelMain.Controls.SetChildIndex(this.buttonManageDeviceList, 0);
            this.PanelMain.Controls.SetChildIndex(this.buttonConsole, 0);
            // 
            // buttonConsole
            // 
            this.buttonConsole.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonConsole.Location = new System.Drawing.Point(113, 362);
            this.buttonConsole.Name = "buttonConsole";
            this.buttonConsole.Size = new System.Drawing.Size(75, 23);
            this.buttonConsole.TabIndex = 7;
            this.buttonConsole.Text = "Console";
            this.buttonConsole.UseVisualStyleBackColor = true;
            this.buttonConsole.Visible = false;
            this.buttonConsole.Click += new System.EventHandler(this.buttonConsole_Click);
            // 
            // RalriTecManagerDataGridView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "RalriTecManagerDataGridView";
            this.Controls.SetChildIndex(this.PanelMain, 0);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewDeviceList)).EndInit();
            this.PanelMain.ResumeLayout(false);
            this.PanelMain.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
