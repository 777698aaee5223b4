/*
 * Dialog for adding a range of streaming devices. The user enters a start and end IPv4 address,
 * picks a device type and a speaker or IO type, and, for one device type, also sets a control
 * port, a stream port and a protocol. The constructor builds the controls, then
 * initializeProperties fills the lists and defaults and records the two form sizes. Choosing a
 * device type swaps the second list's contents, shows or hides the ports panel and resizes the
 * form. Callers read the choices through the public properties, and OnFormClosing blocks an OK
 * close until both addresses parse and share their first three octets.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Net;
using System.Diagnostics;
using TelvotecLibrary.Devices;
using CommonControls;
using CommonControls.Components;
using AudioStreamerLibrary;
using CommonLibrary;
using CommonLibrary.IO;
using CommonLibrary.Extensions;

namespace RalriTec.Forms
{
    /// <summary>
    /// FormAddNewRalriTecRange is used to add a range of TELVOTEC Audio Streamers.
    /// This form allows users to enter the starting and ending IP address, the TELVOTEC type,
    /// the speaker type, the protocol and the ports of the devices to add.
    /// </summary>
    public class FormAddNewRalriTecRange : CommonControls.Forms.DialogAddNewNetworkDevice
    {
        #region Member Variables
        /// <summary>
        /// Prefix for trace messages; each method appends its own "::name" to it.
        /// </summary>
        private const string className = "FormAddNewRalriTecRange";

        /// <summary>
        /// Full form size, recorded after InitializeComponent; the type handler uses it while the
        /// ports panel is visible.
        /// </summary>
        private Size sizeLarge;
        /// <summary>
        /// Form size with the ports panel's height and bottom margin removed; the type handler uses
        /// it when the panel is hidden.
        /// </summary>
        private Size sizeSmall;        
        /// <summary>
        /// Maps each speaker type to the text shown in comboBoxSpeakerType. Both filling the list
        /// and reading the selection go through this map, so each key and its text must stay
        /// one-to-one. It is built in initializeProperties and is null until then.
        /// </summary>
        private Dictionary<SpeakerTypes, string> speakerTypeNames;

        /// <summary>
        /// Designer component container; Dispose releases it when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Label labelStreamPort;
        private Label labelPort;
        private TextBoxNumericInput textBoxNumericInputControlPort;
        private TextBoxNumericInput textBoxNumericInputStreamPort;
        private ComboBox comboBoxProtocol;
        private Label labelProtocol;
        /// <summary>
        /// Holds the control port, stream port and protocol inputs. The type handler shows it only
        /// for TELVOTEC_500X.
        /// </summary>
        private Panel panelPorts;
        private ComboBox comboBoxTelvotecType;
        private Label labelTelvotecType;
        private Label labelSpeakerType;
        private ComboBox comboBoxSpeakerType;
        /// <summary>
        /// labelIpAddressEnd displays a label for the input box used to specify the ending ip address of the range.
        /// </summary>
        protected Label labelIpAddressEnd;
        /// <summary>
        /// textBoxIPv4AddressEnd displays the ending IP address of the range or where to enter it.
        /// </summary>
        protected CommonControls.UserControls.TextBoxIPv4Address textBoxIPv4AddressEnd;
        #endregion Member Variables

        #region Constructor
        /// <summary>
        /// This constructor creates the FormAddNewRalriTecRange.
        /// </summary>
        public FormAddNewRalriTecRange()
        {
            // Declare the name of the new Method.
            string methodName = "::FormAddNewRalriTecRange";
            // Tracing runs first. InitializeComponent must then run before initializeProperties,
            // because initializeProperties reads and fills the controls that InitializeComponent
            // creates.
            Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow,
                className + methodName);

            // Initialize the input components.
            this.InitializeComponent();

            // Initialize the input component properties.
            this.initializeProperties();
        }
        #endregion Constructor

        /// <summary>
        /// Dispose is called when the class is being disposed.
        /// </summary>
        /// <param name="disposing">true if called from Dispose(), otherwise false.</param>
        protected override void Dispose(bool disposing)
        {
            // The component container is released only on an explicit Dispose, not on the
            // finalizer path. The base class is disposed in both cases.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region UpdateNetworkDevice
        /// <summary>
        /// UpdateNetworkDevice updates the NetworkDevice property to
        /// match all current property settings of the user control component.
        /// </summary>
        protected override void UpdateNetworkDevice()
        {
            // Declare the name of the new Method.
            string methodName = "::UpdateNetworkDevice";
            Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow,
                className + methodName);

            // A range has no single device, so NetworkDevice is left null. The range data is
            // exposed through IpAddress, IpAddressEnd, the type properties and the port
            // properties.
            this.NetworkDevice = null;
        }
        #endregion UpdateNetworkDevice

        #region Public Properties
        /// <summary>
        /// TelvotecDeviceType gets the type of TELVOTEC device selected in the form.
        /// </summary>
        public TelvotecDeviceTypes TelvotecDeviceType
        {
            // Reverses the display form built in initializeProperties: "TELVOTEC 500X" becomes
            // "TELVOTEC_500X" and parses to TelvotecDeviceTypes.TELVOTEC_500X. This relies on an
            // item being selected and on every item having come from an enum name.
            get 
            {
                // Parse the selected item string into an TELVOTEC device type.
                return (TelvotecDeviceTypes)Enum.Parse(typeof(TelvotecDeviceTypes), 
                    ((string)this.comboBoxTelvotecType.SelectedItem).Replace(' ', '_'));
            }
        }

        /// <summary>
        /// SpeakerType gets or sets the speaker type of this RalriTec.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public SpeakerTypes SpeakerType
        {
            // Finds the speaker type by its display text with a linear search over
            // speakerTypeNames. When the list holds IO type names instead, no text matches and
            // Unknown is returned.
            get 
            {
                // Search the list of speaker type names for the speaker type selected.
                foreach (KeyValuePair<SpeakerTypes, string> speakerKvp in this.speakerTypeNames)
                {
                    if (speakerKvp.Value == (string)this.comboBoxSpeakerType.SelectedItem)
                    {
                        // Return the speaker type.
                        return speakerKvp.Key;
                    }
                }

                // No speaker type was found.
                return SpeakerTypes.Unknown;
            }
            // Selects an item by the text stored in the dictionary. A value that was not added to
            // speakerTypeNames makes the indexer throw KeyNotFoundException.
            set
            {
                // Select the name of the speaker type in the combo box.
                this.comboBoxSpeakerType.SelectedItem = this.speakerTypeNames[value];
            }
        }

        /// <summary>
        /// IoDeviceType gets the type of IO device being added.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public DeviceTypes IoDeviceType
        {
            // Reads the same combo box as SpeakerType, which holds IO type names only after
            // TELVOTEC_IO is picked. Any other text, including a speaker name, gives Unknown.
            get
            {
                if (this.comboBoxSpeakerType == null)
                {
                    return DeviceTypes.Unknown;
                }

                if ((string)this.comboBoxSpeakerType.SelectedItem == "Barionet")
                {
                    return DeviceTypes.Barionet;
                }
                else if ((string)this.comboBoxSpeakerType.SelectedItem == "WebRelay")
                {
                    return DeviceTypes.WebRelay;
                }
                else
                {
                    return DeviceTypes.Unknown;
                }
            }
        }

        /// <summary>
        /// Specifies the ending IP address of the range of devices to add.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public string IpAddressEnd
        {
            get
            {
                // Before the end address box exists, the getter returns an empty string and the
                // setter does nothing.
                if (this.textBoxIPv4AddressEnd == null)
                {
                    return string.Empty;
                }

                return this.textBoxIPv4AddressEnd.IpAddress;
            }
            set
            {
                if (this.textBoxIPv4AddressEnd == null)
                {
                    return;
                }

                this.textBoxIPv4AddressEnd.IpAddress = value;
            }
        }

        /// <summary>
        /// Specifies the control port.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public int ControlPort
        {
            get
            {
                // Before the input exists, the getter gives 0 and the setter does nothing.
                // Otherwise the decimal value is truncated to int; the designer sets Minimum 0 and
                // Maximum 65535 on this input.
                if (this.textBoxNumericInputControlPort == null)
                {
                    return 0;
                }

                return (int)this.textBoxNumericInputControlPort.Value;
            }
            set
            {
                if (this.textBoxNumericInputControlPort == null)
                {
                    return;
                }

                this.textBoxNumericInputControlPort.Value = (decimal)value;
            }
        }

        /// <summary>
        /// Specifies the stream port.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public int StreamPort
        {
            get
            {
                // Follows the same pattern as ControlPort, for the stream port input.
                if (this.textBoxNumericInputStreamPort == null)
                {
                    return 0;
                }

                return (int)this.textBoxNumericInputStreamPort.Value;
            }
            set
            {
                if (this.textBoxNumericInputStreamPort == null)
                {
                    return;
                }

                this.textBoxNumericInputStreamPort.Value = (decimal)value;
            }
        }

        /// <summary>
        /// Specifies the protocol of the streamer control socket.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public NetworkProtocolType ControlNetworkProtocol
        {
            get
            {
                if (this.comboBoxProtocol == null)
                {
                    return NetworkProtocolType.TCP;
                }

                // Index 0 is "UDP" because of the designer's item order. Index 1, no selection
                // (-1) and a missing box all give TCP. initializeProperties selects index 0, so
                // the default is UDP.
                if (this.comboBoxProtocol.SelectedIndex == 0)
                {
                    return NetworkProtocolType.UDP;
                }
                else
                {
                    return NetworkProtocolType.TCP;
                }
            }
        }
        #endregion Public Properties

        #region Protected Methods
        /// <summary>
        /// OnFormClosing ensures that the dialog data has been successfully
        /// validated and all data entry fields have been filled in completely.
        /// </summary>
        /// <param name="e">Provides information about the event so that it can be handled correctly.</param>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Only an OK result is validated; any other close passes straight to the base handler.
            if (this.DialogResult != DialogResult.OK)
            {
                base.OnFormClosing(e);
                return;
            }

            // Make sure the starting IP address is valid.
            IPAddress ipStart = IPAddress.Any;
            // IpAddress is the start address from the base dialog's box. A failed parse shows an
            // error and cancels the close so the user can correct it, and the base handler still
            // receives the cancelled event.
            if (IPAddress.TryParse(this.IpAddress, out ipStart) == false)
            {
                this.ShowErrorDialog("Please enter a valid starting IP address.");
                e.Cancel = true;
                base.OnFormClosing(e);
                return;
            }

            // Make sure the ending IP address is valid.
            IPAddress ipEnd = IPAddress.Any;
            // The end address goes through the same parse, show error and cancel path.
            if (IPAddress.TryParse(this.IpAddressEnd, out ipEnd) == false)
            {
                this.ShowErrorDialog("Please enter a valid ending IP address.");
                e.Cancel = true;
                base.OnFormClosing(e);
                return;
            }

            // Make sure the IP addresses are on the same subnet.
            byte[] ipStartBytes = ipStart.GetAddressBytes();
            byte[] ipEndBytes = ipEnd.GetAddressBytes();
            if (ipStartBytes[0] != ipEndBytes[0] ||
                ipStartBytes[1] != ipEndBytes[1] ||
                ipStartBytes[2] != ipEndBytes[2])
            {
                this.ShowErrorDialog("Start and end IP addresses must be on the same subnet.");
                e.Cancel = true;
                base.OnFormClosing(e);
                return;
            }

            // Call the base class implementation as well.
            base.OnFormClosing(e);
        }
        #endregion Protected Methods

        #region Private Methods
        /// <summary>
        /// Initializes all properties of the form.
        /// </summary>
        private void initializeProperties()
        {
            // Declare the name of the new method.
            string methodName = "::initializeProperties";
            // Order matters in this method. The sizes are recorded before the type combo gets its
            // first selection, because that selection raises SelectedIndexChanged and the handler
            // resizes the form from sizeLarge and sizeSmall.
            Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow,
                className + methodName);

            // Initialize the general(non-network) device properies.
            this.HelpTitle = this.Text + " Help";
            this.HelpMessage = "Enter the IP Address, control port and stream port of the TELVOTEC Audio Streamer you would like to add.";
            this.HelpMessage += " The default control port is " + 12302.ToString() +
                " and the default stream port is " + 4040.ToString();
            // Both port boxes are filled from the DataManager singleton's default settings.
            this.textBoxNumericInputControlPort.Value = AudioStreamerLibrary.DataManager.Instance.SettingDefaultControlPort;
            this.textBoxNumericInputStreamPort.Value = AudioStreamerLibrary.DataManager.Instance.SettingDefaultStreamPort;

            // Set the Ok button to enabled.
            this.buttonOk.Enabled = true;

            // Initialize the combo box.
            this.comboBoxProtocol.SelectedIndex = 0;

            // Recorded while the ports panel is still visible at its designer size. With the panel
            // height of 76 and a bottom margin of 3, sizeSmall is 79 pixels shorter than
            // sizeLarge.
            this.sizeLarge = this.Size;
            this.sizeSmall = new Size(this.Width, this.Height - (this.panelPorts.Height + this.panelPorts.Margin.Bottom));

            // Initialize the Telvotec type combo box
            this.comboBoxTelvotecType.Items.Add(TelvotecDeviceTypes.TELVOTEC_360X.ToString().Replace('_', ' '));
            // Underscores become spaces for display; TelvotecDeviceType turns them back into
            // underscores to parse the enum.
            this.comboBoxTelvotecType.Items.Add(TelvotecDeviceTypes.TELVOTEC_420X.ToString().Replace('_', ' '));
            this.comboBoxTelvotecType.Items.Add(TelvotecDeviceTypes.TELVOTEC_500X.ToString().Replace('_', ' '));
            this.comboBoxTelvotecType.Items.Add(TelvotecDeviceTypes.TELVOTEC_1000X.ToString().Replace('_', ' '));
            this.comboBoxTelvotecType.Items.Add(TelvotecDeviceTypes.TELVOTEC_IO.ToString().Replace('_', ' '));
            this.comboBoxTelvotecType.Items.Add(TelvotecDeviceTypes.TELVOTEC_RX.ToString().Replace('_', ' '));
            // Selecting TELVOTEC_RX raises SelectedIndexChanged. The handler's last branch finds
            // the label already showing the speaker type text set by InitializeComponent, so it
            // skips initializeSpeakerTypes, which needs speakerTypeNames and that map is built
            // only below.
            this.comboBoxTelvotecType.SelectedItem = TelvotecDeviceTypes.TELVOTEC_RX.ToString().Replace('_', ' ');

            // Initialize the speaker type dictionary.
            this.speakerTypeNames = new Dictionary<SpeakerTypes, string>();
            // Each key may appear once; Dictionary.Add throws ArgumentException on a duplicate
            // key.
            this.speakerTypeNames.Add(SpeakerTypes.SpeakerType360X_SingleStack, "360X single-stack");
            this.speakerTypeNames.Add(SpeakerTypes.SpeakerType360X_DoubleStack, "360X double-stack");
            this.speakerTypeNames.Add(SpeakerTypes.SpeakerType360X_QuadStack, "360X quad-stack");
            this.speakerTypeNames.Add(SpeakerTypes.SpeakerType360X_EightStack, "360X eight-stack");
            this.speakerTypeNames.Add(SpeakerTypes.SpeakerType360Xm_SingleStack, "360Xm single-stack");
            this.speakerTypeNames.Add(SpeakerTypes.SpeakerType360Xm_DoubleStack, "360Xm double-stack");
            this.speakerTypeNames.Add(SpeakerTypes.SpeakerType60degreeHorn, "60° horn");
            this.speakerTypeNames.Add(SpeakerTypes.SpeakerType60degreeHornDoubleStack, "60° horn double-stack");
            this.speakerTypeNames.Add(SpeakerTypes.TELVOTEC_1000RX, "1000RX");
            this.speakerTypeNames.Add(SpeakerTypes.TELVOTEC_500RX, "500RX");
            this.speakerTypeNames.Add(SpeakerTypes.TELVOTEC_RXL, "RXL");
            this.speakerTypeNames.Add(SpeakerTypes.Unknown, "unknown");
            // Fills the speaker list from the dictionary and selects the 360X double-stack entry.
            this.initializeSpeakerTypes();

            // Prefills the end address box with a fixed address.
            this.IpAddressEnd = "192.168.1.141";
        }        

        /// <summary>
        /// Initializes the speaker type combo box selections.
        /// </summary>
        private void initializeSpeakerTypes()
        {
            // Declare the name of the new method.
            string methodName = "::initializeSpeakerTypes";
            // The list is cleared first, so the type handler can call this method again to replace
            // the IO names with speaker names without duplicating items.
            Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow,
                className + methodName);

            // Clear the list of speaker types.
            this.comboBoxSpeakerType.Items.Clear();

            // Initialize the speaker type combo box.
            foreach (KeyValuePair<SpeakerTypes, string> speakerKvp in this.speakerTypeNames)
            {
                // Items are added in the dictionary's enumeration order. The default is then
                // selected by text through the SpeakerType setter.
                this.comboBoxSpeakerType.Items.Add(speakerKvp.Value);
            }
            // Select the 360X double-stack by default.
            this.SpeakerType = SpeakerTypes.SpeakerType360X_DoubleStack;
        }
        #endregion Private Methods       

        /// <summary>
        /// Wired to comboBoxTelvotecType in InitializeComponent. Only TELVOTEC_500X shows the ports
        /// panel and uses the large size. TELVOTEC_IO replaces the second list with IO type names,
        /// and every other type restores the speaker list. The label text records which list is
        /// loaded, so the list is rebuilt only when the label changes. This keeps the user's
        /// speaker choice when moving between two types that both use the speaker list.
        /// </summary>
        private void comboBoxTelvotecType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Declare the name of the new Method.
            string methodName = "::comboBoxTelvotecType_SelectedIndexChanged";
            CommonLibrary.Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow,
                FormAddNewRalriTecRange.className + methodName);
                                            
            // Set the size of the form and visibility of the panels based on the type of TELVOTEC selected.
            if (this.TelvotecDeviceType == TelvotecDeviceTypes.TELVOTEC_500X)
            {                
                this.Size = this.sizeLarge;
                this.panelPorts.Visible = true;                

                if (this.labelSpeakerType.Text != StringResourceManager.Instance.SpeakerType)
                {
                    this.labelSpeakerType.Text = StringResourceManager.Instance.SpeakerType;
                    this.initializeSpeakerTypes();
                }
            }
            else if (this.TelvotecDeviceType == TelvotecDeviceTypes.TELVOTEC_IO)
            {
                this.Size = this.sizeSmall;
                this.panelPorts.Visible = false;

                if (this.labelSpeakerType.Text != StringResourceManager.Instance.IoType)
                {
                    this.labelSpeakerType.Text = StringResourceManager.Instance.IoType;
                    // Replaces the list with the two IO type names that IoDeviceType recognises
                    // and selects the first one.
                    this.comboBoxSpeakerType.Items.Clear();
                    this.comboBoxSpeakerType.Items.Add("Barionet");
                    this.comboBoxSpeakerType.Items.Add("WebRelay");
                    this.comboBoxSpeakerType.SelectedItem = "Barionet";
                }
            }
            else
            {
                this.Size = this.sizeSmall;
                this.panelPorts.Visible = false;
                if (this.labelSpeakerType.Text != StringResourceManager.Instance.SpeakerType)
                {
                    this.labelSpeakerType.Text = StringResourceManager.Instance.SpeakerType;
                    this.initializeSpeakerTypes();
                }
            }   
        }

        #region Form Designer generated methods
        /// <summary>
        /// Creates the new controls and places them on PanelMain from the base dialog. The port and
        /// protocol inputs sit inside panelPorts, whose visibility the type handler switches. Only
        /// comboBoxTelvotecType gets an event handler, and the control texts come from
        /// StringResourceManager.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelStreamPort = new System.Windows.Forms.Label();
            this.labelPort = new System.Windows.Forms.Label();
            this.textBoxNumericInputControlPort = new CommonControls.Components.TextBoxNumericInput();
            this.textBoxNumericInputStreamPort = new CommonControls.Components.TextBoxNumericInput();
            this.labelProtocol = new System.Windows.Forms.Label();
            this.comboBoxProtocol = new System.Windows.Forms.ComboBox();
            this.panelPorts = new System.Windows.Forms.Panel();
            this.comboBoxTelvotecType = new System.Windows.Forms.ComboBox();
            this.labelTelvotecType = new System.Windows.Forms.Label();
            this.labelSpeakerType = new System.Windows.Forms.Label();
            this.comboBoxSpeakerType = new System.Windows.Forms.ComboBox();
            this.labelIpAddressEnd = new System.Windows.Forms.Label();
            this.textBoxIPv4AddressEnd = new CommonControls.UserControls.TextBoxIPv4Address();
            this.PanelMain.SuspendLayout();
            this.panelPorts.SuspendLayout();
            this.SuspendLayout();
            // 
            // textBoxIpAddress
            // 
            this.textBoxIpAddress.Location = new System.Drawing.Point(99, 12);
            this.textBoxIpAddress.Margin = new System.Windows.Forms.Padding(3);
            // 
            // buttonOk
            // 
            this.buttonOk.Location = new System.Drawing.Point(68, 211);
            this.buttonOk.TabIndex = 6;
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(151, 211);
            this.buttonCancel.TabIndex = 0;
            // 
            // labelIpAddress
            // 
            this.labelIpAddress.Location = new System.Drawing.Point(9, 15);
            this.labelIpAddress.Size = new System.Drawing.Size(83, 13);
            this.labelIpAddress.TabIndex = 1;
            this.labelIpAddress.Text = StringResourceManager.Instance.StartIPAddress;
            // 
            // PanelMain
            // 
            this.PanelMain.Controls.Add(this.textBoxIPv4AddressEnd);
            this.PanelMain.Controls.Add(this.labelIpAddressEnd);
            this.PanelMain.Controls.Add(this.comboBoxSpeakerType);
            this.PanelMain.Controls.Add(this.labelSpeakerType);
            this.PanelMain.Controls.Add(this.comboBoxTelvotecType);
            this.PanelMain.Controls.Add(this.labelTelvotecType);
            this.PanelMain.Controls.Add(this.panelPorts);
            this.PanelMain.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.PanelMain.Size = new System.Drawing.Size(234, 242);
            this.PanelMain.Controls.SetChildIndex(this.panelPorts, 0);
            this.PanelMain.Controls.SetChildIndex(this.labelIpAddress, 0);
            this.PanelMain.Controls.SetChildIndex(this.buttonOk, 0);
            this.PanelMain.Controls.SetChildIndex(this.buttonCancel, 0);
            this.PanelMain.Controls.SetChildIndex(this.textBoxIpAddress, 0);
            this.PanelMain.Controls.SetChildIndex(this.labelTelvotecType, 0);
            this.PanelMain.Controls.SetChildIndex(this.comboBoxTelvotecType, 0);
            this.PanelMain.Controls.SetChildIndex(this.labelSpeakerType, 0);
            this.PanelMain.Controls.SetChildIndex(this.comboBoxSpeakerType, 0);
            this.PanelMain.Controls.SetChildIndex(this.labelIpAddressEnd, 0);
            this.PanelMain.Controls.SetChildIndex(this.textBoxIPv4AddressEnd, 0);
            // 
            // labelStreamPort
            // 
            this.labelStreamPort.AutoSize = true;
            this.labelStreamPort.Location = new System.Drawing.Point(1, 56);
            this.labelStreamPort.Name = "labelStreamPort";
            this.labelStreamPort.Size = new System.Drawing.Size(62, 13);
            this.labelStreamPort.TabIndex = 4;
            this.labelStreamPort.Text = StringResourceManager.Instance.StreamPort;
            // 
            // labelPort
            // 
            this.labelPort.AutoSize = true;
            this.labelPort.Location = new System.Drawing.Point(0, 3);
            this.labelPort.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.labelPort.Name = "labelPort";
            this.labelPort.Size = new System.Drawing.Size(62, 13);
            this.labelPort.TabIndex = 0;
            this.labelPort.Text = StringResourceManager.Instance.ControlPort;
            // 
            // textBoxNumericInputControlPort
            // 
            this.textBoxNumericInputControlPort.DecimalPlaces = 0;
            this.textBoxNumericInputControlPort.Location = new System.Drawing.Point(93, 0);
            this.textBoxNumericInputControlPort.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.textBoxNumericInputControlPort.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.textBoxNumericInputControlPort.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
            this.textBoxNumericInputControlPort.Name = "textBoxNumericInputControlPort";
            this.textBoxNumericInputControlPort.Size = new System.Drawing.Size(128, 20);
            this.textBoxNumericInputControlPort.TabIndex = 1;
            this.textBoxNumericInputControlPort.Units = "";
            this.textBoxNumericInputControlPort.Value = new decimal(new int[] { 0, 0, 0, 0 });
            // 
            // textBoxNumericInputStreamPort
            // 
            this.textBoxNumericInputStreamPort.DecimalPlaces = 0;
            this.textBoxNumericInputStreamPort.Location = new System.Drawing.Point(93, 53);
            this.textBoxNumericInputStreamPort.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.textBoxNumericInputStreamPort.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.textBoxNumericInputStreamPort.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
            this.textBoxNumericInputStreamPort.Name = "textBoxNumericInputStreamPort";
            this.textBoxNumericInputStreamPort.Size = new System.Drawing.Size(128, 20);
            this.textBoxNumericInputStreamPort.TabIndex = 5;
            this.textBoxNumericInputStreamPort.Units = "";
            this.textBoxNumericInputStreamPort.Value = new decimal(new int[] { 0, 0, 0, 0 });
            // 
            // labelProtocol
            // 
            this.labelProtocol.AutoSize = true;
            this.labelProtocol.Location = new System.Drawing.Point(3, 29);
            this.labelProtocol.Name = "labelProtocol";
            this.labelProtocol.Size = new System.Drawing.Size(46, 13);
            this.labelProtocol.TabIndex = 2;
            this.labelProtocol.Text = StringResourceManager.Instance.Protocol;
            // 
            // comboBoxProtocol
            // 
            this.comboBoxProtocol.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxProtocol.FormattingEnabled = true;
            this.comboBoxProtocol.ItemHeight = 13;
            this.comboBoxProtocol.Items.AddRange(new object[] {
            "UDP",
            "TCP"});
            this.comboBoxProtocol.Location = new System.Drawing.Point(93, 26);
            this.comboBoxProtocol.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.comboBoxProtocol.Name = "comboBoxProtocol";
            this.comboBoxProtocol.Size = new System.Drawing.Size(128, 21);
            this.comboBoxProtocol.TabIndex = 3;
            // 
            // panelPorts
            // 
            this.panelPorts.Controls.Add(this.textBoxNumericInputControlPort);
            this.panelPorts.Controls.Add(this.labelStreamPort);
            this.panelPorts.Controls.Add(this.textBoxNumericInputStreamPort);
            this.panelPorts.Controls.Add(this.comboBoxProtocol);
            this.panelPorts.Controls.Add(this.labelPort);
            this.panelPorts.Controls.Add(this.labelProtocol);
            this.panelPorts.Location = new System.Drawing.Point(6, 124);
            this.panelPorts.Name = "panelPorts";
            this.panelPorts.Size = new System.Drawing.Size(228, 76);
            this.panelPorts.TabIndex = 5;
            // 
            // comboBoxTelvotecType
            // 
            this.comboBoxTelvotecType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxTelvotecType.FormattingEnabled = true;
            this.comboBoxTelvotecType.ItemHeight = 13;
            this.comboBoxTelvotecType.Location = new System.Drawing.Point(99, 70);
            this.comboBoxTelvotecType.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.comboBoxTelvotecType.Name = "comboBoxTelvotecType";
            this.comboBoxTelvotecType.Size = new System.Drawing.Size(128, 21);
            this.comboBoxTelvotecType.TabIndex = 8;
            this.comboBoxTelvotecType.SelectedIndexChanged += new System.EventHandler(this.comboBoxTelvotecType_SelectedIndexChanged);
            // 
            // labelTelvotecType
            // 
            this.labelTelvotecType.AutoSize = true;
            this.labelTelvotecType.Location = new System.Drawing.Point(6, 73);
            this.labelTelvotecType.Name = "labelTelvotecType";
            this.labelTelvotecType.Size = new System.Drawing.Size(63, 13);
            this.labelTelvotecType.TabIndex = 7;
            this.labelTelvotecType.Text = StringResourceManager.Instance.TELVOTECType;
            // 
            // labelSpeakerType
            // 
            this.labelSpeakerType.AutoSize = true;
            this.labelSpeakerType.Location = new System.Drawing.Point(6, 100);
            this.labelSpeakerType.Name = "labelSpeakerType";
            this.labelSpeakerType.Size = new System.Drawing.Size(74, 13);
            this.labelSpeakerType.TabIndex = 9;
            this.labelSpeakerType.Text = StringResourceManager.Instance.SpeakerType;
            // 
            // comboBoxSpeakerType
            // 
            this.comboBoxSpeakerType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSpeakerType.FormattingEnabled = true;
            this.comboBoxSpeakerType.Location = new System.Drawing.Point(99, 97);
            this.comboBoxSpeakerType.Name = "comboBoxSpeakerType";
            this.comboBoxSpeakerType.Size = new System.Drawing.Size(128, 21);
            this.comboBoxSpeakerType.TabIndex = 10;
            // 
            // labelIpAddressEnd
            // 
            this.labelIpAddressEnd.AutoSize = true;
            this.labelIpAddressEnd.Location = new System.Drawing.Point(9, 43);
            this.labelIpAddressEnd.Margin = new System.Windows.Forms.Padding(4);
            this.labelIpAddressEnd.Name = "labelIpAddressEnd";
            this.labelIpAddressEnd.Size = new System.Drawing.Size(80, 13);
            this.labelIpAddressEnd.TabIndex = 11;
            this.labelIpAddressEnd.Text = StringResourceManager.Instance.EndIPAddress;
            // 
            // textBoxIPv4AddressEnd
            // 
            this.textBoxIPv4AddressEnd.BackColor = System.Drawing.SystemColors.Window;
            this.textBoxIPv4AddressEnd.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.textBoxIPv4AddressEnd.Location = new System.Drawing.Point(99, 38);
            this.textBoxIPv4AddressEnd.Margin = new System.Windows.Forms.Padding(4, 4, 4, 8);
            this.textBoxIPv4AddressEnd.Name = "textBoxIPv4AddressEnd";
            this.textBoxIPv4AddressEnd.Size = new System.Drawing.Size(128, 20);
            this.textBoxIPv4AddressEnd.TabIndex = 12;
            // 
            // FormAddNewRalriTecRange
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(234, 242);
            this.Name = "FormAddNewRalriTecRange";
            this.Text = StringResourceManager.Instance.AddNewTELVOTECRange;
            this.PanelMain.ResumeLayout(false);
            this.PanelMain.PerformLayout();
            this.panelPorts.ResumeLayout(false);
            this.panelPorts.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion Form Designer generated methods
    }
}
