/*
 * Main window for the application's older device layout. It extends TelvotecDeviceFormMain with
 * tabs for audio playback, options, presets, the network device list, multicast streams and an
 * about page, plus a status-strip drop-down for choosing the routing scheme. The constructor runs
 * the designer layout first, then initializeProperties adds the multicast table and routing menu,
 * applies localized texts and finally assigns a RalriTecGroupManager as DeviceManager. A routing
 * scheme change calls HandleSelectedDeviceChanged, which pushes the selected streamer, router and
 * Telvotec into child controls and dialogs and then calls HandleSelectedDevicePropertyChanged to
 * refresh the shown device name and the drop-down's enable state. Settings load and save wrap the
 * base class with window geometry and preset persistence, and UpgradeSettings migrates every
 * previous-version settings store.
 */
using AudioStreamerControls.UserControls;
using AudioStreamerLibrary.Devices;
using CommonControls;
using CommonControls.Forms;
using CommonLibrary;
using CommonLibrary.Devices;
using TelvotecControls.Forms;
using TelvotecLibrary.Devices;
using RalriTec.UserControls;
using NAudioControls.UserControls.AudioIo;
using RouterControls.UserControls;
using RouterLibrary.Devices;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace RalriTec.Forms
{
    /// <summary>
    /// The main form.  Provides the user interface that runs the application.
    /// </summary>
    public partial class RalriTecFormMainOld : TelvotecDeviceFormMain
    {
        /// <summary>
        /// Used as the prefix of each method's trace name, e.g. "RalriTecFormMainOld::OnLoad", and
        /// as the form's Name in InitializeComponent.
        /// </summary>
        private const string className = "RalriTecFormMainOld";
        /// <summary>
        /// The routing drop-down and its three menu items are built in initializeProperties, not in
        /// InitializeComponent. HandleRoutingSchemeChanged keeps exactly one of the three items
        /// checked for each known scheme.
        /// </summary>
        private ToolStripDropDownButton toolStripDropDownButtonMulticastStreamerMode;
        private ToolStripMenuItem broadcastToolStripMenuItem;
        private ToolStripMenuItem multicastToolStripMenuItem;
        private ToolStripMenuItem unicastToolStripMenuItem;
        /// <summary>
        /// Created in initializeProperties and docked to fill tabPageMulticast, which
        /// InitializeComponent leaves empty.
        /// </summary>
        private AudioStreamerControls.UserControls.Network.MulticastAudioStreamEditorTable multicastAudioStreamManagerTable;

        /// <summary>
        /// The fields from here down are created by InitializeComponent, so they are set once the
        /// constructor's first call returns.
        /// </summary>
        private TabControl tabControl;
        private TabPage tabPageAudio;
        private TabPage tabPageOptions;
        private TabPage tabPagePresets;
        private TabPage tabPageNetwork;
        private TabPage tabPageAbout;
        private UserControlAboutRalriTec aboutUserControl;
        private BarixUserControlAudioPlayer barixUserControlAudioPlayer;
        private AudioStreamerControls.UserControls.Presets.PresetListManagerUserControl presetListManagerUserControl;
        private TabPage tabPageMulticast;
        private UserControlMicrophoneSettings userControlMicrophoneSettings;
        private RouterUserControlPower routerUserControlPower;
        /// <summary>
        /// Fills the Network tab; its ShowStatus event opens the status dialog through
        /// ralriTecManagerDataGridView_ShowStatus.
        /// </summary>
        private RalriTecManagerDataGridView ralriTecManagerDataGridView;


        /// <summary>
        /// Gets or sets the selected router.
        /// </summary>
        /// <value>
        /// The selected router.
        /// </value>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public MikroTikRouterDevice SelectedRouter
        {
            // Returns a router only when the selected device implements ITelvotecMnsDevice. Any
            // other device, or no device, gives null, and HandleSelectedDeviceChanged passes that
            // null straight to routerUserControlPower.
            get
            {
                if (SelectedDevice is ITelvotecMnsDevice)
                {
                    return ((ITelvotecMnsDevice)SelectedDevice).Router;
                }

                return null;
            }
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="RalriTecFormMainOld"/> class.
        /// </summary>
        public RalriTecFormMainOld()
        {
            string methodName = className + "::RalriTecFormMainOld";

            // InitializeComponent must run before initializeProperties, because the latter writes
            // to the tab pages and the microphone control, which exist only after the layout has
            // been built.
            Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TRACE_TAG_METHOD_START, methodName);

            // This method is needed to create the child user controls
            InitializeComponent();
            // This method is needed to add specific initializers
            initializeProperties();
        }


        /// <summary>
        /// Handle background worker operation completed.
        /// </summary>
        /// <param name="e">The <see cref="System.ComponentModel.RunWorkerCompletedEventArgs"/> instance containing the event data.</param>
        protected override void HandleRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            string methodName = className + "::HandleRunWorkerCompleted";

            Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TRACE_TAG_METHOD_START, methodName);

            // The base class handles completion first. This override then only decides whether to
            // return focus to the device manager.
            base.HandleRunWorkerCompleted(e);

            // A cancelled run or a run that failed stops here after logging, so focus is moved
            // only after a successful run.
            if (e.Cancelled)
            {
                Debugging.TRACE_EVENT(TraceEventType.Information, Debugging.TRACE_TAG_INFORMATION, methodName + ": Background worker cancelled by user.");
                return;
            }

            if (e.Error != null)
            {
                Debugging.TRACE_EVENT(TraceEventType.Error, Debugging.TRACE_TAG_ERROR_HANDLED, methodName + ": An error occurred in the background worker.");
                return;
            }

            // DeviceManager is not always a Control. Focus is requested only when it is one and
            // does not already have focus.
            if (DeviceManager != null && DeviceManager is Control && !((Control)DeviceManager).Focused)
            {
                ((Control)DeviceManager).Focus();
            }
        }


        /// <summary>
        /// Updates the listeners when the streamer device has changed.
        /// </summary>
        protected override void HandleRoutingSchemeChanged()
        {
            string methodName = className + "::HandleRoutingSchemeChanged";

            Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TRACE_TAG_METHOD_START, methodName);

            base.HandleRoutingSchemeChanged();

            // Refreshes every device-dependent control before the menu check marks are updated. It
            // returns at once if DeviceManager is still null.
            HandleSelectedDeviceChanged();

            if (DeviceManager == null)
            {
                return;
            }

            // For each known scheme, the matching item is forced checked and the other two are
            // cleared. CheckOnClick toggles an item on every click and may just have cleared the
            // chosen one, which is why the guard is there.
            switch (RoutingScheme)
            {
                case RoutingSchemeType.Broadcast:
                    if (!broadcastToolStripMenuItem.Checked)
                    {
                        broadcastToolStripMenuItem.Checked = true;
                    }
                    unicastToolStripMenuItem.Checked = false;
                    multicastToolStripMenuItem.Checked = false;
                    break;
                case RoutingSchemeType.Multicast:
                    if (!multicastToolStripMenuItem.Checked)
                    {
                        multicastToolStripMenuItem.Checked = true;
                    }
                    broadcastToolStripMenuItem.Checked = false;
                    unicastToolStripMenuItem.Checked = false;
                    break;
                case RoutingSchemeType.Unicast:
                    if (!unicastToolStripMenuItem.Checked)
                    {
                        unicastToolStripMenuItem.Checked = true;
                    }
                    broadcastToolStripMenuItem.Checked = false;
                    multicastToolStripMenuItem.Checked = false;
                    break;
                // An unknown scheme is only traced. The check marks are left as they were, but the
                // button text below is still updated.
                default:
                    Debugging.TRACE_EVENT(TraceEventType.Warning, Debugging.TRACE_TAG_WARNING, methodName);
                    break;
            }

            // The button shows the enum name, e.g. Multicast shows "Multicast", matching the menu
            // item texts set in initializeProperties.
            toolStripDropDownButtonMulticastStreamerMode.Text = RoutingScheme.ToString();
        }


        /// <summary>
        /// Handle the selected device has changed.
        /// </summary>
        protected override void HandleSelectedDeviceChanged()
        {
            string methodName = className + "::HandleSelectedDeviceChanged";

            Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TRACE_TAG_METHOD_START, methodName);

            if (DeviceManager == null)
            {
                return;
            }

            // The null checks cover calls made while the designer controls are absent.
            if (barixUserControlAudioPlayer != null)
            {
                // The audio controller is assigned only for a Barix streamer, but AudioStreamer is
                // always assigned, even when it is null or of another type.
                if (SelectedTelvotecAudioStreamer is BarixStreamingDevice)
                {
                    barixUserControlAudioPlayer.AudioController = ((BarixStreamingDevice)SelectedTelvotecAudioStreamer).AudioController;
                }
                barixUserControlAudioPlayer.AudioStreamer = SelectedTelvotecAudioStreamer;
            }

            if (routerUserControlPower != null)
            {
                // Null when the selected device is not an ITelvotecMnsDevice; see SelectedRouter.
                routerUserControlPower.Router = SelectedRouter;
            }

            // Assign device to dialogs
            if (ToolsDialog != null)
            {
                // The tools and status dialogs are updated only if they already exist; ones
                // created later are not touched here.
                ToolsDialog.Telvotec = SelectedTelvotec;
            }
            if (StatusDialog != null)
            {
                StatusDialog.Telvotec = SelectedTelvotec;
            }

            // An empty property name is the usual PropertyChangedEventArgs way of saying all
            // properties changed, so the name and drop-down state below are fully recomputed.
            HandleSelectedDevicePropertyChanged(new PropertyChangedEventArgs(string.Empty));
        }


        /// <summary>
        /// Handles the selected device property changed.
        /// </summary>
        /// <param name="e">The <see cref="PropertyChangedEventArgs" /> instance containing the event data.</param>
        protected override void HandleSelectedDevicePropertyChanged(PropertyChangedEventArgs e)
        {
            string methodName = className + "::HandleSelectedDevicePropertyChanged";

            Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TRACE_TAG_METHOD_START, methodName);

            // The base class runs even when DeviceManager is null; only this override's work is
            // skipped.
            base.HandleSelectedDevicePropertyChanged(e);

            if (DeviceManager == null)
            {
                return;
            }

            BarixStreamingDevice streamerDevice = SelectedTelvotecAudioStreamer as BarixStreamingDevice;
            // No device, or a streamer that is not Barix: the name is cleared, the scheme is
            // forced to Unicast, and the routing drop-down is disabled when it exists.
            if (SelectedTelvotecDevice == null || streamerDevice == null)
            {
                SelectedDeviceName = string.Empty;
                if (toolStripDropDownButtonMulticastStreamerMode != null)
                {
                    RoutingScheme = RoutingSchemeType.Unicast;
                    SetControlEnableState(toolStripDropDownButtonMulticastStreamerMode, false);
                }
                return;
            }

            // The remote IP address stands in when the device has no name. For example, an empty
            // DeviceName shows the device's IP address instead.
            string deviceName = SelectedTelvotecDevice.DeviceName;
            if (string.IsNullOrEmpty(deviceName))
            {
                deviceName = SelectedTelvotecDevice.RemoteIpAddress;
            }
            SelectedDeviceName = deviceName;

            // While the manager is Closed or Closing, the scheme is reset to Unicast and the
            // drop-down is disabled. In any other state the drop-down is enabled.
            if (DeviceManager.State == DeviceManagerStateType.Closed || DeviceManager.State == DeviceManagerStateType.Closing)
            {
                RoutingScheme = RoutingSchemeType.Unicast;
                SetControlEnableState(toolStripDropDownButtonMulticastStreamerMode, false);
            }
            else
            {
                SetControlEnableState(toolStripDropDownButtonMulticastStreamerMode, true);
            }

            // Forces a repaint so the new enable state and text show at once.
            toolStripDropDownButtonMulticastStreamerMode.Invalidate();
        }


        /// <summary>
        /// Loads the settings from the information in the settings file.
        /// </summary>
        protected override void LoadSettings()
        {
            string methodName = className + "::LoadSettings";

            Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TRACE_TAG_METHOD_START, methodName);

            // A saved position or size is applied only when it differs from PointZero or SizeZero,
            // so an unset value keeps the designer's geometry. Any exception is only logged, so
            // base loading and preset loading still run.
            try
            {
                Point windowPosition = CommonControls.Properties.Settings.Default.SettingFormMainPosition;
                if (windowPosition != PointZero)
                {
                    this.Location = windowPosition;
                }

                Size windowSize = CommonControls.Properties.Settings.Default.SettingFormMainSize;
                if (windowSize != SizeZero)
                {
                    this.Size = windowSize;
                }
            }
            catch (Exception ex)
            {
                Debugging.TRACE_EVENT(TraceEventType.Error, Debugging.TRACE_TAG_ERROR_HANDLED, methodName + ": Error loading settings: " + ex.ToString());
            }

            // The base settings load before the presets are loaded into the presets manager.
            base.LoadSettings();

            presetListManagerUserControl.LoadAudioPresets();
        }


        /// <summary>
        /// Saves the settings to the settings file.
        /// </summary>
        protected override void SaveSettings()
        {
            string methodName = className + "::SaveSettings";

            Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TRACE_TAG_METHOD_START, methodName);

            base.SaveSettings();

            // Presets are saved after the base settings. They are also saved each time the Presets
            // tab is left.
            presetListManagerUserControl.SaveAudioPresets();
        }


        /// <summary>
        /// Handles the change of the current multicast group subscription.
        /// </summary>
        protected override void HandleChangeMulticastGroupSubscription()
        {
            string methodName = className + "::HandleChangeMulticastGroupSubscription";

            Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TRACE_TAG_METHOD_START, methodName);

            // The dialog is shown only for a streamer implementing IAudioControllerDevice. Any
            // other streamer, or none, is logged as an error and nothing is shown.
            if (!(SelectedTelvotecAudioStreamer is IAudioControllerDevice))
            {
                Debugging.TRACE_EVENT(TraceEventType.Error, Debugging.TRACE_TAG_ERROR_HANDLED, methodName);
                return;
            }

            NetworkDeviceDialogChangeMulticastGroupSubscriptions dialog = new NetworkDeviceDialogChangeMulticastGroupSubscriptions();
            // The streamer is passed with an as-cast, so it arrives as null if it does not
            // implement INetworkStreamControlDevice. Multicaster is passed alongside it.
            dialog.SetStreamDevices(SelectedTelvotecAudioStreamer as INetworkStreamControlDevice, Multicaster);

            // Modal: this call blocks until the dialog closes.
            dialog.ShowDialog();
        }


        /// <summary>
        /// Upgrades the application settings from the previous version.
        /// </summary>
        protected override void UpgradeSettings()
        {
            string methodName = className + "::UpgradeSettings";

            Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TRACE_TAG_METHOD_START, methodName);

            // Upgrade all previous settings.
            // N.B. this must be done BEFORE reading or writing any settings
            //

            System.Collections.Specialized.StringCollection previous_device_list = CommonControls.Properties.Settings.Default.GetPreviousVersion("SettingNetworkDeviceList") as System.Collections.Specialized.StringCollection;
            // Runs only when the previous device list has at least two entries. Entry 0 must be a
            // TelvotecDeviceTypes name; the device then reads the entries from index 1 on and
            // returns how many it used. The device only tests that the old list parses and is
            // always disposed. A parse failure returns early, so none of the Upgrade calls below
            // run.
            if (previous_device_list != null && previous_device_list.Count > 1)
            {
                int index = 0;
                ITelvotecDevice device = null;
                try
                {
                    device = new TelvotecRxDevice((TelvotecDeviceTypes)Enum.Parse(typeof(TelvotecDeviceTypes), previous_device_list[index++]));
                    index += device.InitializeProperties(previous_device_list, index);
                }
                catch (Exception ex)
                {
                    Debugging.TRACE_EVENT(TraceEventType.Warning, Debugging.TRACE_TAG_WARNING, methodName + ": Can't upgrade from previous settings (device list upgrade failed):" + Environment.NewLine + ex.ToString());
                    return;
                }
                finally
                {
                    if (device != null)
                    {
                        device.Dispose();
                    }
                    device = null;
                }
            }

            // This block runs whenever a previous device list exists. The multicast entries are
            // parsed from index 0 only when there are at least three. A failure again returns
            // before any store is upgraded, and the temporary stream object is always disposed.
            System.Collections.Specialized.StringCollection previous_multicast_list = AudioStreamerControls.Properties.Settings.Default.GetPreviousVersion("SettingMulticastList") as System.Collections.Specialized.StringCollection;
            if (previous_device_list != null)
            {
                MulticastAudioStreamDevice audioStream = new MulticastAudioStreamDevice();
                try
                {
                    if (previous_multicast_list != null && previous_multicast_list.Count >= 3)
                    {
                        audioStream.InitializeProperties(previous_multicast_list, 0);
                    }
                }
                catch (Exception ex)
                {
                    Debugging.TRACE_EVENT(TraceEventType.Warning, Debugging.TRACE_TAG_WARNING, methodName + ": Can't upgrade from previous settings (multicast list upgrade failed):" + Environment.NewLine + ex.ToString());
                    return;
                }
                finally
                {
                    if (audioStream != null)
                    {
                        audioStream.Dispose();
                    }
                    audioStream = null;
                }
            }

            // Upgrade old settings
            Properties.Settings.Default.Upgrade();
            // Each settings class is upgraded and then saved so the migrated values persist. This
            // project's own settings go first, and the CommonLibrary data manager goes last.
            Properties.Settings.Default.Save();

            // And then upgrade any settings that were left over
            AudioStreamerLibrary.DataManager.Instance.Upgrade();
            // The library data managers are upgraded through their Upgrade methods, with no Save
            // call here.
            NAudio.DataManager.Instance.Upgrade();
            RouterLibrary.DataManager.Instance.Upgrade();

            AudioStreamerControls.Properties.Settings.Default.Upgrade();
            AudioStreamerControls.Properties.Settings.Default.Save();

            TelvotecControls.Properties.Settings.Default.Upgrade();
            TelvotecControls.Properties.Settings.Default.Save();

            RouterControls.Properties.Settings.Default.Upgrade();
            RouterControls.Properties.Settings.Default.Save();

            CommonControls.Properties.Settings.Default.Upgrade();
            CommonControls.Properties.Settings.Default.Save();

            CommonLibrary.DataManager.Instance.Upgrade();
        }


        /// <summary>
        /// Handle communication timeout from a device.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="DeviceCommunicationTimeoutEventArgs" /> instance containing the event data.</param>
        protected override void HandleDeviceCommunicationTimeout(object sender, DeviceCommunicationTimeoutEventArgs e)
        {
            string methodName = className + "::HandleDeviceCommunicationTimeout";

            Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TRACE_TAG_METHOD_START, methodName);

            // Locking the form serializes timeout handling, so the dialog count taken before the
            // base call reflects only the dialog that this call adds.
            lock (this)
            {
                // Only communications devices are handled. Any other sender is logged and ignored,
                // without calling the base class.
                if (!(sender is ICommunicationsDevice))
                {
                    Debugging.TRACE_EVENT(TraceEventType.Warning, Debugging.TRACE_TAG_WARNING, methodName + ": (sender is CommonLibrary.Devices.ICommunicationsDevice) == false");
                    return;
                }

                // The count is taken before the base call. For example, 2 dialogs before and 3
                // after means the base added one, and the last entry (index 2) is the one
                // adjusted.
                int timeoutCount = 0;
                if (DeviceCommunicationTimeoutDialogList != null)
                {
                    timeoutCount = DeviceCommunicationTimeoutDialogList.Count;
                }

                // Pop up a client-server dialog window
                base.HandleDeviceCommunicationTimeout(sender, e);

                // Modify the correct dialog that got created above
                if (DeviceCommunicationTimeoutDialogList.Count > 0 && DeviceCommunicationTimeoutDialogList.Count > timeoutCount)
                {
                    NetworkDeviceDialogCommunicationTimeout dialog = DeviceCommunicationTimeoutDialogList[DeviceCommunicationTimeoutDialogList.Count - 1] as NetworkDeviceDialogCommunicationTimeout;
                    if (dialog != null)
                    {
                        // Turns off the port number display on the newly added timeout dialog.
                        dialog.ShowPortNumber = false;
                    }
                }
            }
        }


        /// <summary>
        /// Shows the device list for control of multiple TELVOTEC Streamers.
        /// </summary>
        protected override void ShowManageDeviceListDialog()
        {
            string methodName = className + "::ShowManageDeviceListDialog";

            Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TRACE_TAG_METHOD_START, methodName);

            // When GetDeviceManagerConnectedStatus returns true, the method ends without opening
            // the list manager.
            if (GetDeviceManagerConnectedStatus(false, "manage the device list", true))
            {
                return;
            }

            // A new list manager is created only when none exists or the old one is disposed. It
            // is shown modally, and the device list is reloaded only when it reports changes. It
            // is disposed right after, so the next call builds a fresh one. Otherwise the existing
            // dialog is brought to the front.
            if (TelvotecDeviceListManagerDialog == null || TelvotecDeviceListManagerDialog.IsDisposed)
            {
                TelvotecDeviceListManagerDialog = new RalriTecFormListManager();
                SetChildFormStartPosition(TelvotecDeviceListManagerDialog);
                TelvotecDeviceListManagerDialog.ShowDialog();
                // The cast holds because the dialog was created as a RalriTecFormListManager just
                // above.
                if (((RalriTecFormListManager)TelvotecDeviceListManagerDialog).DeviceListModified)
                {
                    DeviceManager.LoadDeviceList();
                }
                TelvotecDeviceListManagerDialog.Dispose();
            }
            else
            {
                TelvotecDeviceListManagerDialog.BringToFront();
            }
        }


        /// <summary>
        /// Raises the <see cref="E:Load" /> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs" /> that contains the event data.</param>
        protected override void OnLoad(EventArgs e)
        {
            string methodName = className + "::OnLoad";

            Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TRACE_TAG_METHOD_START, methodName);

            base.OnLoad(e);

            // After the base load, the form opens on the Network tab when there is no Barix
            // streamer or the streamer is not connected.
            BarixStreamingDevice streamerDevice = SelectedTelvotecAudioStreamer as BarixStreamingDevice;
            if (streamerDevice == null || streamerDevice.NotConnected)
            {
                if (tabControl.SelectedTab != tabPageNetwork)
                {
                    tabControl.SelectedTab = tabPageNetwork;
                }
            }
        }


        /// <summary>
        /// Raises the <see cref="E:Closing" /> event.
        /// </summary>
        /// <param name="e">The <see cref="T:System.ComponentModel.CancelEventArgs" /> instance containing the event data.</param>
        protected override void OnClosing(CancelEventArgs e)
        {
            string methodName = className + "::OnClosing";

            Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TRACE_TAG_METHOD_START, methodName);

            // Cancel is cleared before the base runs, so only the base class's closing logic,
            // including the warning enabled in initializeProperties, can keep the form open.
            e.Cancel = false;

            base.OnClosing(e);
        }


        /// <summary>
        /// Initializes the properties of the class.
        /// </summary>
        private void initializeProperties()
        {
            string methodName = className + "::initializeProperties";

            Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TRACE_TAG_METHOD_START, methodName);

            // Replaces the designer's literal texts with strings from StringResourceManager.
            tabPageAudio.Text = StringResourceManager.Instance.Audio;
            tabPageOptions.Text = StringResourceManager.Instance.Options;
            userControlMicrophoneSettings.DirectionsText = StringResourceManager.Instance.MicrophoneSettingsDirections;
            userControlMicrophoneSettings.Title = StringResourceManager.Instance.Microphone;
            tabPagePresets.Text = StringResourceManager.Instance.Presets;
            tabPageNetwork.Text = StringResourceManager.Instance.Network;
            tabPageMulticast.Text = StringResourceManager.Instance.Multicast;
            tabPageAbout.Text = StringResourceManager.Instance.About;
            WarningOnFormClosingEnabled = true;

            // The default device description is written and saved only when it differs, so a
            // normal start does not save the data manager.
            if (AudioStreamerLibrary.DataManager.Instance.SettingDefaultDeviceDescription != "RalriTec")
            {
                AudioStreamerLibrary.DataManager.Instance.SettingDefaultDeviceDescription = "RalriTec";
                AudioStreamerLibrary.DataManager.Instance.Save();
            }

            // The multicast table is added between SuspendLayout and ResumeLayout so the tab lays
            // out once. The Dock set to Fill means the fixed size below is replaced by the tab's
            // client area.
            tabPageMulticast.SuspendLayout();
            {
                // 
                // tabPageMulticast
                // 
                this.multicastAudioStreamManagerTable = new AudioStreamerControls.UserControls.Network.MulticastAudioStreamEditorTable();
                this.tabPageMulticast.Controls.Add(this.multicastAudioStreamManagerTable);
                // 
                // multicastAudioStreamManagerTable
                // 
                this.multicastAudioStreamManagerTable.BackColor = SystemColors.Control;
                this.multicastAudioStreamManagerTable.Dock = DockStyle.Fill;
                this.multicastAudioStreamManagerTable.Location = new Point(3, 3);
                this.multicastAudioStreamManagerTable.Margin = new Padding(1);
                this.multicastAudioStreamManagerTable.Name = "multicastAudioStreamManagerTable";
                this.multicastAudioStreamManagerTable.Padding = new Padding(2);
                this.multicastAudioStreamManagerTable.Size = new Size(440, 390);
                this.multicastAudioStreamManagerTable.TabIndex = 0;
                this.tabPageMulticast.ResumeLayout(false);
            }

            // 
            // multicastToolStripMenuItem
            // 
            this.multicastToolStripMenuItem = new ToolStripMenuItem();
            this.multicastToolStripMenuItem.CheckOnClick = true;
            this.multicastToolStripMenuItem.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.multicastToolStripMenuItem.Name = "multicastToolStripMenuItem";
            this.multicastToolStripMenuItem.Size = new Size(152, 22);
            this.multicastToolStripMenuItem.Text = RoutingSchemeType.Multicast.ToString();
            this.multicastToolStripMenuItem.Click += new EventHandler(this.multicastToolStripMenuItem_Click);
            // 
            // broadcastToolStripMenuItem
            // 
            this.broadcastToolStripMenuItem = new ToolStripMenuItem();
            this.broadcastToolStripMenuItem.CheckOnClick = true;
            this.broadcastToolStripMenuItem.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.broadcastToolStripMenuItem.Name = "broadcastToolStripMenuItem";
            this.broadcastToolStripMenuItem.Size = new Size(152, 22);
            this.broadcastToolStripMenuItem.Text = RoutingSchemeType.Broadcast.ToString();
            this.broadcastToolStripMenuItem.Click += new EventHandler(this.broadcastToolStripMenuItem_Click);
            // 
            // unicastToolStripMenuItem
            // 
            this.unicastToolStripMenuItem = new ToolStripMenuItem();
            // Unicast starts checked, matching the button's initial text, and the other two items
            // start unchecked.
            this.unicastToolStripMenuItem.Checked = true;
            this.unicastToolStripMenuItem.CheckOnClick = true;
            this.unicastToolStripMenuItem.CheckState = CheckState.Checked;
            this.unicastToolStripMenuItem.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.unicastToolStripMenuItem.Name = "unicastToolStripMenuItem";
            this.unicastToolStripMenuItem.Size = new Size(152, 22);
            this.unicastToolStripMenuItem.Text = RoutingSchemeType.Unicast.ToString();
            this.unicastToolStripMenuItem.Click += new EventHandler(this.unicastToolStripMenuItem_Click);
            // 
            // toolStripDropDownButtonMulticastStreamerMode
            // 
            this.toolStripDropDownButtonMulticastStreamerMode = new ToolStripDropDownButton();
            this.toolStripDropDownButtonMulticastStreamerMode.DisplayStyle = ToolStripItemDisplayStyle.Text;
            // The drop-down lists the items as broadcast, multicast, unicast. Their click handlers
            // only assign RoutingScheme.
            this.toolStripDropDownButtonMulticastStreamerMode.DropDownItems.AddRange(new ToolStripItem[]{broadcastToolStripMenuItem,multicastToolStripMenuItem,unicastToolStripMenuItem});
            this.toolStripDropDownButtonMulticastStreamerMode.Name = "toolStripDropDownButtonMulticastStreamerMode";
            this.toolStripDropDownButtonMulticastStreamerMode.Size = new Size(59, 24);
            this.toolStripDropDownButtonMulticastStreamerMode.Text = RoutingSchemeType.Unicast.ToString();
            // The button is appended to the base form's status strip, with a layout suspend and
            // resume around the change.
            StatusStripFormMain.SuspendLayout();
            StatusStripFormMain.Items.Add(this.toolStripDropDownButtonMulticastStreamerMode);
            StatusStripFormMain.ResumeLayout(false);
            StatusStripFormMain.PerformLayout();

            // A major OS version below 6 means Windows XP or earlier, and those systems get an
            // extra note appended to the microphone directions.
            if (Environment.OSVersion.Version.Major < 6)
            {
                // this is in microphone settings
                userControlMicrophoneSettings.DirectionsText += Environment.NewLine + Environment.NewLine + "Note: Windows XP users must use the Windows mixer to select the microphone.";
            }

            // DeviceManager is assigned last. The handlers above that return when it is null do
            // nothing until this point.
            DeviceManager = new RalriTecGroupManager();
        }


        private void tabPageAudio_Enter(object sender, EventArgs e)
        {
            string methodName = className + "::tabPageAudio_Enter";

            Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TRACE_TAG_METHOD_START, methodName);

            // The Presets tab saves its list when it is left, and this tab reloads presets each
            // time it is entered.
            barixUserControlAudioPlayer.LoadAudioPresets();
        }


        private void tabPagePresets_Enter(object sender, EventArgs e)
        {
            string methodName = className + "::tabPagePresets_Enter";

            Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TRACE_TAG_METHOD_START, methodName);

            // The presets list is reloaded on every entry. It is disabled while the Barix streamer
            // is in Playback and enabled in every other case, including when there is no Barix
            // streamer.
            presetListManagerUserControl.LoadAudioPresets();
            BarixStreamingDevice streamerDevice = SelectedTelvotecAudioStreamer as BarixStreamingDevice;
            if (streamerDevice != null && streamerDevice.AudioStreamState == AudioStreamerLibrary.AudioIo.AudioStateType.Playback)
            {
                presetListManagerUserControl.Disable();
            }
            else
            {
                presetListManagerUserControl.Enable();
            }
        }


        private void tabPagePresets_Leave(object sender, EventArgs e)
        {
            string methodName = className + "::tabPagePresets_Leave";

            Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TRACE_TAG_METHOD_START, methodName);

            // Saves on leaving the tab, in addition to the save done in SaveSettings.
            presetListManagerUserControl.SaveAudioPresets();
        }


        private void tabPageNetwork_Enter(object sender, EventArgs e)
        {
            string methodName = className + "::tabPageNetwork_Enter";

            Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TRACE_TAG_METHOD_START, methodName);

            // Forces the grid to lay out again when the Network tab becomes active.
            this.ralriTecManagerDataGridView.PerformLayout();
        }


        private void multicastToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string methodName = className + "::multicastToolStripMenuItem_Click";

            Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TRACE_TAG_METHOD_START, methodName);

            // Only the scheme is set here; the check marks and button text are set by
            // HandleRoutingSchemeChanged.
            RoutingScheme = RoutingSchemeType.Multicast;
        }


        private void broadcastToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string methodName = className + "::broadcastToolStripMenuItem_Click";

            Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TRACE_TAG_METHOD_START, methodName);

            // Same pattern as the multicast item: only the scheme is assigned.
            RoutingScheme = RoutingSchemeType.Broadcast;
        }


        private void unicastToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string methodName = className + "::unicastToolStripMenuItem_Click";

            Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TRACE_TAG_METHOD_START, methodName);

            // Same pattern as the other two items: only the scheme is assigned.
            RoutingScheme = RoutingSchemeType.Unicast;
        }


        private void aboutUserControl_ShowDeviceOptions(object sender, EventArgs e)
        {
            string methodName = className + "::aboutUserControl_ShowDeviceOptions";

            Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TRACE_TAG_METHOD_START, methodName);

            // Opens the options and settings dialog with a fresh FormDeviceOptions each time the
            // about page raises ShowDeviceOptions.
            ShowOptionsAndSettingsDialog(new FormDeviceOptions(), true);
        }


        private void ralriTecManagerDataGridView_ShowStatus(object sender, EventArgs e)
        {
            string methodName = className + "::ralriTecManagerDataGridView_ShowStatus";

            Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TRACE_TAG_METHOD_START, methodName);

            // Relays the grid's ShowStatus event to the base form's status dialog.
            ShowStatusDialog();
        }
    }
}
