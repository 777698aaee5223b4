/*
 * Hosts a device-list editor control inside the base device form and adds an advanced drop-down
 * with three actions: add a range of devices by IP address, import devices from a file, and export
 * them to a file. The constructor builds the UI and then creates the device manager.
 * HandleDeviceManagerChanged hands that manager to the list control, so every add, import and
 * export goes through the same DeviceManager the control displays. The import and export files
 * hold one JSON object per device per line, so an exported file can be imported again. When the
 * form closes, the list control's modified flag decides whether the edits are saved, reverted by
 * reloading, or whether the close is cancelled.
 */
using System;
using System.Net;
using System.Windows.Forms;
using System.IO;
using System.Text;

using CommonLibrary;
using CommonControls;
using TelvotecLibrary;
using TelvotecLibrary.Devices;
using CommonLibrary.Devices;
using CommonLibrary.IO;
using CommonLibrary.Protocol.JSON;
using TelvotecControls.Forms;

namespace RalriTec.Forms
{
    /// <summary>
    /// Fills in the overridable hooks of TelvotecDeviceFormMain: settings load and save, device
    /// manager load and save, state display and closing.
    /// </summary>
    public class RalriTecFormListManager : TelvotecDeviceFormMain
    {
        /// <summary>
        /// Used as the prefix of every trace message here and as the form's Name in
        /// InitializeComponent.
        /// </summary>
        private const string className = "RalriTecFormListManager";

        // Properties.

        /// <summary>
        /// "True" if the TELVOTEC device list has been modified and not saved.
        /// </summary>
        public bool DeviceListModified
        {
            // Updated only in OnFormClosing, where it is copied from the list control and set back
            // to false when the user discards edits, so outside code sees the value from the last
            // close.
            get;
            private set;
        }

        // UI Components.

        private ToolStripDropDownButton toolStripDropDownButtonAdvanced;
        /// <summary>
        /// The three menu items are built in the constructor, not in InitializeComponent, and are
        /// placed under the advanced drop-down.
        /// </summary>
        private ToolStripMenuItem toolStripMenuItemAddDeviceRange;
        private ToolStripMenuItem toolStripMenuItemImportDevices;
        private ToolStripMenuItem toolStripMenuItemExportDevices;
        /// <summary>
        /// Container created in InitializeComponent and disposed in Dispose when disposing is true.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// List control that holds the editable device list; LoadSettings, SaveSettings and
        /// OnFormClosing all work through it.
        /// </summary>
        private UserControls.RalriTecListManager ralriTecListManager;

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public RalriTecFormListManager()
            : base()
        {
            string methodName = "::" + className;

            Debugging.TRACE_EVENT(System.Diagnostics.TraceEventType.Verbose,
                Debugging.INFO_LOW,
                className + methodName);

            // Runs before DeviceManager is assigned below, so ralriTecListManager already exists
            // when an override here that dereferences it, such as HandleDeviceManagerChanged,
            // runs.
            InitializeComponent();

            // Settings.
            this.toolStripDropDownButtonAdvanced = new ToolStripDropDownButton();
            this.toolStripMenuItemAddDeviceRange = new ToolStripMenuItem();
            this.toolStripMenuItemImportDevices = new ToolStripMenuItem();
            this.toolStripMenuItemExportDevices = new ToolStripMenuItem();

            this.toolStripDropDownButtonAdvanced.DisplayStyle = ToolStripItemDisplayStyle.Text;
            // The drop-down owns all three menu items, and their Click handlers are wired in the
            // blocks below.
            this.toolStripDropDownButtonAdvanced.DropDownItems.AddRange(new ToolStripItem[] {
                this.toolStripMenuItemAddDeviceRange,
                this.toolStripMenuItemImportDevices,
                this.toolStripMenuItemExportDevices});
            this.toolStripDropDownButtonAdvanced.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripDropDownButtonAdvanced.Name = "toolStripDropDownButtonAdvanced";
            this.toolStripDropDownButtonAdvanced.Size = new System.Drawing.Size(82, 24);
            // The label text comes from the shared string resource singleton, as do the menu item
            // labels below.
            this.toolStripDropDownButtonAdvanced.Text = CommonControls.StringResourceManager.Instance.DropDownAdvanced;

            this.toolStripMenuItemAddDeviceRange.Name = "toolStripMenuItemAddDeviceRange";
            this.toolStripMenuItemAddDeviceRange.Size = new System.Drawing.Size(179, 22);
            this.toolStripMenuItemAddDeviceRange.Text = CommonControls.StringResourceManager.Instance.DropDownAddDeviceRange;
            this.toolStripMenuItemAddDeviceRange.Click += new EventHandler(toolStripMenuItemAddDeviceRange_Click);

            this.toolStripMenuItemImportDevices.Name = "toolStripMenuItemImportDevices";
            this.toolStripMenuItemImportDevices.Size = new System.Drawing.Size(179, 22);
            this.toolStripMenuItemImportDevices.Text = CommonControls.StringResourceManager.Instance.ImportDevices;
            this.toolStripMenuItemImportDevices.Click += new EventHandler(toolStripMenuItemImportDevices_Click);

            this.toolStripMenuItemExportDevices.Name = "toolStripMenuItemExportDevices";
            this.toolStripMenuItemExportDevices.Size = new System.Drawing.Size(179, 22);
            this.toolStripMenuItemExportDevices.Text = CommonControls.StringResourceManager.Instance.ExportDevices;
            this.toolStripMenuItemExportDevices.Click += new EventHandler(toolStripMenuItemExportDevices_Click);

            // Customize UI Controls.
            StatusStripFormMain.Items.AddRange(new ToolStripItem[] { this.toolStripDropDownButtonAdvanced });

            // Members.
            DeviceListModified = false;

            // Device Management.
            // Create the device managers.
            DeviceManager = new RalriTecDeviceManager();
        }

        #endregion // Constructors

        #region TelvotecControls.Forms.TelvotecDeviceFormMain Members

        /// <summary>
        /// This method modifies the UI based on changes to the device manager.
        /// </summary>
        protected override void HandleDeviceManagerChanged()
        {
            // Gives the list control the current manager before the base handling runs, so the
            // control and this form use the same device list.
            string methodName = "::HandleDeviceManagerChanged";

            Debugging.TRACE_EVENT(System.Diagnostics.TraceEventType.Verbose,
                Debugging.INFO_LOW,
                className + methodName);

            // Update the device manager.
            ralriTecListManager.DeviceManager = DeviceManager;

            // Base the class.
            base.HandleDeviceManagerChanged();
        }

        /// <summary>
        /// Reloads the control's list from storage. OnFormClosing also calls it to throw away
        /// unsaved edits.
        /// </summary>
        protected override void LoadSettings()
        {
            string methodName = "::LoadSettings";

            Debugging.TRACE_EVENT(System.Diagnostics.TraceEventType.Verbose,
                Debugging.INFO_LOW,
                className + methodName);

            // Load the device list.
            ralriTecListManager.LoadDeviceList();
        }

        /// <summary>
        /// Saves the control's current list. OnFormClosing calls it when the user answers Yes to
        /// the save prompt.
        /// </summary>
        protected override void SaveSettings()
        {
            string methodName = "::SaveSettings";

            Debugging.TRACE_EVENT(System.Diagnostics.TraceEventType.Verbose,
                Debugging.INFO_LOW,
                className + methodName);

            // Save the device list.
            ralriTecListManager.SaveDeviceList();
        }

        /// <summary>
        /// Clears the selected device name and hides the device-name label on every state change.
        /// The status label and progress bar are shown only while discovery is pending or running.
        /// </summary>
        protected override void HandleDeviceManagerStateChanged()
        {
            string methodName = "::HandleDeviceManagerStateChanged";

            Debugging.TRACE_EVENT(System.Diagnostics.TraceEventType.Verbose,
                Debugging.INFO_LOW,
                className + methodName + ": " + DeviceManagerState.ToString());

            // Set the text value.
            SelectedDeviceName = String.Empty;

            // Hide the status element for now.
            SetControlVisibleState(ToolStripStatusLabelDeviceName, false);

            // Update the UI state.
            switch (DeviceManagerState)
            {
                // The enum name is shown with underscores turned into spaces, so DISCOVERY_PENDING
                // shows as "DISCOVERY PENDING". The DISCOVERY case below does the same work.
                case DeviceManagerStateType.DISCOVERY_PENDING:
                    SetControlText(ToolStripStatusLabelStatus,
                        DeviceManagerState.ToString().Replace('_', ' '));

                    // Show the status.
                    SetControlVisibleState(ToolStripStatusLabelStatus, true);
                    SetControlVisibleState(ToolStripProgressBarFormMain, true);

                    break;
                case DeviceManagerStateType.DISCOVERY:
                    SetControlText(ToolStripStatusLabelStatus,
                        DeviceManagerState.ToString().Replace('_', ' '));

                    // Show the status.
                    SetControlVisibleState(ToolStripStatusLabelStatus, true);
                    SetControlVisibleState(ToolStripProgressBarFormMain, true);

                    break;
                // Any other state clears and hides both the status label and the progress bar.
                default:
                    // Clear the status text.
                    SetControlText(ToolStripStatusLabelStatus, String.Empty);

                    // Hide the status.
                    SetControlVisibleState(ToolStripStatusLabelStatus, false);
                    SetControlVisibleState(ToolStripProgressBarFormMain, false);
                    break;
            }
        }

        /// <summary>
        /// Handles unsaved edits based on the form's DialogResult. With Cancel and a modified list,
        /// the user is asked whether to save. Ignore discards silently. Any other result closes
        /// without touching the list. The base handler runs on every path, including when the close
        /// is cancelled.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            string methodName = "::OnFormClosing: ";

            Debugging.TRACE_EVENT(System.Diagnostics.TraceEventType.Verbose,
                Debugging.INFO_LOW,
                className + methodName);

            // Taken from the control at close time, because edits are tracked there, not in this
            // form.
            DeviceListModified = ralriTecListManager.DeviceListModified;

            // Only handle this case. 
            if (DialogResult == DialogResult.Cancel)
            {
                // Check for pending changes.
                if (DeviceListModified == true)
                {
                    // Overwrites the form's own DialogResult with the answer, so after a Yes or No
                    // the form reports that value instead of Cancel.
                    DialogResult = ShowSaveDataDialog("The device list was modified. Would you like to save the changes?");

                    if (DialogResult == DialogResult.Yes)      // Save.
                    {
                        SaveSettings();
                    }
                    else if (DialogResult == DialogResult.Cancel)  // Cancel the closing.
                    {
                        // Cancel in the prompt keeps the form open, and the edits and the modified
                        // state stay in the control.
                        e.Cancel = true;
                    }
                    else // Reset the data. No.
                    {
                        // No discards the edits by clearing the flag and reloading the saved list
                        // into the control.
                        DeviceListModified = false;

                        LoadSettings();
                    }
                }
            }
            // Ignore all changes and do not save.
            else if (DialogResult == DialogResult.Ignore)
            {
                // Ignore discards the edits without asking, the same way as the No answer above.
                DeviceListModified = false;

                LoadSettings();
            }

            // Base the class.
            base.OnFormClosing(e);
        }

        /// <summary>
        /// The base load runs first, and discovery starts afterwards only if a manager exists. The
        /// constructor always assigns one unless a base class replaces it.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            string methodName = "::OnLoad";

            Debugging.TRACE_EVENT(System.Diagnostics.TraceEventType.Verbose,
                Debugging.INFO_LOW,
                className + methodName);

            // Base the class first to ensure the control is properly initialized.
            base.OnLoad(e);

            // Exit if the operation is not defined.
            if (DeviceManager == null)
            {
                // Logs a warning with only the method name and skips discovery.
                Debugging.TRACE_EVENT(System.Diagnostics.TraceEventType.Warning,
                    Debugging.ERROR_MEDIUM,
                    className + methodName);

                return;
            }

            // Start discovery.
            DeviceManager.StartDiscovery();
        }

        /// <summary>
        /// A load failure is logged as a warning and swallowed, so the manager keeps whatever list
        /// it already had and the form still opens.
        /// </summary>
        protected override void LoadDeviceManager()
        {
            string methodName = "::LoadDeviceManager";

            Debugging.TRACE_EVENT(System.Diagnostics.TraceEventType.Verbose,
                Debugging.INFO_LOW,
                className + methodName);

            // Exit if the operation is not defined.
            if (DeviceManager == null)
            {
                return;
            }

            try
            {
                // Load the device list.
                DeviceManager.LoadDeviceList();
            }
            catch (Exception ex)
            {
                Debugging.TRACE_EVENT(System.Diagnostics.TraceEventType.Warning,
                    Debugging.ERROR_MEDIUM,
                    className + methodName + ": " + ex.ToString());
            }
        }

        /// <summary>
        /// Unlike LoadDeviceManager, this has no try block, so an exception from SaveDeviceList
        /// goes to the caller.
        /// </summary>
        protected override void SaveDeviceManager()
        {
            string methodName = "::SaveDeviceManager";

            Debugging.TRACE_EVENT(System.Diagnostics.TraceEventType.Verbose,
                Debugging.INFO_LOW,
                className + methodName);

            // Exit if the operation is not defined.
            if (DeviceManager == null)
            {
                return;
            }

            // Save the device list.
            DeviceManager.SaveDeviceList();
        }

        #endregion // TelvotecControls.Forms.TelvotecDeviceFormMain Members

        #region File System

        /// <summary>
        /// Shows the range dialog modally and adds devices only on OK. An exception from
        /// addDeviceRange is shown as an error dialog. The child form is disposed whatever the
        /// outcome.
        /// </summary>
        private void toolStripMenuItemAddDeviceRange_Click(object sender, EventArgs e)
        {
            string methodName = "::toolStripMenuItemAddDeviceRange_Click";

            Debugging.TRACE_EVENT(System.Diagnostics.TraceEventType.Verbose,
                Debugging.INFO_LOW,
                className + methodName);

            FormAddNewRalriTecRange formAddNewRalriTecRange = CreateNewChildForm(typeof(FormAddNewRalriTecRange)) as FormAddNewRalriTecRange;

            if (formAddNewRalriTecRange.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // Each device is added inside the loop, so devices created before an exception
                    // stay in the manager. For example, a failure at the third address leaves the
                    // first two added.
                    addDeviceRange(formAddNewRalriTecRange.IpAddress, 
                        formAddNewRalriTecRange.IpAddressEnd, 
                        formAddNewRalriTecRange.TelvotecDeviceType,
                        formAddNewRalriTecRange.SpeakerType,
                        formAddNewRalriTecRange.ControlPort,
                        formAddNewRalriTecRange.StreamPort,
                        formAddNewRalriTecRange.ControlNetworkProtocol,
                        formAddNewRalriTecRange.IoDeviceType);
                }
                catch (Exception ex)
                {
                    ShowErrorDialog(ex.Message);
                }
            }

            formAddNewRalriTecRange.Dispose();
            formAddNewRalriTecRange = null;
        }

        /// <summary>
        /// Creates and adds one device for each IPv4 address between the two ends, inclusive. Only
        /// the last octet varies. For example, a.b.c.20 and a.b.c.10 give octets 10 through 20,
        /// which is eleven devices, each with speakerType set. Invalid input throws an exception
        /// that the caller shows to the user.
        /// </summary>
        private void addDeviceRange(string startIpAddress, string endIpAddress, TelvotecDeviceTypes TelvotecDeviceType, SpeakerTypes speakerType, int controlPort = 0, int streamPort = 0, NetworkProtocolType protocol = NetworkProtocolType.UDP, DeviceTypes ioDeviceType = DeviceTypes.Undefined)
        {
            string methodName = "::addDeviceRange";

            Debugging.TRACE_EVENT(System.Diagnostics.TraceEventType.Verbose,
                Debugging.INFO_LOW,
                className + methodName);

            // Convert IP address.
            IPAddress ipAddressStart = IPAddress.Any;
            // A failed parse throws before any device is created, so nothing is added.
            if (IPAddress.TryParse(startIpAddress, out ipAddressStart) == false)
            {
                throw new Exception("invalid starting IP address");
            }

            IPAddress ipAddressEnd = IPAddress.Any;
            if (IPAddress.TryParse(endIpAddress, out ipAddressEnd) == false)
            {
                throw new Exception("invalid ending IP address");
            }

            // Ensure the address are on the same subnet.
            byte[] startAddressBytes = ipAddressStart.GetAddressBytes();
            byte[] endAddressBytes = ipAddressEnd.GetAddressBytes();

            // Treats "same subnet" as equal first three octets, a fixed /24 check that ignores any
            // real netmask.
            if (startAddressBytes[0] != endAddressBytes[0] || startAddressBytes[1] != endAddressBytes[1] || startAddressBytes[2] != endAddressBytes[2])
            {
                throw new Exception("start and end IP addresses are not on the same subnet");
            }

            // Using min and max lets the user enter the two ends in either order.
            int start = Math.Min(startAddressBytes[3], endAddressBytes[3]);
            int end = Math.Max(startAddressBytes[3], endAddressBytes[3]);

            // The counter is an int, not a byte, so an end octet of 255 still ends the loop when
            // the counter reaches 256.
            while (start <= end)
            {
                // The prefix always comes from the start address, which matches the end address
                // after the check above.
                string ip = startAddressBytes[0].ToString() + "." + startAddressBytes[1].ToString() + "." + startAddressBytes[2].ToString() + "." + start.ToString();
                start++;

                ITelvotecBase device;

                // The 360X, 420X and 1000X branches differ only in the type passed to
                // TelvotecMnsDevice. Only 500X uses the port and protocol arguments, and only IO
                // uses ioDeviceType.
                if (TelvotecDeviceType == TelvotecDeviceTypes.TELVOTEC_360X)
                {
                    // Create the device.
                    device = new TelvotecMnsDevice(TelvotecDeviceTypes.TELVOTEC_360X);

                    // Initialize.
                    device.RemoteIpAddress = ip;
                }
                else if (TelvotecDeviceType == TelvotecDeviceTypes.TELVOTEC_420X) 
                {
                    // Create the device.
                    device = new TelvotecMnsDevice(TelvotecDeviceTypes.TELVOTEC_420X);

                    // Initialize.
                    device.RemoteIpAddress = ip;
                }
                else if (TelvotecDeviceType == TelvotecDeviceTypes.TELVOTEC_500X)
                {
                    // Create the device.
                    TelvotecMnsDevice mnsDevice = new TelvotecMnsDevice(TelvotecDeviceTypes.TELVOTEC_500X);

                    // Initialize.
                    mnsDevice.RemoteIpAddress = ip;
                    // For 500X, the stream port is also used as the device's remote port, and the
                    // web page port is set to 0 on both the device and its streamer.
                    mnsDevice.RemotePort = streamPort;
                    mnsDevice.WebPagePort = 0;

                    // Initialize.
                    mnsDevice.AudioStreamer.RemotePort = streamPort;
                    mnsDevice.AudioStreamer.WebPagePort = 0;
                    
                    //  Cast and update the streamer.
                    if (mnsDevice.AudioStreamer is AudioStreamerLibrary.Devices.BarixStreamingDevice)
                    {
                        AudioStreamerLibrary.Devices.BarixStreamingDevice streamingDevice = mnsDevice.AudioStreamer as AudioStreamerLibrary.Devices.BarixStreamingDevice;

                        streamingDevice.ControlPort = controlPort;
                        streamingDevice.RtpStreamPort = streamPort;
                        streamingDevice.ControlNetworkProtocol = protocol;
                    }
                    else
                    {
                        throw new NotSupportedException();
                    }

                    device = mnsDevice;
                }
                else if (TelvotecDeviceType == TelvotecDeviceTypes.TELVOTEC_1000X)
                {
                    // Create the device.
                    device = new TelvotecMnsDevice(TelvotecDeviceTypes.TELVOTEC_1000X);

                    // Initialize.
                    device.RemoteIpAddress = ip;
                }
                else if (TelvotecDeviceType == TelvotecDeviceTypes.TELVOTEC_IO)
                {
                    // Create the device.
                    device = new TelvotecIoDevice();                    

                    // Update the IO device type.
                    if (ioDeviceType == DeviceTypes.Barionet)
                    {
                        // An IO device must get a Barionet or WebRelay subdevice. Any other value
                        // disposes the new device and throws.
                        device.AddDevice(DeviceTypes.Barionet);
                    }
                    else if (ioDeviceType == DeviceTypes.WebRelay)
                    {
                        device.AddDevice(DeviceTypes.WebRelay);
                    }
                    else
                    {
                        device.Dispose();
                        throw new NotSupportedException();
                    }

                    // Initialize.
                    device.RemoteIpAddress = ip;
                }
                else if (TelvotecDeviceType == TelvotecDeviceTypes.TELVOTEC_RX)
                {
                    //Create the device.
                    device = new TelvotecMnsDeviceGen2();
                    device.RemoteIpAddress = ip;
                }
                else
                {
                    // An unsupported type throws on the first address, so no device is added.
                    throw new NotSupportedException();
                }
                // Update the speaker type.
                device.SpeakerType = speakerType;
                // Each device is added to the manager as soon as it is configured. The shown code
                // does no duplicate check against addresses already in the list.
                DeviceManager.AddDevice(device);
            }
        }

        /// <summary>
        /// Reads the chosen file and adds one device for each line it can recognise and parse, on
        /// top of the devices already listed. Unreadable files are reported to the user.
        /// Unrecognised or invalid lines are only traced and skipped.
        /// </summary>
        private void toolStripMenuItemImportDevices_Click(object sender, EventArgs e)
        {
            string methodName = "::toolStripMenuItemImportDevices_Click";

            Debugging.TRACE_EVENT(System.Diagnostics.TraceEventType.Verbose,
                Debugging.INFO_LOW,
                className + methodName);

            OpenFileDialog fileDialogOpen = new OpenFileDialog();
            fileDialogOpen.DefaultExt = "telvotec";
            fileDialogOpen.Filter = "TELVOTEC (*.telvotec)|*.telvotec|Text files (*.txt)|*.txt|All files (*.*)|*.*";

            // Check the setting value.
            string initialDirectory = CommonLibrary.DataManager.Instance.SettingDefaultDocumentDirectory;

            // A missing or invalid default directory is ignored, and the dialog's own starting
            // folder is used.
            if (System.IO.Directory.Exists(initialDirectory) == true)
            {
                fileDialogOpen.InitialDirectory = initialDirectory;
            }

            DialogResult result = fileDialogOpen.ShowDialog();

            // The file name is read before Dispose because the dialog is not used after that.
            string fileName = fileDialogOpen.FileName;

            fileDialogOpen.Dispose();
            fileDialogOpen = null;

            if (result != DialogResult.OK)
            {
                return;
            }

            string[] lines;

            try
            {
                // Splits on CR and on LF separately, so a CRLF line ending produces an empty
                // entry. The empty-line check below skips those entries.
                lines = File.ReadAllText(fileName).Split(new char[] { '\r', '\n' });
            }
            catch (Exception ex)
            {
                Debugging.TRACE_EVENT(System.Diagnostics.TraceEventType.Error,
                    Debugging.ERROR_HIGH,
                    className + methodName + ": " + ex.Message);

                ShowErrorDialog(ex.Message);
                return;
            }

            foreach (string s in lines)
            {
                if (String.IsNullOrEmpty(s) == false)
                {
                    ICommunicationsDevice device = null;

                    try
                    {
                        // Gen2 is tested first because "TelvotecMnsDevice" is a substring of
                        // "TelvotecMnsDeviceGen2". In the other order, a Gen2 line would be parsed
                        // as a TelvotecMnsDevice.
                        if (s.Contains("TelvotecMnsDeviceGen2"))
                        {
                            device = new TelvotecMnsDeviceGen2();

                            ((IJsonSerializable)device).ParseJson(s);
                        }
                        else if (s.Contains("TelvotecMnsDevice"))
                        {
                            device = new TelvotecMnsDevice();

                            ((IJsonSerializable)device).ParseJson(s);
                        }
                        else if (s.Contains("TelvotecIoDevice"))
                        {
                            device = new TelvotecIoDevice();

                            ((IJsonSerializable)device).ParseJson(s);
                        }
                        else if (s.Contains("TelvotecRxDevice"))
                        {
                            device = new TelvotecRxDevice();

                            ((IJsonSerializable)device).ParseJson(s);
                        }
                        else
                        {
                            Debugging.TRACE_EVENT(System.Diagnostics.TraceEventType.Warning,
                                Debugging.ERROR_MEDIUM,
                               className + methodName);

                            // A line that names no known type is traced and skipped, and the
                            // remaining lines are still processed.
                            continue;
                        }
                    }
                    catch (Exception ex)
                    {
                        // A parse failure drops only this line. Devices from earlier lines are
                        // already added.
                        Debugging.TRACE_EVENT(System.Diagnostics.TraceEventType.Warning,
                            Debugging.ERROR_MEDIUM,
                           className + methodName + ": " + ex.Message);

                        continue;
                    }

                    // Every branch that reaches this point has assigned a device, and the failing
                    // paths have already continued to the next line.
                    if (device != null)
                    {
                        // Add the device.
                        DeviceManager.AddDevice(device);
                    }
                }
            }
        }

        /// <summary>
        /// Writes every device in the manager as one JSON line, in list order, producing the format
        /// that the import handler reads back.
        /// </summary>
        private void toolStripMenuItemExportDevices_Click(object sender, EventArgs e)
        {
            string methodName = "::toolStripMenuItemExportDevices_Click";

            Debugging.TRACE_EVENT(System.Diagnostics.TraceEventType.Verbose,
                Debugging.INFO_LOW,
                className + methodName);

            SaveFileDialog fileDialogSave = new SaveFileDialog();
            fileDialogSave.DefaultExt = "telvotec";
            fileDialogSave.Filter = "TELVOTEC (*.telvotec)|*.telvotec|Text files (*.txt)|*.txt|All files (*.*)|*.*";

            // Check the setting value.
            string initialDirectory = CommonLibrary.DataManager.Instance.SettingDefaultDocumentDirectory;

            if (System.IO.Directory.Exists(initialDirectory) == true)
            {
                fileDialogSave.InitialDirectory = initialDirectory;
            }

            DialogResult result = fileDialogSave.ShowDialog();

            string fileName = fileDialogSave.FileName;

            fileDialogSave.Dispose();
            fileDialogSave = null;

            if (result != DialogResult.OK)
            {
                return;
            }

            try
            {
                StringBuilder buffer = new StringBuilder();

                // Write the text data. Write the devices.
                foreach (ICommunicationsDevice device in DeviceManager.DeviceList)
                {
                    // Each device must implement IJsonSerializable. A failed cast throws before
                    // the file is written, and the catch below shows the error.
                    buffer.AppendLine(((IJsonSerializable)device).Stringify());
                }

                // The whole text is built in memory first and then written in one call, which
                // replaces any existing file with that name.
                File.WriteAllText(fileName, buffer.ToString());
            }
            catch (Exception ex)
            {
                Debugging.TRACE_EVENT(System.Diagnostics.TraceEventType.Error,
                    Debugging.ERROR_HIGH,
                    className + methodName + ": " + ex.Message);

                ShowErrorDialog(ex.Message);
            }
        }

        #endregion // File System

        #region Form Members

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes only the designer container here. The base form disposes its own resources.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion // Form Members

        #region Designer Generated Code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ralriTecListManager = new UserControls.RalriTecListManager();
            this.PanelMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // PanelMain
            // 
            this.PanelMain.Controls.Add(this.ralriTecListManager);
            this.PanelMain.Size = new System.Drawing.Size(683, 269);
            // 
            // ralriTecListManager
            // 
            this.ralriTecListManager.BackColor = System.Drawing.Color.Transparent;
            this.ralriTecListManager.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ralriTecListManager.Location = new System.Drawing.Point(0, 0);
            this.ralriTecListManager.Margin = new System.Windows.Forms.Padding(1);
            this.ralriTecListManager.Name = "ralriTecListManager";
            this.ralriTecListManager.Size = new System.Drawing.Size(683, 269);
            this.ralriTecListManager.TabIndex = 0;
            // 
            // RalriTecFormListManager
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(683, 295);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(699, 333);
            this.Name = className;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = CommonControls.StringResourceManager.Instance.ManageStreamerList;
            this.PanelMain.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion // Designer Generated Code
    }
}
