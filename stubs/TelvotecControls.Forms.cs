// Stand-in for the maker's TelvotecControls (not the maker's code), part 1 of 2: its settings, the main form base
// that joins a device manager, its navigators and its main menu to the form's commands, and the device dialogs.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AudioStreamerLibrary.AudioIo;
using AudioStreamerLibrary.Devices;
using CommonControls;
using CommonControls.Forms;
using CommonControls.MenuStrips;
using CommonControls.UserControls;
using CommonControls.UserControls.DeviceNavigators;
using CommonLibrary.Automation;
using CommonLibrary.Devices;
using CommonLibrary.Utilities;
using TelvotecControls.UserControls;
using TelvotecLibrary.Devices;

namespace TelvotecControls.Properties
{
    public sealed class Settings : CommonLibrary.StandInSettings
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        [UserScopedSetting, DefaultSettingValue("True")]
        public bool SettingUpgrade { get { return (bool)this["SettingUpgrade"]; } set { this["SettingUpgrade"] = value; } }

        [UserScopedSetting, DefaultSettingValue("True")]
        public bool SettingConnectOnStartup { get { return (bool)this["SettingConnectOnStartup"]; } set { this["SettingConnectOnStartup"] = value; } }

        [UserScopedSetting, DefaultSettingValue("True")]
        public bool SettingShowDebugTabWarning { get { return (bool)this["SettingShowDebugTabWarning"]; } set { this["SettingShowDebugTabWarning"] = value; } }

        [UserScopedSetting, DefaultSettingValue("0, 0")]
        public Point SettingToolsDialogLocation { get { return (Point)this["SettingToolsDialogLocation"]; } set { this["SettingToolsDialogLocation"] = value; } }

        [UserScopedSetting, DefaultSettingValue("0, 0")]
        public Size SettingToolsDialogSize { get { return (Size)this["SettingToolsDialogSize"]; } set { this["SettingToolsDialogSize"] = value; } }

        [UserScopedSetting, DefaultSettingValue("0")]
        public int SettingTerminateAudioStreamTimeout { get { return (int)this["SettingTerminateAudioStreamTimeout"]; } set { this["SettingTerminateAudioStreamTimeout"] = value; } }

        [UserScopedSetting, DefaultSettingValue("3")]
        public int SettingMapNumberOfCircles { get { return (int)this["SettingMapNumberOfCircles"]; } set { this["SettingMapNumberOfCircles"] = value; } }

        [UserScopedSetting, DefaultSettingValue("100")]
        public int SettingMapZoom { get { return (int)this["SettingMapZoom"]; } set { this["SettingMapZoom"] = value; } }
    }
}

namespace TelvotecControls.Dialogs
{
    internal static class DialogsNamespace { }
}

namespace TelvotecControls.Dialogs.Files
{
    internal static class FilesNamespace { }
}

namespace TelvotecControls.Forms
{
    public interface ITelvotecDeviceDialogTools
    {
        ITelvotecBase Telvotec { get; set; }
        IAudioStreamerDevice AudioStreamer { get; set; }
        string SelectedAudioFile { get; set; }
        bool IsDisposed { get; }
        Form Owner { get; set; }
        bool Visible { get; set; }
        event EventHandler AudioFileListChanged;
        event EventHandler SelectedAudioFileChanged;
        event EventHandler PlayAudio;
        event FormClosedEventHandler FormClosed;
        void LoadAudioFileList();
        void LoadAudioPresetList();
        void Show();
        void BringToFront();
    }

    /// <summary>
    /// The main form of a device manager. It joins the manager's events, its device navigators and its main menu to
    /// the form's commands, offers them on keys (F1 About, Ctrl+O Options, Ctrl+T Tools, Ctrl+M Manage device list,
    /// Ctrl+U Automation, Ctrl+P Power, Ctrl+I Status) and shows "Switch Mode" while SwitchModeVisible is set.
    /// </summary>
    public class TelvotecDeviceFormMain : FormBase
    {
        private readonly ToolStripStatusLabel toolStripStatusLabelSpring;
        private readonly ToolStripButton toolStripButtonSwitchMode;
        private IDeviceManager deviceManager;
        private IDeviceMenuStripMain mainMenu;
        private ITelvotecDeviceDialogTools toolsDialog;
        private RoutingSchemeType routingScheme = RoutingSchemeType.None;

        public TelvotecDeviceFormMain()
        {
            StatusStripFormMain = new StatusStrip { Name = "StatusStripFormMain" };
            ToolStripStatusLabelStatus = new ToolStripStatusLabel { Name = "ToolStripStatusLabelStatus" };
            ToolStripProgressBarFormMain = new ToolStripProgressBar { Name = "ToolStripProgressBarFormMain", Visible = false, Style = ProgressBarStyle.Marquee };
            ToolStripStatusLabelDeviceName = new ToolStripStatusLabel { Name = "ToolStripStatusLabelDeviceName" };
            toolStripStatusLabelSpring = new ToolStripStatusLabel { Name = "toolStripStatusLabelSpring", Spring = true, TextAlign = ContentAlignment.MiddleRight };
            toolStripButtonSwitchMode = new ToolStripButton("Switch Mode") { Name = "toolStripButtonSwitchMode", Visible = false };
            toolStripButtonSwitchMode.Click += (sender, e) => switchMode();
            StatusStripFormMain.Items.AddRange(new ToolStripItem[] { ToolStripStatusLabelStatus, ToolStripProgressBarFormMain, ToolStripStatusLabelDeviceName, toolStripStatusLabelSpring, toolStripButtonSwitchMode });
            Controls.Add(StatusStripFormMain);
            KeyPreview = true;
            EventHandlerAudioFileListChanged = (sender, e) => AudioStreamerLibrary.DataManager.Instance.Save();
            EventHandlerSelectedAudioFileChanged = (sender, e) => SpringLabelText = ToolsDialog == null ? string.Empty : Path.GetFileName(ToolsDialog.SelectedAudioFile ?? string.Empty);
        }

        protected StatusStrip StatusStripFormMain { get; }
        protected ToolStripStatusLabel ToolStripStatusLabelStatus { get; }
        protected ToolStripStatusLabel ToolStripStatusLabelDeviceName { get; }
        protected ToolStripProgressBar ToolStripProgressBarFormMain { get; }
        protected EventHandler EventHandlerAudioFileListChanged { get; }
        protected EventHandler EventHandlerSelectedAudioFileChanged { get; }
        protected List<Form> DeviceCommunicationTimeoutDialogList { get; } = new List<Form>();
        protected object PowerLock { get; } = new object();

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
                    UnsubscribeDeviceManagerEvents(deviceManager);
                }
                deviceManager = value;
                if (deviceManager != null)
                {
                    SubscribeDeviceManagerEvents(deviceManager);
                }
                HandleDeviceManagerChanged();
                deviceManager_SelectedDeviceChanged(this, EventArgs.Empty);
            }
        }

        public DeviceManagerStateType DeviceManagerState { get { return deviceManager == null ? DeviceManagerStateType.Closed : deviceManager.State; } }
        public ICommunicationsDevice SelectedDevice { get { return deviceManager?.SelectedDevice; } }
        public ITelvotecBase SelectedTelvotec { get { return SelectedDevice as ITelvotecBase; } }
        public ITelvotecDevice SelectedTelvotecDevice { get { return SelectedDevice as ITelvotecDevice; } }

        public IAudioStreamerDevice SelectedTelvotecAudioStreamer
        {
            get { return SelectedTelvotecDevice != null && SelectedTelvotecDevice.HasAudioStreamer ? SelectedTelvotecDevice.AudioStreamer : null; }
        }

        public IAudioStreamerDevice SelectedAudioStreamer { get { return SelectedTelvotecAudioStreamer; } }

        public string SelectedDeviceName
        {
            get { return ToolStripStatusLabelDeviceName.Text; }
            set { SetControlText(ToolStripStatusLabelDeviceName, value); }
        }

        public string SpringLabelText
        {
            get { return toolStripStatusLabelSpring.Text; }
            set { SetControlText(toolStripStatusLabelSpring, value); }
        }

        public RoutingSchemeType RoutingScheme
        {
            get { return routingScheme; }
            set
            {
                if (routingScheme != value)
                {
                    routingScheme = value;
                    HandleRoutingSchemeChanged();
                }
            }
        }

        public IRoutingSchemeManager RoutingSchemeManager { get { return deviceManager as IRoutingSchemeManager; } }
        public MulticastAudioStreamDevice Multicaster { get { return RoutingSchemeManager?.Multicaster as MulticastAudioStreamDevice; } }
        public AudioStreamerControls.ApplicationDataManager AppDataManager { get { return AudioStreamerControls.ApplicationDataManager.Instance; } }
        public IDeviceEventLogger DeviceEventLogger { get; set; }
        public IInputEventManager InputEventManager { get; set; }
        public bool SwitchMode { get; set; }
        public bool Maximized { get; set; }

        public bool SwitchModeVisible
        {
            get { return toolStripButtonSwitchMode.Visible; }
            set { toolStripButtonSwitchMode.Visible = value; }
        }

        public ITelvotecDeviceDialogTools ToolsDialog
        {
            get { return toolsDialog; }
            set
            {
                if (toolsDialog != null)
                {
                    toolsDialog.PlayAudio -= HandlePlayAudio;
                }
                toolsDialog = value;
                if (toolsDialog != null)
                {
                    toolsDialog.PlayAudio += HandlePlayAudio;
                }
            }
        }

        public TelvotecDeviceDialog StatusDialog { get; set; }
        public Form TelvotecDeviceListManagerDialog { get; set; }

        public void UpdateCoordinates(PointF coordinates)
        {
            SpringLabelText = string.Format("Pan {0:0.0}° Tilt {1:0.0}°", coordinates.X, coordinates.Y);
        }

        /// <summary>
        /// True (and, when asked, says so) when the manager's connection state forbids the operation. An operation that
        /// needs the manager disconnected asks whether to disconnect now; Yes disconnects and lets it go on.
        /// </summary>
        protected bool GetDeviceManagerConnectedStatus(bool connectedRequired, string operation, bool showWarning)
        {
            bool connected = deviceManager != null && deviceManager.Connected;
            if (connected == connectedRequired)
            {
                return false;
            }
            if (showWarning && connected)
            {
                if (ShowMessageDialog("Please disconnect before you " + operation + ". Disconnect now?", StringResourceManager.Instance.Warning,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    return true;
                }
                deviceManager.Close();
                return false;
            }
            if (showWarning)
            {
                ShowErrorDialog("Please connect before you " + operation + ".");
            }
            return true;
        }

        #region Overridable commands and handlers

        protected virtual void UpgradeSettings()
        {
            CommonControls.Properties.Settings.Default.Upgrade();
            CommonControls.Properties.Settings.Default.Save();
            Properties.Settings.Default.Upgrade();
            Properties.Settings.Default.Save();
        }

        protected override void LoadSettings()
        {
            deviceManager?.LoadOptionSettings();
        }

        /// <summary>Keeps the window's position, size and maximized state.</summary>
        protected override void SaveSettings()
        {
            Rectangle bounds = WindowState == FormWindowState.Normal ? Bounds : RestoreBounds;
            CommonControls.Properties.Settings.Default.SettingFormMainMaximized = WindowState == FormWindowState.Maximized;
            CommonControls.Properties.Settings.Default.SettingFormMainPosition = bounds.Location;
            CommonControls.Properties.Settings.Default.SettingFormMainSize = bounds.Size;
            CommonControls.Properties.Settings.Default.Save();
        }

        protected virtual void LoadDeviceManager()
        {
        }

        protected virtual void SaveDeviceManager()
        {
        }

        /// <summary>Hands the device manager to every control of the form that shows one.</summary>
        protected virtual void HandleDeviceManagerChanged()
        {
            foreach (IDeviceManagerUserControl control in controlsOf<IDeviceManagerUserControl>(this))
            {
                control.DeviceManager = deviceManager;
            }
            if (mainMenu != null)
            {
                mainMenu.DeviceManager = deviceManager;
            }
        }

        protected virtual void HandleDeviceManagerStateChanged()
        {
            SetControlText(ToolStripStatusLabelStatus, DeviceManagerState.ToString().Replace('_', ' '));
        }

        protected virtual void HandleSelectedDeviceChanged()
        {
            SelectedDeviceName = SelectedDevice == null ? string.Empty : SelectedDevice.ToString();
        }

        protected virtual void HandleSelectedDevicePropertyChanged(PropertyChangedEventArgs e)
        {
            ICommunicationsDevice device = SelectedDevice;
            SetControlText(ToolStripStatusLabelStatus, device == null ? string.Empty : StringResourceManager.Instance.GetConnectionStateString(device.ConnectionState));
        }

        protected virtual void HandleRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            SetControlVisibleState(ToolStripProgressBarFormMain, false);
        }

        protected virtual void HandleRoutingSchemeChanged()
        {
            if (routingScheme == RoutingSchemeType.Multicast)
            {
                RoutingSchemeManager?.UpdateMulticastList();
            }
        }

        protected virtual void HandleMulticasterPropertyChanged(string propertyName)
        {
            if (propertyName == "MulticastSocketList" && routingScheme == RoutingSchemeType.Multicast)
            {
                RoutingSchemeManager?.UpdateMulticastList();
            }
        }

        protected virtual void HandleChangeMulticastGroupSubscription()
        {
        }

        /// <summary>Shows a dialog for a device that does not answer (while communication errors are shown).</summary>
        protected virtual void HandleDeviceCommunicationTimeout(object sender, DeviceCommunicationTimeoutEventArgs e)
        {
            if (!CommonControls.Properties.Settings.Default.SettingShowDeviceCommunicationErrors || !(sender is ICommunicationsDevice))
            {
                return;
            }
            NetworkDeviceDialogCommunicationTimeout dialog = new NetworkDeviceDialogCommunicationTimeout((ICommunicationsDevice)sender, e);
            DeviceCommunicationTimeoutDialogList.Add(dialog);
            dialog.FormClosed += (s, args) => DeviceCommunicationTimeoutDialogList.Remove(dialog);
            SetChildFormStartPosition(dialog);
            dialog.Show();
        }

        protected virtual void HandleDevicePowerToggle(ICommunicationsDevice device, bool suppressWarnings = false)
        {
            ITelvotecDevice telvotecDevice = device as ITelvotecDevice;
            if (telvotecDevice != null && !telvotecDevice.NotConnected && telvotecDevice.HasPowerControl)
            {
                telvotecDevice.PowerState = !telvotecDevice.PowerState;
            }
        }

        protected virtual void HandlePlayAudio(object sender, EventArgs e)
        {
        }

        protected virtual void HandleDeviceManagerAutomationEventsChanged(object sender, EventArgs e)
        {
        }

        protected virtual void HandleDeviceManagerAutomationExecuted(object sender, AutomationEventArgs e)
        {
        }

        protected virtual void HandleDeviceManagerAutomationEventActiveStateChanged(object sender, EventArgs e)
        {
        }

        protected virtual void HandleKeyUp(KeyEventArgs e)
        {
        }

        protected virtual void ShowAboutBox()
        {
            ShowMessageDialog(Application.ProductName + " " + Application.ProductVersion, StringResourceManager.Instance.About, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        protected virtual void ShowOptionsAndSettingsDialog()
        {
            ShowNotImplementedDialog();
        }

        protected void ShowOptionsAndSettingsDialog(Form dialog, bool modal)
        {
            SetChildFormStartPosition(dialog);
            if (modal)
            {
                dialog.ShowDialog(Visible ? this : null);
            }
            else
            {
                dialog.Show();
            }
        }

        protected virtual void ShowToolsDialog()
        {
            ShowNotImplementedDialog();
        }

        protected virtual void ShowAutomationDialog()
        {
            ShowNotImplementedDialog();
        }

        protected virtual void ShowManageDeviceListDialog()
        {
            ShowNotImplementedDialog();
        }

        protected void ShowStatusDialog()
        {
            if (StatusDialog == null || StatusDialog.IsDisposed)
            {
                StatusDialog = new TelvotecDeviceDialogStatus { Telvotec = SelectedTelvotec };
                SetChildFormStartPosition(StatusDialog);
                StatusDialog.Show();
            }
            else
            {
                StatusDialog.BringToFront();
            }
        }

        protected override bool ShowCancelClosingDialog()
        {
            return !SwitchMode && base.ShowCancelClosingDialog();
        }

        #endregion

        #region Joining the device manager, navigators and menu

        protected virtual void SubscribeDeviceManagerEvents(IDeviceManager value)
        {
            value.SelectedDeviceChanged += deviceManager_SelectedDeviceChanged;
            value.DevicePropertyChanged += deviceManager_DevicePropertyChanged;
            value.StateChanged += deviceManager_StateChanged;
            value.DeviceCommunicationTimeout += deviceManager_DeviceCommunicationTimeout;
            value.DiscoveryCompleted += deviceManager_DiscoveryCompleted;
            if (value.AutomationManager != null)
            {
                value.AutomationManager.EventsChanged += automationManager_EventsChanged;
                value.AutomationManager.EventActiveStateChanged += automationManager_EventActiveStateChanged;
                value.AutomationManager.AutomationExecuted += automationManager_AutomationExecuted;
            }
            if (value is IRoutingSchemeManager)
            {
                ((IRoutingSchemeManager)value).Multicaster.PropertyChanged += multicaster_PropertyChanged;
            }
        }

        protected virtual void UnsubscribeDeviceManagerEvents(IDeviceManager value)
        {
            value.SelectedDeviceChanged -= deviceManager_SelectedDeviceChanged;
            value.DevicePropertyChanged -= deviceManager_DevicePropertyChanged;
            value.StateChanged -= deviceManager_StateChanged;
            value.DeviceCommunicationTimeout -= deviceManager_DeviceCommunicationTimeout;
            value.DiscoveryCompleted -= deviceManager_DiscoveryCompleted;
            if (value.AutomationManager != null)
            {
                value.AutomationManager.EventsChanged -= automationManager_EventsChanged;
                value.AutomationManager.EventActiveStateChanged -= automationManager_EventActiveStateChanged;
                value.AutomationManager.AutomationExecuted -= automationManager_AutomationExecuted;
            }
            if (value is IRoutingSchemeManager)
            {
                ((IRoutingSchemeManager)value).Multicaster.PropertyChanged -= multicaster_PropertyChanged;
            }
        }

        protected virtual void SubscribeDeviceNavigatorEvents(IDeviceNavigator value)
        {
            value.ShowStatus += navigator_ShowStatus;
            value.ShowTools += navigator_ShowTools;
            value.PowerToggle += navigator_PowerToggle;
            value.ManageDeviceList += navigator_ManageDeviceList;
            value.ChangeMulticastGroupSubscription += navigator_ChangeMulticastGroupSubscription;
        }

        protected virtual void UnsubscribeDeviceNavigatorEvents(IDeviceNavigator value)
        {
            value.ShowStatus -= navigator_ShowStatus;
            value.ShowTools -= navigator_ShowTools;
            value.PowerToggle -= navigator_PowerToggle;
            value.ManageDeviceList -= navigator_ManageDeviceList;
            value.ChangeMulticastGroupSubscription -= navigator_ChangeMulticastGroupSubscription;
        }

        private static IEnumerable<T> controlsOf<T>(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                if (child is T)
                {
                    yield return (T)(object)child;
                }
                foreach (T grandChild in controlsOf<T>(child))
                {
                    yield return grandChild;
                }
            }
        }

        private void onUiThread(Action action)
        {
            if (IsDisposed)
            {
                return;
            }
            if (IsHandleCreated && InvokeRequired)
            {
                BeginInvoke(action);
            }
            else
            {
                action();
            }
        }

        private void switchMode()
        {
            SwitchMode = true;
            Close();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (Properties.Settings.Default.SettingUpgrade)
            {
                UpgradeSettings();
                Properties.Settings.Default.SettingUpgrade = false;
                Properties.Settings.Default.Save();
                // The manager was loaded before the upgrade: it takes the lists the upgrade carried over.
                deviceManager?.LoadDeviceList();
                RoutingSchemeManager?.LoadMulticastList();
            }
            LoadDeviceManager();
            LoadSettings();
            foreach (IDeviceNavigator navigator in controlsOf<IDeviceNavigator>(this))
            {
                SubscribeDeviceNavigatorEvents(navigator);
            }
            mainMenu = MainMenuStrip as IDeviceMenuStripMain;
            if (mainMenu != null)
            {
                mainMenu.DeviceManager = deviceManager;
                mainMenu.ToolStripItemModeClick += (sender, args) => switchMode();
                mainMenu.ToolStripItemAboutClick += (sender, args) => ShowAboutBox();
                mainMenu.ToolStripItemOptionsAndSettingsClick += (sender, args) => ShowOptionsAndSettingsDialog();
                mainMenu.ToolStripItemToolsClick += (sender, args) => ShowToolsDialog();
                mainMenu.ToolStripItemManageDeviceListClick += (sender, args) => ShowManageDeviceListDialog();
                mainMenu.ToolStripItemAutomationClick += (sender, args) => ShowAutomationDialog();
                mainMenu.ToolStripItemPowerClick += (sender, args) => HandleDevicePowerToggle(SelectedDevice);
                mainMenu.ToolStripItemStatusClick += (sender, args) => ShowStatusDialog();
                mainMenu.ToolStripItemExitClick += (sender, args) => Close();
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            if (!e.Cancel)
            {
                SaveSettings();
            }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            SaveDeviceManager();
            foreach (IDeviceNavigator navigator in controlsOf<IDeviceNavigator>(this))
            {
                UnsubscribeDeviceNavigatorEvents(navigator);
            }
            if (deviceManager != null)
            {
                UnsubscribeDeviceManagerEvents(deviceManager);
            }
            foreach (Form dialog in DeviceCommunicationTimeoutDialogList.ToList())
            {
                dialog.Close();
            }
            if (StatusDialog != null && !StatusDialog.IsDisposed)
            {
                StatusDialog.Close();
            }
            if (toolsDialog != null && !toolsDialog.IsDisposed)
            {
                ((Form)toolsDialog).Close();
            }
            base.OnFormClosed(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            switch (e.KeyData)
            {
                case Keys.F1: ShowAboutBox(); break;
                case Keys.Control | Keys.O: ShowOptionsAndSettingsDialog(); break;
                case Keys.Control | Keys.T: ShowToolsDialog(); break;
                case Keys.Control | Keys.M: ShowManageDeviceListDialog(); break;
                case Keys.Control | Keys.U: ShowAutomationDialog(); break;
                case Keys.Control | Keys.P: HandleDevicePowerToggle(SelectedDevice); break;
                case Keys.Control | Keys.I: ShowStatusDialog(); break;
                default: return;
            }
            e.Handled = true;
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            HandleKeyUp(e);
        }

        private void deviceManager_SelectedDeviceChanged(object sender, EventArgs e)
        {
            onUiThread(() =>
            {
                DeviceMenuStrip menu = MainMenuStrip as DeviceMenuStrip;
                if (menu != null)
                {
                    menu.Device = SelectedDevice;
                }
                HandleSelectedDeviceChanged();
            });
        }

        private void deviceManager_DevicePropertyChanged(object sender, DevicePropertyChangedEventArgs e)
        {
            onUiThread(() =>
            {
                if (deviceManager != null && e.DeviceIndex == deviceManager.SelectedDeviceIndex)
                {
                    HandleSelectedDevicePropertyChanged(e);
                }
            });
        }

        private void deviceManager_StateChanged(object sender, EventArgs e) { onUiThread(HandleDeviceManagerStateChanged); }
        private void deviceManager_DeviceCommunicationTimeout(object sender, DeviceCommunicationTimeoutEventArgs e) { onUiThread(() => HandleDeviceCommunicationTimeout(sender, e)); }
        private void deviceManager_DiscoveryCompleted(object sender, RunWorkerCompletedEventArgs e) { onUiThread(() => HandleRunWorkerCompleted(e)); }
        private void automationManager_EventsChanged(object sender, EventArgs e) { onUiThread(() => HandleDeviceManagerAutomationEventsChanged(sender, e)); }
        private void automationManager_EventActiveStateChanged(object sender, EventArgs e) { onUiThread(() => HandleDeviceManagerAutomationEventActiveStateChanged(sender, e)); }
        private void automationManager_AutomationExecuted(object sender, AutomationEventArgs e) { onUiThread(() => HandleDeviceManagerAutomationExecuted(sender, e)); }
        private void multicaster_PropertyChanged(object sender, PropertyChangedEventArgs e) { onUiThread(() => HandleMulticasterPropertyChanged(e.PropertyName)); }
        private void navigator_ShowStatus(object sender, EventArgs e) { ShowStatusDialog(); }
        private void navigator_ShowTools(object sender, EventArgs e) { ShowToolsDialog(); }
        private void navigator_PowerToggle(object sender, EventArgs e) { HandleDevicePowerToggle(SelectedDevice); }
        private void navigator_ManageDeviceList(object sender, EventArgs e) { ShowManageDeviceListDialog(); }
        private void navigator_ChangeMulticastGroupSubscription(object sender, EventArgs e) { HandleChangeMulticastGroupSubscription(); }

        #endregion
    }

    /// <summary>A dialog about one TELVOTEC device; hands the device to the controls that show it.</summary>
    public class TelvotecDeviceDialog : DialogBase, ITelvotecUserControl, IDeviceUserControl
    {
        private ICommunicationsDevice device;
        private string caption;

        public ICommunicationsDevice Device
        {
            get { return device; }
            set
            {
                if (device == value)
                {
                    return;
                }
                if (device != null)
                {
                    device.PropertyChanged -= device_PropertyChanged;
                }
                device = value;
                if (device != null)
                {
                    device.PropertyChanged += device_PropertyChanged;
                }
                HandleDeviceChanged();
            }
        }

        public ITelvotecBase Telvotec
        {
            get { return device as ITelvotecBase; }
            set { Device = value; }
        }

        public ITelvotecDevice TelvotecDevice { get { return device as ITelvotecDevice; } }

        protected virtual void HandleDeviceChanged()
        {
            InitializeControlData(PanelMain);
            HandleDevicePropertyChanged();
        }

        /// <summary>Shows the device and its state in the caption.</summary>
        protected virtual void HandleDevicePropertyChanged()
        {
            caption = caption ?? Text;
            Text = device == null ? caption : caption + " - " + device + " (" + StringResourceManager.Instance.GetConnectionStateString(device.ConnectionState) + ")";
        }

        /// <summary>Hands the device to the controls inside the given control.</summary>
        protected void InitializeControlData(Control parent)
        {
            foreach (Control control in parent.Controls)
            {
                if (control is ITelvotecUserControl)
                {
                    ((ITelvotecUserControl)control).Telvotec = Telvotec;
                }
                else if (control is IDeviceUserControl)
                {
                    ((IDeviceUserControl)control).Device = device;
                }
                else
                {
                    InitializeControlData(control);
                }
            }
        }

        private void device_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!IsDisposed)
            {
                HandleDevicePropertyChanged();
            }
        }
    }

    /// <summary>The status of the selected device.</summary>
    public class TelvotecDeviceDialogStatus : TelvotecDeviceDialog
    {
        private readonly Label labelStatus = new Label { Name = "labelStatus", Dock = DockStyle.Fill, Padding = new Padding(8) };

        public TelvotecDeviceDialogStatus()
        {
            Text = StringResourceManager.Instance.Status;
            ClientSize = new Size(320, 160);
            PanelMain.Controls.Add(labelStatus);
        }

        protected override void HandleDevicePropertyChanged()
        {
            base.HandleDevicePropertyChanged();
            ITelvotecDevice telvotecDevice = TelvotecDevice;
            labelStatus.Text = Telvotec == null ? string.Empty : string.Join(Environment.NewLine, new[]
            {
                Telvotec.DeviceDescription, Telvotec.RemoteIpAddress, Telvotec.MacAddress,
                StringResourceManager.Instance.GetConnectionStateString(Telvotec.ConnectionState),
                telvotecDevice == null ? string.Empty : "Power " + (telvotecDevice.PowerState ? "on" : "off")
            });
        }
    }

    /// <summary>The messages of one device as they arrive.</summary>
    public class TelvotecDeviceDialogMessageConsole : DialogBase
    {
        private readonly ListBox listBoxMessages = new ListBox { Name = "listBoxMessages", Dock = DockStyle.Fill };
        private ICommunicationsDevice device;

        public TelvotecDeviceDialogMessageConsole()
        {
            FormBorderStyle = FormBorderStyle.Sizable;
            ClientSize = new Size(480, 300);
            PanelMain.Controls.Add(listBoxMessages);
        }

        public bool LogAudioAmplifier { get; set; } = true;
        public bool LogCameraController { get; set; } = true;
        public bool LogLaser { get; set; } = true;
        public bool LogMaxaBeam { get; set; } = true;
        public bool LogMns { get; set; } = true;
        public bool LogPanTilt { get; set; } = true;
        public bool LogRouter { get; set; } = true;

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
                    listBoxMessages.Items.Add(DateTime.Now.ToLongTimeString() + " " + device);
                }
            }
        }

        private void device_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!IsDisposed && (LogMns || e.PropertyName != "StatusDetails"))
            {
                listBoxMessages.Items.Add(DateTime.Now.ToLongTimeString() + " " + device + ": " + e.PropertyName);
            }
        }

        protected override void Dispose(bool disposing)
        {
            Device = null;
            base.Dispose(disposing);
        }
    }

    /// <summary>The lines of the device event log.</summary>
    public class EventLoggerFormViewer : DialogBase
    {
        private readonly ListBox listBoxEvents = new ListBox { Name = "listBoxEvents", Dock = DockStyle.Fill };

        public EventLoggerFormViewer()
        {
            FormBorderStyle = FormBorderStyle.Sizable;
            ClientSize = new Size(560, 300);
            PanelMain.Controls.Add(listBoxEvents);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            string file = ((TelvotecLibrary.Utilities.TelvotecEventLogger)TelvotecLibrary.Utilities.TelvotecEventLogger.Instance).FileName;
            if (File.Exists(file))
            {
                listBoxEvents.Items.AddRange(File.ReadAllLines(file));
            }
        }
    }

    /// <summary>The automation events of a group and whether each is active.</summary>
    public class TelvotecAutomationManagerForm : DialogBase
    {
        private readonly ListBox listBoxEvents = new ListBox { Name = "listBoxEvents", Dock = DockStyle.Fill };

        public TelvotecAutomationManagerForm()
        {
            Text = "Automation";
            ClientSize = new Size(360, 240);
            PanelMain.Controls.Add(listBoxEvents);
        }

        public TelvotecGroupManager TelvotecGroupManager { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (TelvotecGroupManager == null)
            {
                return;
            }
            foreach (Event automationEvent in TelvotecGroupManager.AutomationManager.Events)
            {
                listBoxEvents.Items.Add(automationEvent + (automationEvent.IsActive ? " (active)" : string.Empty));
            }
        }
    }

    /// <summary>Edits the audio presets ("name|file|hotkey"); OK saves them.</summary>
    public class FormAudioPresetListManager : DialogBase
    {
        private readonly AudioStreamerControls.UserControls.Presets.PresetListManagerUserControl presetList =
            new AudioStreamerControls.UserControls.Presets.PresetListManagerUserControl { Name = "presetList", Dock = DockStyle.Fill };

        public FormAudioPresetListManager()
        {
            Text = "Audio Presets";
            ClientSize = new Size(360, 260);
            Button buttonOk = new Button { Name = "buttonOk", Text = StringResourceManager.Instance.OK, Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
            PanelMain.Controls.Add(presetList);
            PanelMain.Controls.Add(buttonOk);
            presetList.LoadAudioPresets();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            if (DialogResult == DialogResult.OK)
            {
                presetList.SaveAudioPresets();
            }
        }
    }

    /// <summary>Chooses the multicast groups a streamer subscribes to.</summary>
    public class NetworkDeviceDialogChangeMulticastGroupSubscriptions : DialogBase
    {
        private readonly CheckedListBox checkedListBoxGroups = new CheckedListBox { Name = "checkedListBoxGroups", Dock = DockStyle.Fill, CheckOnClick = true };
        private MulticastAudioStreamDevice multicaster;

        public NetworkDeviceDialogChangeMulticastGroupSubscriptions()
        {
            Text = "Multicast Groups";
            ClientSize = new Size(300, 220);
            Button buttonOk = new Button { Name = "buttonOk", Text = StringResourceManager.Instance.OK, Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
            PanelMain.Controls.Add(checkedListBoxGroups);
            PanelMain.Controls.Add(buttonOk);
        }

        public void SetStreamDevices(INetworkStreamControlDevice streamer, MulticastAudioStreamDevice multicaster)
        {
            this.multicaster = multicaster;
            Text = "Multicast Groups - " + streamer;
            checkedListBoxGroups.Items.Clear();
            if (multicaster != null)
            {
                foreach (MulticastEndPoint endPoint in multicaster.MulticastEndPoints)
                {
                    checkedListBoxGroups.Items.Add(endPoint.ToString(), endPoint.Enabled);
                }
            }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            if (DialogResult == DialogResult.OK && multicaster != null)
            {
                for (int i = 0; i < checkedListBoxGroups.Items.Count; i++)
                {
                    multicaster.SetEndPointEnableState(i, checkedListBoxGroups.GetItemChecked(i));
                }
            }
        }
    }
}
