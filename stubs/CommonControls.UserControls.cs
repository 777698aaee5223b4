// Stand-in for the maker's CommonControls (not the maker's code), part 3 of 5: the user control base, the about
// page, the device grid (a device navigator), the device list manager and the device manager control.
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CommonControls.Forms;
using CommonLibrary.Devices;
using CommonLibrary.Protocol;

namespace CommonControls.UserControls
{
    public interface IUserControlBase
    {
        void Enable();
        void Disable();
    }

    public interface IDeviceUserControl
    {
        ICommunicationsDevice Device { get; set; }
    }

    /// <summary>A control that shows one device manager; the main forms hand theirs to every such control.</summary>
    public interface IDeviceManagerUserControl
    {
        IDeviceManager DeviceManager { get; set; }
    }

    public class UserControlBase : UserControl, IUserControlBase
    {
        private readonly Label labelTitleBar = new Label { Dock = DockStyle.Top, Height = 18, Visible = false, Font = new Font(Control.DefaultFont, FontStyle.Bold) };

        public UserControlBase()
        {
            PanelMain = new Panel { Name = "PanelMain", Dock = DockStyle.Fill };
            Controls.Add(PanelMain);
            Controls.Add(labelTitleBar);
        }

        public Panel PanelMain { get; }

        public string Title
        {
            get { return labelTitleBar.Text; }
            set
            {
                labelTitleBar.Text = value;
                labelTitleBar.Visible = !string.IsNullOrEmpty(value);
            }
        }

        public virtual void Enable() { Enabled = true; }

        public virtual void Disable() { Enabled = false; }

        protected void SetControlEnableState(Control control, bool state) { ControlState.Enable(control, state); }
        protected void SetControlEnableState(ToolStripItem item, bool state) { ControlState.Enable(item, state); }
        protected void SetControlVisibleState(Control control, bool state) { ControlState.Visible(control, state); }

        private Form owner { get { return FindForm(); } }

        protected void ShowErrorDialog(string message)
        {
            using (MessageDialog dialog = new MessageDialog(message, StringResourceManager.Instance.Error, MessageBoxButtons.OK, MessageBoxIcon.Error))
            {
                dialog.ShowDialog(owner);
            }
        }

        protected void ShowNotImplementedDialog()
        {
            using (MessageDialog dialog = new MessageDialog("This function is not available.", Text, MessageBoxButtons.OK, MessageBoxIcon.Information))
            {
                dialog.ShowDialog(owner);
            }
        }

        protected void SetChildFormStartPosition(Form form)
        {
            Form parent = owner;
            form.StartPosition = parent == null ? FormStartPosition.CenterScreen : FormStartPosition.Manual;
            if (parent != null)
            {
                form.Location = new Point(Math.Max(0, parent.Left + (parent.Width - form.Width) / 2), Math.Max(0, parent.Top + (parent.Height - form.Height) / 2));
            }
        }

        protected Form CreateNewChildForm(Type formType)
        {
            Form form = (Form)Activator.CreateInstance(formType);
            SetChildFormStartPosition(form);
            return form;
        }
    }

    public class TextBoxIPv4Address : TextBox
    {
        public string IpAddress
        {
            get { return Text.Trim(); }
            set { Text = value; }
        }
    }

    /// <summary>The name, address and state of one device.</summary>
    public class NetworkDeviceProperties : UserControlBase
    {
        private readonly Label labelProperties = new Label { Dock = DockStyle.Fill };

        public NetworkDeviceProperties()
        {
            PanelMain.Controls.Add(labelProperties);
        }

        private string deviceText = string.Empty;

        /// <summary>Further lines a derived control shows below the device.</summary>
        protected virtual string Details { get { return string.Empty; } }

        public void ShowDevice(ICommunicationsDevice device)
        {
            INetworkDevice networkDevice = device as INetworkDevice;
            deviceText = device == null ? string.Empty : device.DeviceName + Environment.NewLine
                + (networkDevice == null ? string.Empty : networkDevice.RemoteIpAddress + Environment.NewLine + networkDevice.MacAddress + Environment.NewLine)
                + StringResourceManager.Instance.GetConnectionStateString(device.ConnectionState);
            UpdateText();
        }

        protected void UpdateText()
        {
            labelProperties.Text = deviceText + (deviceText.Length > 0 ? Environment.NewLine : string.Empty) + Details;
        }

        public void Clear()
        {
            deviceText = string.Empty;
            UpdateText();
        }
    }

    /// <summary>Shows the program's assembly attributes; its Options button raises ShowDeviceOptions.</summary>
    public class UserControlAbout : UserControlBase
    {
        private readonly Label[] values = new Label[6];

        public event EventHandler ShowDeviceOptions;

        public UserControlAbout()
        {
            PanelTable = new TableLayoutPanel { Name = "PanelTable", ColumnCount = 2, RowCount = 7, Dock = DockStyle.Top };
            string[] names = { "Title", "Version", "Description", "Product", "Copyright", "Company" };
            for (int row = 0; row < names.Length; row++)
            {
                values[row] = new Label { AutoSize = true };
                PanelTable.Controls.Add(new Label { Text = names[row], AutoSize = true }, 0, row);
                PanelTable.Controls.Add(values[row], 1, row);
            }
            Button buttonOptions = new Button { Name = "buttonOptions", Text = StringResourceManager.Instance.Options, AutoSize = true };
            buttonOptions.Click += (sender, e) => ShowDeviceOptions?.Invoke(this, e);
            PanelTable.Controls.Add(buttonOptions, 1, names.Length);
            PanelMain.Controls.Add(PanelTable);
        }

        public TableLayoutPanel PanelTable { get; }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            string[] texts = { GetAssemblyTitleAttribute(), GetAssemblyVersionAttribute(), GetAssemblyDescriptionAttribute(),
                GetAssemblyProductAttribute(), GetAssemblyCopyrightAttribute(), GetAssemblyCompanyAttribute() };
            for (int row = 0; row < texts.Length; row++)
            {
                values[row].Text = texts[row];
            }
        }

        private static T attribute<T>() where T : Attribute
        {
            return (Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).GetCustomAttributes(typeof(T), false).OfType<T>().FirstOrDefault();
        }

        protected virtual string GetAssemblyTitleAttribute() { return attribute<AssemblyTitleAttribute>()?.Title ?? string.Empty; }
        protected virtual string GetAssemblyVersionAttribute() { return (Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).GetName().Version.ToString(); }
        protected virtual string GetAssemblyDescriptionAttribute() { return attribute<AssemblyDescriptionAttribute>()?.Description ?? string.Empty; }
        protected virtual string GetAssemblyProductAttribute() { return attribute<AssemblyProductAttribute>()?.Product ?? string.Empty; }
        protected virtual string GetAssemblyCopyrightAttribute() { return attribute<AssemblyCopyrightAttribute>()?.Copyright ?? string.Empty; }
        protected virtual string GetAssemblyCompanyAttribute() { return attribute<AssemblyCompanyAttribute>()?.Company ?? string.Empty; }
    }
}

namespace CommonControls.UserControls.DeviceNavigators
{
    public interface IDeviceNavigator : IDeviceManagerUserControl
    {
        event EventHandler ShowStatus;
        event EventHandler ShowTools;
        event EventHandler PowerToggle;
        event EventHandler ManageDeviceList;
        event EventHandler ChangeMulticastGroupSubscription;
    }

    /// <summary>The devices of a device manager in a grid, with their buttons and context menus.</summary>
    public class DeviceNavigatorDataGridView : UserControlBase, IDeviceNavigator
    {
        protected DataGridView dataGridViewDeviceList;
        protected Button buttonConnect;
        protected Button buttonStatus;
        protected Button buttonConfigure;
        protected Button buttonMulticastGroups;
        protected Button buttonManageDeviceList;
        private IDeviceManager deviceManager;
        private bool searching;
        private bool refreshing;

        public event EventHandler ShowStatus;
        public event EventHandler ShowTools;
        public event EventHandler PowerToggle;
        public event EventHandler ManageDeviceList;
        public event EventHandler ChangeMulticastGroupSubscription;

        public DeviceNavigatorDataGridView()
        {
            Size = new Size(446, 390);
            dataGridViewDeviceList = new DataGridView
            {
                Name = "dataGridViewDeviceList", Location = new Point(3, 3), Size = new Size(440, 352),
                Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
                AllowUserToAddRows = false, AllowUserToDeleteRows = false, ReadOnly = true, MultiSelect = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect, RowHeadersVisible = false
            };
            buttonConnect = newButton("buttonConnect", "Connect", 0);
            buttonStatus = newButton("buttonStatus", StringResourceManager.Instance.Status, 1);
            buttonConfigure = newButton("buttonConfigure", "Configure", 2);
            buttonMulticastGroups = newButton("buttonMulticastGroups", "Groups", 3);
            buttonManageDeviceList = newButton("buttonManageDeviceList", "Devices...", 4);
            PanelMain.Controls.AddRange(new Control[] { dataGridViewDeviceList, buttonConnect, buttonStatus, buttonConfigure, buttonMulticastGroups, buttonManageDeviceList });

            EventHandlerContextMenuStripOpening = contextMenuStrip_Opening;
            EventHandlerContextMenuStripConnnect = (sender, e) => connectSelectedDevice();
            EventHandlerContextMenuStripConfigure = (sender, e) => configureSelectedDevice();
            dataGridViewDeviceList.DataBindingComplete += (sender, e) => DataBindingComplete(sender, e);
            dataGridViewDeviceList.SelectionChanged += dataGridViewDeviceList_SelectionChanged;
            dataGridViewDeviceList.MouseUp += dataGridViewDeviceList_MouseUp;
            buttonConnect.Click += (sender, e) => toggleConnection();
            buttonStatus.Click += (sender, e) => ShowStatus?.Invoke(this, e);
            buttonConfigure.Click += (sender, e) => configureSelectedDevice();
            buttonMulticastGroups.Click += (sender, e) => OnChangeMulticastGroupSubscription(e);
            buttonManageDeviceList.Click += (sender, e) => ManageDeviceList?.Invoke(this, e);
        }

        private Button newButton(string name, string text, int position)
        {
            return new Button
            {
                Name = name, Text = text, Size = new Size(75, 23), Location = new Point(3 + position * 80, 362),
                Anchor = AnchorStyles.Bottom | AnchorStyles.Left, UseVisualStyleBackColor = true
            };
        }

        protected ContextMenuStrip ContextMenuStripHitTestNone { get; set; }
        protected string[] ContextMenuStripHitTestNoneStrings { get; set; }
        protected string[] ContextMenuStripDeviceStrings { get; set; }
        protected CancelEventHandler EventHandlerContextMenuStripOpening { get; }
        protected EventHandler EventHandlerContextMenuStripConnnect { get; }
        protected EventHandler EventHandlerContextMenuStripConfigure { get; }

        private BindingSource bindingSource { get { return dataGridViewDeviceList.DataSource as BindingSource; } }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IDeviceManager DeviceManager
        {
            get { return deviceManager; }
            set
            {
                if (deviceManager == value)
                {
                    return;
                }
                if (deviceManager != null)
                {
                    deviceManager.DeviceListChanged -= deviceManager_DeviceListChanged;
                    deviceManager.DevicePropertyChanged -= deviceManager_DevicePropertyChanged;
                    deviceManager.SelectedDeviceChanged -= deviceManager_SelectedDeviceChanged;
                    deviceManager.StateChanged -= deviceManager_StateChanged;
                    deviceManager.DiscoveryCompleted -= deviceManager_DiscoveryCompleted;
                }
                deviceManager = value;
                if (deviceManager != null)
                {
                    deviceManager.DeviceListChanged += deviceManager_DeviceListChanged;
                    deviceManager.DevicePropertyChanged += deviceManager_DevicePropertyChanged;
                    deviceManager.SelectedDeviceChanged += deviceManager_SelectedDeviceChanged;
                    deviceManager.StateChanged += deviceManager_StateChanged;
                    buttonConnect.Text = connectText;
                    deviceManager.DiscoveryCompleted += deviceManager_DiscoveryCompleted;
                }
                reloadDevices();
                HandleSelectedDeviceChanged();
            }
        }

        protected virtual void AddDeviceToControl(IDiscoveryResponse discoveryResponse)
        {
        }

        /// <summary>
        /// A device joins the grid (the derived grid keeps the bound rows); a found device that the manager does not
        /// list yet (by address) joins the manager, whose list change brings it into the grid.
        /// </summary>
        protected virtual void AddDeviceToControl(ICommunicationsDevice device)
        {
            INetworkDevice networkDevice = device as INetworkDevice;
            if (deviceManager != null && networkDevice != null && !deviceManager.DeviceList.Contains(device)
                && !deviceManager.DeviceList.OfType<INetworkDevice>().Any(d => d.RemoteIpAddress == networkDevice.RemoteIpAddress))
            {
                deviceManager.AddDevice(device);
                return;
            }
            buttonConnect.Enabled = true;
        }

        /// <summary>Whether the rows no longer match the devices.</summary>
        protected virtual bool CheckForDevicePropertyChange()
        {
            return deviceManager != null && dataGridViewDeviceList.Rows.Count != deviceManager.DeviceCount;
        }

        protected virtual void DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
        }

        protected virtual ContextMenuStrip GetNewDeviceContextMenuStrip()
        {
            return null;
        }

        protected virtual void CreateContextMenuStripHitTestNone()
        {
        }

        protected virtual void OnChangeMulticastGroupSubscription(EventArgs e)
        {
            ChangeMulticastGroupSubscription?.Invoke(this, e);
        }

        protected virtual void HandleSelectedDeviceChanged()
        {
            int index = deviceManager == null ? -1 : deviceManager.SelectedDeviceIndex;
            if (index >= 0 && index < dataGridViewDeviceList.Rows.Count && !dataGridViewDeviceList.Rows[index].Selected)
            {
                dataGridViewDeviceList.ClearSelection();
                dataGridViewDeviceList.Rows[index].Selected = true;
            }
            bool selected = deviceManager != null && deviceManager.SelectedDevice != null;
            buttonStatus.Enabled = selected;
            buttonConfigure.Enabled = selected;
            buttonMulticastGroups.Enabled = selected;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            CreateContextMenuStripHitTestNone();
            ToolStripItem refresh = ContextMenuStripHitTestNone?.Items["toolStripMenuItemRefresh"];
            if (refresh != null)
            {
                refresh.Click += (sender, args) => searchForDevices();
            }
        }

        /// <summary>The refresh item of the empty-area menu searches for devices; each one found joins the grid.</summary>
        private void searchForDevices()
        {
            if (deviceManager != null && !searching)
            {
                searching = true;
                deviceManager.StartDiscovery();
            }
        }

        /// <summary>A disposed grid no longer follows its manager (which outlives the window).</summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                DeviceManager = null;
            }
            base.Dispose(disposing);
        }

        private void deviceManager_DiscoveryCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (!searching)
            {
                return;
            }
            searching = false;
            if (e.Error == null && !e.Cancelled)
            {
                foreach (IDiscoveryResponse response in deviceManager.DiscoveryResponseList.ToList())
                {
                    AddDeviceToControl(response);
                }
            }
        }

        /// <summary>
        /// Lists the manager's devices. Mono maps the bound columns to properties when the grid binds, from the first
        /// item's type (from the list's item type while the list is empty, whose inherited properties it misses), so
        /// the grid binds again once the devices are in.
        /// </summary>
        private void reloadDevices()
        {
            BindingSource source = bindingSource;
            refreshing = true;
            try
            {
                if (source != null)
                {
                    source.Clear();
                }
                if (deviceManager == null)
                {
                    return;
                }
                foreach (ICommunicationsDevice device in deviceManager.DeviceList)
                {
                    AddDeviceToControl(device);
                }
                if (source != null)
                {
                    dataGridViewDeviceList.DataSource = null;
                    dataGridViewDeviceList.DataSource = source;
                }
            }
            finally
            {
                refreshing = false;
            }
            refreshRows();
        }

        /// <summary>
        /// Shows the devices' values again. Rebuilt rows lose the selection (Mono selects the first): the manager's
        /// selected device is selected again, or, while it has none, the grid's selected row becomes it.
        /// </summary>
        private void refreshRows()
        {
            BindingSource source = bindingSource;
            refreshing = true;
            try
            {
                if (source != null)
                {
                    source.ResetBindings(false);
                }
            }
            finally
            {
                refreshing = false;
            }
            if (deviceManager != null && deviceManager.SelectedDeviceIndex >= 0)
            {
                HandleSelectedDeviceChanged();
            }
            else
            {
                dataGridViewDeviceList_SelectionChanged(dataGridViewDeviceList, EventArgs.Empty);
            }
            DataBindingComplete(dataGridViewDeviceList, new DataGridViewBindingCompleteEventArgs(ListChangedType.Reset));
        }

        private void deviceManager_DeviceListChanged(object sender, EventArgs e)
        {
            reloadDevices();
        }

        private void deviceManager_DevicePropertyChanged(object sender, EventArgs e)
        {
            if (CheckForDevicePropertyChange())
            {
                refreshRows();
            }
        }

        private void deviceManager_SelectedDeviceChanged(object sender, EventArgs e)
        {
            HandleSelectedDeviceChanged();
        }

        /// <summary>What the Connect button does now: connect, or disconnect while the manager is connected.</summary>
        private string connectText { get { return deviceManager != null && deviceManager.Connected ? "Disconnect" : "Connect"; } }

        private void deviceManager_StateChanged(object sender, EventArgs e)
        {
            ControlState.Text(buttonConnect, connectText);
            deviceManager_DevicePropertyChanged(sender, e);
        }

        private void dataGridViewDeviceList_SelectionChanged(object sender, EventArgs e)
        {
            if (!refreshing && deviceManager != null && dataGridViewDeviceList.SelectedRows.Count > 0)
            {
                deviceManager.SelectedDeviceIndex = dataGridViewDeviceList.SelectedRows[0].Index;
            }
        }

        private void dataGridViewDeviceList_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right)
            {
                return;
            }
            DataGridView.HitTestInfo hit = dataGridViewDeviceList.HitTest(e.X, e.Y);
            ContextMenuStrip menu = ContextMenuStripHitTestNone;
            if (hit.RowIndex >= 0)
            {
                dataGridViewDeviceList.Rows[hit.RowIndex].Selected = true;
                menu = GetNewDeviceContextMenuStrip();
            }
            menu?.Show(dataGridViewDeviceList, e.Location);
        }

        private void contextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            ContextMenuStrip menu = (ContextMenuStrip)sender;
            bool selected = deviceManager != null && deviceManager.SelectedDevice != null;
            foreach (ToolStripItem item in menu.Items)
            {
                item.Enabled = menu == ContextMenuStripHitTestNone || selected;
            }
        }

        private void toggleConnection()
        {
            if (deviceManager == null)
            {
                return;
            }
            if (deviceManager.Connected)
            {
                deviceManager.Close();
            }
            else
            {
                deviceManager.Connect();
            }
        }

        private void connectSelectedDevice()
        {
            ICommunicationsDevice device = deviceManager?.SelectedDevice;
            if (device == null)
            {
                return;
            }
            if (device.ConnectionState == ConnectionStateType.Disconnected)
            {
                device.Connect();
            }
            else
            {
                device.Disconnect();
            }
        }

        /// <summary>Opens the selected device's web configuration page.</summary>
        private void configureSelectedDevice()
        {
            INetworkDevice device = deviceManager?.SelectedDevice as INetworkDevice;
            if (device == null || !device.IsConfigurable)
            {
                return;
            }
            try
            {
                Process.Start("http://" + device.RemoteIpAddress + ":" + device.WebPagePort + "/");
            }
            catch (Exception exception)
            {
                ShowErrorDialog(exception.Message);
            }
        }
    }
}

namespace CommonControls.UserControls.DeviceManagers
{
    /// <summary>Shows the state of a device manager and its selected device.</summary>
    public class DeviceManagerUserControl : UserControlBase, IDeviceManagerUserControl
    {
        private readonly Label labelState = new Label { Name = "labelState", Dock = DockStyle.Fill };
        private IDeviceManager deviceManager;

        public DeviceManagerUserControl()
        {
            PanelMain.Controls.Add(labelState);
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IDeviceManager DeviceManager
        {
            get { return deviceManager; }
            set
            {
                if (deviceManager != null)
                {
                    deviceManager.StateChanged -= deviceManager_Changed;
                    deviceManager.SelectedDeviceChanged -= deviceManager_Changed;
                    deviceManager.DevicePropertyChanged -= deviceManager_Changed;
                }
                deviceManager = value;
                if (deviceManager != null)
                {
                    deviceManager.StateChanged += deviceManager_Changed;
                    deviceManager.SelectedDeviceChanged += deviceManager_Changed;
                    deviceManager.DevicePropertyChanged += deviceManager_Changed;
                }
                HandleStateChanged();
            }
        }

        /// <summary>Shows the selected device, its connection state and the manager's state.</summary>
        protected virtual void HandleStateChanged()
        {
            ICommunicationsDevice device = deviceManager?.SelectedDevice;
            string text = deviceManager == null ? string.Empty : deviceManager.State.ToString();
            if (device != null)
            {
                text = device + " - " + StringResourceManager.Instance.GetConnectionStateString(device.ConnectionState) + " (" + text + ")";
            }
            ControlState.Text(labelState, text);
        }

        private void deviceManager_Changed(object sender, EventArgs e)
        {
            HandleStateChanged();
        }
    }

    /// <summary>The saved device list beside the devices discovery found; adds, removes and discovers devices.</summary>
    public class DeviceListManagerUserControl : UserControlBase, IDeviceManagerUserControl
    {
        protected ListBox listBoxDiscoveryResponses;
        protected ListBox listBoxDeviceList;
        protected NetworkDeviceProperties networkDevicePropertiesDiscoveryResponse;
        protected NetworkDeviceProperties networkDevicePropertiesDeviceList;
        private IDeviceManager deviceManager;
        private bool loading;

        public DeviceListManagerUserControl()
        {
            Size = new Size(683, 260);
            listBoxDiscoveryResponses = new ListBox { Name = "listBoxDiscoveryResponses", Location = new Point(158, 24), Size = new Size(180, 199) };
            listBoxDeviceList = new ListBox { Name = "listBoxDeviceList", Location = new Point(352, 24), Size = new Size(180, 199) };
            networkDevicePropertiesDiscoveryResponse = new NetworkDeviceProperties { Name = "networkDevicePropertiesDiscoveryResponse", Location = new Point(8, 24), Size = new Size(146, 199) };
            networkDevicePropertiesDeviceList = new NetworkDeviceProperties { Name = "networkDevicePropertiesDeviceList", Location = new Point(536, 22), Size = new Size(146, 199) };
            Button buttonSearch = newButton("buttonSearch", "Search", new Point(158, 228), (sender, e) => StartDiscovery());
            Button buttonAdd = newButton("buttonAdd", "Add >>", new Point(248, 228), (sender, e) => addSelectedResponse());
            Button buttonAddNew = newButton("buttonAddNew", "Add New...", new Point(352, 228), (sender, e) => AddNewDevice());
            Button buttonRemove = newButton("buttonRemove", "Remove", new Point(442, 228), (sender, e) => removeSelectedDevice());
            Button buttonOk = newButton("buttonOk", StringResourceManager.Instance.OK, new Point(536, 228), (sender, e) => close(DialogResult.OK));
            PanelMain.Controls.AddRange(new Control[] { listBoxDiscoveryResponses, listBoxDeviceList, networkDevicePropertiesDiscoveryResponse,
                networkDevicePropertiesDeviceList, buttonSearch, buttonAdd, buttonAddNew, buttonRemove, buttonOk,
                new Label { Text = "Discovered", Location = new Point(158, 6), AutoSize = true },
                new Label { Text = StringResourceManager.Instance.Devices, Location = new Point(352, 6), AutoSize = true } });
            listBoxDeviceList.SelectedIndexChanged += listBoxDeviceList_SelectedIndexChanged;
        }

        private static Button newButton(string name, string text, Point location, EventHandler click)
        {
            Button button = new Button { Name = name, Text = text, Location = location, Size = new Size(85, 23) };
            button.Click += click;
            return button;
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IDeviceManager DeviceManager
        {
            get { return deviceManager; }
            set
            {
                if (deviceManager == value)
                {
                    return;
                }
                if (deviceManager != null)
                {
                    deviceManager.DeviceListChanged -= deviceManager_DeviceListChanged;
                    deviceManager.SelectedDeviceChanged -= deviceManager_SelectedDeviceChanged;
                    deviceManager.DiscoveryCompleted -= deviceManager_DiscoveryCompleted;
                }
                deviceManager = value;
                if (deviceManager != null)
                {
                    deviceManager.DeviceListChanged += deviceManager_DeviceListChanged;
                    deviceManager.SelectedDeviceChanged += deviceManager_SelectedDeviceChanged;
                    deviceManager.DiscoveryCompleted += deviceManager_DiscoveryCompleted;
                }
            }
        }

        /// <summary>Whether devices were added or removed since the list was loaded or saved.</summary>
        public bool DeviceListModified { get; protected set; }

        public void LoadDeviceList()
        {
            loading = true;
            try
            {
                deviceManager?.LoadDeviceList();
            }
            finally
            {
                loading = false;
            }
            HandleDeviceListChanged();
            DeviceListModified = false;
        }

        public void SaveDeviceList()
        {
            deviceManager?.SaveDeviceList();
            DeviceListModified = false;
        }

        public virtual void StartDiscovery()
        {
            listBoxDiscoveryResponses.Items.Clear();
            deviceManager?.StartDiscovery();
        }

        protected virtual void HandleSelectedDeviceChanged()
        {
            int index = deviceManager == null ? -1 : deviceManager.SelectedDeviceIndex;
            if (index < listBoxDeviceList.Items.Count && listBoxDeviceList.SelectedIndex != index)
            {
                listBoxDeviceList.SelectedIndex = index;
            }
            networkDevicePropertiesDeviceList.ShowDevice(deviceManager?.SelectedDevice);
        }

        protected virtual void AddDeviceToControl(IDiscoveryResponse discoveryResponse)
        {
            listBoxDiscoveryResponses.Items.Add(discoveryResponse.ToString());
        }

        /// <summary>Lists the device a discovery response describes.</summary>
        protected virtual void AddDeviceToControl(ICommunicationsDevice device)
        {
            listBoxDiscoveryResponses.Items.Add(device.ToString());
        }

        protected virtual void AddNewDevice()
        {
        }

        protected virtual void AddDiscoveredDevice()
        {
        }

        protected virtual void HandleDeviceListChanged()
        {
            listBoxDeviceList.Items.Clear();
            if (deviceManager != null)
            {
                foreach (ICommunicationsDevice device in deviceManager.DeviceList)
                {
                    listBoxDeviceList.Items.Add(device.ToString());
                }
            }
            HandleSelectedDeviceChanged();
        }

        private void addSelectedResponse()
        {
            if (deviceManager != null && listBoxDiscoveryResponses.SelectedIndex >= 0)
            {
                AddDiscoveredDevice();
            }
        }

        private void removeSelectedDevice()
        {
            ICommunicationsDevice device = deviceManager?.SelectedDevice;
            if (device != null)
            {
                deviceManager.RemoveDevice(device);
            }
        }

        private void close(DialogResult result)
        {
            Form form = FindForm();
            if (form != null)
            {
                form.DialogResult = result;
            }
        }

        private void deviceManager_DeviceListChanged(object sender, EventArgs e)
        {
            if (loading)
            {
                return;
            }
            DeviceListModified = true;
            HandleDeviceListChanged();
        }

        private void deviceManager_SelectedDeviceChanged(object sender, EventArgs e)
        {
            HandleSelectedDeviceChanged();
        }

        private void deviceManager_DiscoveryCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            listBoxDiscoveryResponses.Items.Clear();
            foreach (IDiscoveryResponse response in deviceManager.DiscoveryResponseList)
            {
                AddDeviceToControl(response);
            }
        }

        private void listBoxDeviceList_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (deviceManager != null && listBoxDeviceList.SelectedIndex >= 0)
            {
                deviceManager.SelectedDeviceIndex = listBoxDeviceList.SelectedIndex;
            }
        }
    }
}
