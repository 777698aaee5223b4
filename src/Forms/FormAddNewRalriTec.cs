/*
 * Collects the settings for a new networked device and builds the matching device object when the
 * base dialog asks for it. Initialization fills the device-type list from enum names, showing
 * underscores as spaces, and seeds the speaker list from a fixed table. The type property parses
 * the selection back by reversing that swap. Changing the type resizes the form, shows the port
 * panel only for the streamer type, and swaps the second list between speaker models and I/O
 * kinds. UpdateNetworkDevice reads the controls into a new device and stores it in NetworkDevice,
 * or only logs a warning when no case matches.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using TelvotecLibrary;
using AudioStreamerLibrary;
using AudioStreamerLibrary.Devices;

using CommonLibrary;
using CommonLibrary.Expressions;

using CommonControls;

namespace RalriTec.Forms
{
   public class FormAddNewRalriTec : CommonControls.Forms.DialogAddNewNetworkDevice
   {
      #region Constants

      private const string className = "FormAddNewRalriTec";

      #endregion Constants

      #region Properties

      private TelvotecLibrary.Devices.TelvotecDeviceTypes TelvotecDeviceType
      {
         // Reverses the display swap: "TELVOTEC 5000RX" becomes TELVOTEC_5000RX and parses to that
         // member. Every item comes from an enum name, so any selected item parses. With no
         // selection, the null string makes Replace throw.
         get { return (TelvotecLibrary.Devices.TelvotecDeviceTypes)Enum.Parse(typeof(TelvotecLibrary.Devices.TelvotecDeviceTypes), ((string)this.comboBoxTelvotecType.SelectedItem).Replace(' ', '_')); }
      }

      /// <summary>
      /// Form size as designed, with the port panel showing; it is restored for the streamer type.
      /// </summary>
      Size sizeLarge;
      /// <summary>
      /// Form size with the port panel's height and bottom margin removed. With the designer's
      /// 76-pixel panel and the default margin of 3, this is 79 pixels shorter.
      /// </summary>
      Size sizeSmall;


      /// <summary>
      /// The setter selects the display string mapped to the given value, so a value missing from
      /// the table throws KeyNotFoundException. The getter searches the table for the selected
      /// string and returns its key. If nothing matches, for example while the list holds
      /// "Barionet", it falls back to Unknown.
      /// </summary>
      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
      [System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
      [System.ComponentModel.Browsable(false)]
      public TelvotecLibrary.Devices.SpeakerTypes SpeakerType
      {
         set
         {
            this.comboBoxSpeakerType.SelectedItem = speakerTypeNames[value];
         }
         get
         {
            foreach (KeyValuePair<TelvotecLibrary.Devices.SpeakerTypes, string> kvp in speakerTypeNames)
            {
               if (kvp.Value == (string)this.comboBoxSpeakerType.SelectedItem)
               {
                  return kvp.Key;
               }
            }
            return TelvotecLibrary.Devices.SpeakerTypes.Unknown;
         }
      }


      /// <summary>
      /// Supplies both the speaker list's items and the property's reverse lookup, so each display
      /// string must stay unique for a selection to map back to one value.
      /// </summary>
      Dictionary<TelvotecLibrary.Devices.SpeakerTypes, string> speakerTypeNames;


      #endregion Properties


      #region Methods

      #region Constructor

      public FormAddNewRalriTec()
      {
         string methodName = "::FormAddNewRalriTec";
         Debugging.TRACE_EVENT(System.Diagnostics.TraceEventType.Verbose, (ushort)Debugging.EventType.ControlConstructor, className + methodName);

         // Must run before initializeProperties, which reads control sizes and fills the lists
         // built here.
         InitializeComponent();

         initializeProperties();
      }

      #endregion Constructor


      #region Housekeeping

      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      protected override void Dispose( bool disposing )
      {
         if( disposing && (components != null) )
         {
            components.Dispose();
         }

         base.Dispose( disposing );
      }

      #endregion Housekeeping


      #region Operational

      protected override void UpdateNetworkDevice()
      {
         string methodName = "::UpdateNetworkDevice";
         Debugging.TRACE_EVENT(System.Diagnostics.TraceEventType.Verbose, (ushort)Debugging.EventType.ControlMethod, className + methodName);

         TelvotecLibrary.Devices.ITelvotecBase telvotecDevice;

         // Each branch creates a different device object. Only the streamer type reads the port
         // panel; the other types use just the IP address.
         if (this.TelvotecDeviceType == TelvotecLibrary.Devices.TelvotecDeviceTypes.TELVOTEC_5000RX)
         {
            telvotecDevice = new TelvotecLibrary.Devices.TelvotecMnsDevice(TelvotecLibrary.Devices.TelvotecDeviceTypes.TELVOTEC_5000RX);
            telvotecDevice.RemoteIpAddress = this.textBoxIpAddress.IpAddress;
         }
         else if (this.TelvotecDeviceType == TelvotecLibrary.Devices.TelvotecDeviceTypes.TELVOTEC_1000RX)
         {
            telvotecDevice = new TelvotecLibrary.Devices.TelvotecMnsDevice(TelvotecLibrary.Devices.TelvotecDeviceTypes.TELVOTEC_1000RX);
            telvotecDevice.RemoteIpAddress = this.textBoxIpAddress.IpAddress;
         }
         else if (this.TelvotecDeviceType == TelvotecLibrary.Devices.TelvotecDeviceTypes.RalriTec)
         {
            TelvotecLibrary.Devices.TelvotecMnsDevice tempTelvotec = new TelvotecLibrary.Devices.TelvotecMnsDevice(TelvotecLibrary.Devices.TelvotecDeviceTypes.RalriTec);
            tempTelvotec.RemoteIpAddress = this.textBoxIpAddress.IpAddress;
            // The same control and stream ports go to both the device and its audio streamer, and
            // both web page ports are set to zero.
            tempTelvotec.RemotePort = (int)this.textBoxNumericInputControlPort.Value;
            tempTelvotec.WebPagePort = 0;
            tempTelvotec.AudioStreamer.RemotePort = (int)this.textBoxNumericInputStreamPort.Value;
            tempTelvotec.AudioStreamer.WebPagePort = 0;

            // Only a Barix streamer can be configured here; any other streamer type throws
            // NotSupportedException, and NetworkDevice is left unchanged.
            if (tempTelvotec.AudioStreamer is BarixStreamingDevice)
            {
               BarixStreamingDevice barix = tempTelvotec.AudioStreamer as BarixStreamingDevice;
               barix.ControlPort = (int)this.textBoxNumericInputControlPort.Value;
               barix.RtpStreamPort = (int)this.textBoxNumericInputStreamPort.Value;

               // Index order follows the designer items { "UDP", "TCP" }, so 0 is UDP and any
               // other index is treated as TCP.
               if (this.comboBoxProtocol.SelectedIndex == 0) // UDP
               {
                  barix.ControlNetworkProtocol = CommonLibrary.IO.NetworkProtocolType.UDP;
               }
               else // TCP as 1
               {
                  barix.ControlNetworkProtocol = CommonLibrary.IO.NetworkProtocolType.Tcp;
               }
            }
            else
            {
               throw new NotSupportedException();
            }
            telvotecDevice = tempTelvotec;
         }
         else if (this.TelvotecDeviceType == TelvotecLibrary.Devices.TelvotecDeviceTypes.TELVOTEC_450RX)
         {
            telvotecDevice = new TelvotecLibrary.Devices.TelvotecMnsDevice(TelvotecLibrary.Devices.TelvotecDeviceTypes.TELVOTEC_450RX);
            telvotecDevice.RemoteIpAddress = this.textBoxIpAddress.IpAddress;
         }
         else if (this.TelvotecDeviceType == TelvotecLibrary.Devices.TelvotecDeviceTypes.IO_Device)
         {
            // These literals must match the items the change handler loads for the I/O type. If
            // neither is selected, the method logs a warning and returns without setting
            // NetworkDevice.
            if ((string)this.comboBoxSpeakerType.SelectedItem == "Barionet")
            {
               telvotecDevice = new TelvotecLibrary.Devices.TelvotecIoDevice();
               telvotecDevice.AddDevice(TelvotecLibrary.Devices.DeviceTypes.Barionet);
            }
            else if ((string)this.comboBoxSpeakerType.SelectedItem == "WebRelay")
            {
               telvotecDevice = new TelvotecLibrary.Devices.TelvotecIoDevice();
               telvotecDevice.AddDevice(TelvotecLibrary.Devices.DeviceTypes.WebRelay);
            }
            else
            {
               Debugging.TRACE_EVENT(System.Diagnostics.TraceEventType.Warning, (ushort)Debugging.EventType.Failure, className + methodName);
               return;
            }
            telvotecDevice.RemoteIpAddress = this.textBoxIpAddress.IpAddress;
         }
         else if (this.TelvotecDeviceType == TelvotecLibrary.Devices.TelvotecDeviceTypes.TELVOTEC_Device_2)
         {
            telvotecDevice = new TelvotecLibrary.Devices.TelvotecMnsDeviceGen2();
            telvotecDevice.RemoteIpAddress = this.textBoxIpAddress.IpAddress;
         }
         else
         {
            // Any type without a branch above ends here: a warning trace, and NetworkDevice keeps
            // its previous value.
            Debugging.TRACE_EVENT(System.Diagnostics.TraceEventType.Warning, (ushort)Debugging.EventType.Failure, className + methodName);
            return;
         }

         // For an I/O device the selected item is "Barionet" or "WebRelay", which is not in the
         // speaker table, so this resolves to Unknown.
         telvotecDevice.SpeakerType = this.SpeakerType;

         // Assigning NetworkDevice hands the finished device back to the base dialog.
         this.NetworkDevice = telvotecDevice;
      }


      void initializeProperties()
      {
         string methodName = "::initializeProperties";
         Debugging.TRACE_EVENT( System.Diagnostics.TraceEventType.Verbose, (ushort)Debugging.EventType.InitializeMethod, className + methodName );

         // The help text quotes fixed port numbers, while the port fields below take their values
         // from the settings store, so the text and the fields are set independently.
         this.HelpTitle = this.Text + " Help";
         this.HelpMessage = "Enter the IP Address, control port and stream port of the TELVOTEC Audio Streamer you would like to add.";
         this.HelpMessage += " The default control port is " + 12302.ToString() +
                             " and the default stream port is " + 4040.ToString();

         this.textBoxNumericInputControlPort.Value = AudioStreamerLibrary.DataManager.Instance.SettingDefaultControlPort;
         this.textBoxNumericInputStreamPort.Value = AudioStreamerLibrary.DataManager.Instance.SettingDefaultStreamPort;
         this.buttonOk.Enabled = true;
         // Index 0 is UDP, which UpdateNetworkDevice reads as the default protocol.
         this.comboBoxProtocol.SelectedIndex = 0;

         // Both sizes are captured before the type list gets its first selection, because the
         // change handler resizes the form to one of them.
         this.sizeLarge = this.Size;
         this.sizeSmall = new Size(this.Width, this.Height - (this.panelPorts.Height + this.panelPorts.Margin.Bottom));

         // Each item is the enum name with '_' shown as ' ', for example IO_Device becomes "IO
         // Device", and TelvotecDeviceType parses it back.
         this.comboBoxTelvotecType.Items.Add(TelvotecLibrary.Devices.TelvotecDeviceTypes.TELVOTEC_5000RX.ToString().Replace('_', ' '));
         this.comboBoxTelvotecType.Items.Add(TelvotecLibrary.Devices.TelvotecDeviceTypes.TELVOTEC_1000RX.ToString().Replace('_', ' '));
         this.comboBoxTelvotecType.Items.Add(TelvotecLibrary.Devices.TelvotecDeviceTypes.RalriTec.ToString().Replace('_', ' '));
         this.comboBoxTelvotecType.Items.Add(TelvotecLibrary.Devices.TelvotecDeviceTypes.TELVOTEC_450RX.ToString().Replace('_', ' '));
         this.comboBoxTelvotecType.Items.Add(TelvotecLibrary.Devices.TelvotecDeviceTypes.IO_Device.ToString().Replace('_', ' '));
         this.comboBoxTelvotecType.Items.Add(TelvotecLibrary.Devices.TelvotecDeviceTypes.TELVOTEC_Device_2.ToString().Replace('_', ' '));
         // Selecting an item raises SelectedIndexChanged right away. TELVOTEC_Device_2 falls into
         // the handler's last branch, so the form starts small with the port panel hidden.
         this.comboBoxTelvotecType.SelectedItem = TelvotecLibrary.Devices.TelvotecDeviceTypes.TELVOTEC_Device_2.ToString().Replace('_', ' ');
         this.speakerTypeNames = new Dictionary<TelvotecLibrary.Devices.SpeakerTypes, String>();
         speakerTypeNames.Add(TelvotecLibrary.Devices.SpeakerTypes._360X_SingleStack, "360X single-stack");
         speakerTypeNames.Add(TelvotecLibrary.Devices.SpeakerTypes._360X_DoubleStack, "360X double-stack");
         speakerTypeNames.Add(TelvotecLibrary.Devices.SpeakerTypes._360X_QuadStack, "360X quad-stack");
         speakerTypeNames.Add(TelvotecLibrary.Devices.SpeakerTypes._360X_EightStack, "360X eight-stack");
         speakerTypeNames.Add(TelvotecLibrary.Devices.SpeakerTypes._360Xm_SingleStack, "360Xm single-stack");
         speakerTypeNames.Add(TelvotecLibrary.Devices.SpeakerTypes._360Xm_DoubleStack, "360Xm double-stack");
         speakerTypeNames.Add(TelvotecLibrary.Devices.SpeakerTypes._60DegHorn, "60° horn");
         speakerTypeNames.Add(TelvotecLibrary.Devices.SpeakerTypes._60DegHornDoubleStack, "60° horn double-stack");
         speakerTypeNames.Add(TelvotecLibrary.Devices.SpeakerTypes._1000RX, "1000RX");
         speakerTypeNames.Add(TelvotecLibrary.Devices.SpeakerTypes._500RX, "500RX");
         speakerTypeNames.Add(TelvotecLibrary.Devices.SpeakerTypes.RXL, "RXL");
         speakerTypeNames.Add(TelvotecLibrary.Devices.SpeakerTypes.Unknown, "unknown");

         // Fills the speaker list from the table just built and selects 360X double-stack.
         initializeSpeakerTypes();
      }

      void initializeSpeakerTypes()
      {
         string methodName = "::initializeSpeakerTypes";
         Debugging.TRACE_EVENT(System.Diagnostics.TraceEventType.Verbose, (ushort)Debugging.EventType.ControlMethod, className + methodName);

         // Clearing first lets the change handler call this again without duplicating items.
         this.comboBoxSpeakerType.Items.Clear();

         foreach (KeyValuePair<TelvotecLibrary.Devices.SpeakerTypes, string> speakerType in speakerTypeNames)
         {
            this.comboBoxSpeakerType.Items.Add(speakerType.Value);
         }

         // The property setter maps this value to the display string "360X double-stack" and
         // selects it.
         this.SpeakerType = TelvotecLibrary.Devices.SpeakerTypes._360X_DoubleStack;
      }

      /// <summary>
      /// The label text records which list is currently loaded, and a list is rebuilt only when the
      /// label shows the other kind. If the resource string is exactly "Speaker Type", switching
      /// between two speaker-type devices keeps the current selection. Otherwise each switch
      /// reloads the list and resets it to 360X double-stack.
      /// </summary>
      private void comboBoxTelvotecType_SelectedIndexChanged(object sender, EventArgs e)
      {
         string methodName = "::comboBoxTelvotecType_SelectedIndexChanged";
         Debugging.TRACE_EVENT(System.Diagnostics.TraceEventType.Verbose, (ushort)Debugging.EventType.ControlMethod, className + methodName);

         if (this.TelvotecDeviceType == TelvotecLibrary.Devices.TelvotecDeviceTypes.RalriTec)
         {
            // Only the streamer type shows the ports, so only it restores the full designed
            // height.
            this.Size = this.sizeLarge;
            this.panelPorts.Visible = true;
            
            if(this.labelSpeakerType.Text != "Speaker Type")
            {
               this.labelSpeakerType.Text = StringResourceManager.Instance.SpeakerType;
               initializeSpeakerTypes();
            }
         }
         else if (this.TelvotecDeviceType == TelvotecLibrary.Devices.TelvotecDeviceTypes.IO_Device)
         {
            this.Size = this.sizeSmall;
            this.panelPorts.Visible = false;
            if (this.labelSpeakerType.Text != "I/O Type")
            {
               this.labelSpeakerType.Text = StringResourceManager.Instance.IoType;

               // Replaces the speaker models with the two I/O kinds whose exact strings
               // UpdateNetworkDevice compares against.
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
            if (this.labelSpeakerType.Text != "Speaker Type")
            {
               this.labelSpeakerType.Text = StringResourceManager.Instance.SpeakerType;
               initializeSpeakerTypes();
            }
         }
      }

      #endregion Operational

      #region Designer

      /// <summary>
      /// Builds the port panel, holding the control port, protocol and stream port, below the type
      /// and speaker lists. Both port fields accept whole numbers from 0 to 65535. The type list's
      /// change event is hooked here, so it also fires for the selection made later in
      /// initializeProperties.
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
         this.PanelMain.SuspendLayout();
         this.panelPorts.SuspendLayout();
         this.SuspendLayout();

         // 
         // textBoxIpAddress
         // 
         this.textBoxIpAddress.Location = new System.Drawing.Point(86, 12);
         this.textBoxIpAddress.Margin = new System.Windows.Forms.Padding(3);

         // 
         // buttonOk
         // 
         this.buttonOk.Location = new System.Drawing.Point(55, 182);
         this.buttonOk.TabIndex = 6;

         // 
         // buttonCancel
         // 
         this.buttonCancel.Location = new System.Drawing.Point(138, 182);
         this.buttonCancel.TabIndex = 0;

         // 
         // labelIpAddress
         // 
         this.labelIpAddress.Location = new System.Drawing.Point(9, 15);
         this.labelIpAddress.TabIndex = 1;

         // 
         // PanelMain
         // 
         this.PanelMain.Controls.Add(this.comboBoxSpeakerType);
         this.PanelMain.Controls.Add(this.labelSpeakerType);
         this.PanelMain.Controls.Add(this.comboBoxTelvotecType);
         this.PanelMain.Controls.Add(this.labelTelvotecType);
         this.PanelMain.Controls.Add(this.panelPorts);
         this.PanelMain.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
         this.PanelMain.Size = new System.Drawing.Size(221, 213);
         this.PanelMain.Controls.SetChildIndex(this.panelPorts, 0);
         this.PanelMain.Controls.SetChildIndex(this.labelIpAddress, 0);
         this.PanelMain.Controls.SetChildIndex(this.buttonOk, 0);
         this.PanelMain.Controls.SetChildIndex(this.buttonCancel, 0);
         this.PanelMain.Controls.SetChildIndex(this.textBoxIpAddress, 0);
         this.PanelMain.Controls.SetChildIndex(this.labelTelvotecType, 0);
         this.PanelMain.Controls.SetChildIndex(this.comboBoxTelvotecType, 0);
         this.PanelMain.Controls.SetChildIndex(this.labelSpeakerType, 0);
         this.PanelMain.Controls.SetChildIndex(this.comboBoxSpeakerType, 0);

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
         this.textBoxNumericInputControlPort.Location = new System.Drawing.Point(80, 0);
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
         this.textBoxNumericInputStreamPort.Location = new System.Drawing.Point(80, 53);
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
         this.comboBoxProtocol.Items.AddRange(new object[] { "UDP", "TCP" });
         this.comboBoxProtocol.Location = new System.Drawing.Point(80, 26);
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
         this.panelPorts.Location = new System.Drawing.Point(6, 92);
         this.panelPorts.Name = "panelPorts";
         this.panelPorts.Size = new System.Drawing.Size(212, 76);
         this.panelPorts.TabIndex = 5;

         // 
         // comboBoxTelvotecType
         // 
         this.comboBoxTelvotecType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.comboBoxTelvotecType.FormattingEnabled = true;
         this.comboBoxTelvotecType.ItemHeight = 13;
         this.comboBoxTelvotecType.Location = new System.Drawing.Point(86, 38);
         this.comboBoxTelvotecType.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
         this.comboBoxTelvotecType.Name = "comboBoxTelvotecType";
         this.comboBoxTelvotecType.Size = new System.Drawing.Size(128, 21);
         this.comboBoxTelvotecType.TabIndex = 8;
         this.comboBoxTelvotecType.SelectedIndexChanged += new System.EventHandler(this.comboBoxTelvotecType_SelectedIndexChanged);

         // 
         // labelTelvotecType
         // 
         this.labelTelvotecType.AutoSize = true;
         this.labelTelvotecType.Location = new System.Drawing.Point(6, 41);
         this.labelTelvotecType.Name = "labelTelvotecType";
         this.labelTelvotecType.Size = new System.Drawing.Size(63, 13);
         this.labelTelvotecType.TabIndex = 7;
         this.labelTelvotecType.Text = StringResourceManager.Instance.TELVOTECType;

         // 
         // labelSpeakerType
         // 
         this.labelSpeakerType.AutoSize = true;
         this.labelSpeakerType.Location = new System.Drawing.Point(6, 68);
         this.labelSpeakerType.Name = "labelSpeakerType";
         this.labelSpeakerType.Size = new System.Drawing.Size(74, 13);
         this.labelSpeakerType.TabIndex = 9;
         this.labelSpeakerType.Text = StringResourceManager.Instance.SpeakerType;

         // 
         // comboBoxSpeakerType
         // 
         this.comboBoxSpeakerType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.comboBoxSpeakerType.FormattingEnabled = true;
         this.comboBoxSpeakerType.Location = new System.Drawing.Point(86, 65);
         this.comboBoxSpeakerType.Name = "comboBoxSpeakerType";
         this.comboBoxSpeakerType.Size = new System.Drawing.Size(128, 21);
         this.comboBoxSpeakerType.TabIndex = 10;

         // 
         // FormAddNewRalriTec
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.ClientSize = new System.Drawing.Size(221, 213);
         this.Name = className;
         this.Text = StringResourceManager.Instance.AddNewTELVOTEC;

         this.PanelMain.ResumeLayout(false);
         this.PanelMain.PerformLayout();
         this.panelPorts.ResumeLayout(false);
         this.panelPorts.PerformLayout();
         this.ResumeLayout(false);
      }

      /// <summary>Required designer variable.</summary>
      private System.ComponentModel.IContainer components;

      private System.Windows.Forms.Label labelStreamPort;
      private System.Windows.Forms.Label labelPort;
      private CommonControls.Components.TextBoxNumericInput textBoxNumericInputControlPort;
      private CommonControls.Components.TextBoxNumericInput textBoxNumericInputStreamPort;
      /// <summary>
      /// Item order matters: UpdateNetworkDevice reads index 0 as UDP and any other index as TCP.
      /// </summary>
      private System.Windows.Forms.ComboBox comboBoxProtocol;
      private System.Windows.Forms.Label labelProtocol;
      /// <summary>
      /// Its height, plus its bottom margin, is the difference between the large and small form
      /// sizes.
      /// </summary>
      private System.Windows.Forms.Panel panelPorts;
      private System.Windows.Forms.ComboBox comboBoxTelvotecType;
      private System.Windows.Forms.Label labelTelvotecType;
      private System.Windows.Forms.Label labelSpeakerType;
      private System.Windows.Forms.ComboBox comboBoxSpeakerType;

      #endregion Designer

      #endregion Methods
   }
}
