/*
 * Provides a tabbed debug page for a Telvotec device, grouping amplifier, mass-notification
 * volume, audio-streamer and I/O controls with two buttons that open modeless console and
 * event-viewer windows. The Enable, Disable and HandleDeviceChanged overrides use the current
 * device's capabilities, type and connection state to decide which amplifier and streamer panels
 * are shown and usable. Credentials start from application settings and are replaced by those of
 * the device's mass notifier when the device changes. The help text is rebuilt from its template
 * each time. Each child window is created on first click, reused while open, and disposed and
 * forgotten when it closes.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using CommonLibrary;
using TelvotecLibrary.Devices;
using TelvotecControls.UserControls;

namespace RalriTec.UserControls
{
    /// <summary>
    /// The two child-window references and the credential pair are state shared between the click
    /// handlers, form_FormClosed, HandleDeviceChanged and Dispose.
    /// </summary>
    public class TelvotecUserControlToolsDebug : TelvotecUserControl 
    {
        private const string className = "TelvotecUserControlToolsDebug";
        //
        private const string HELP_TITLE = "TELVOTEC Debug Help";
        /// <summary>
        /// Template holding the %username and %password placeholders; it is never modified, so the
        /// constructor and HandleDeviceChanged always substitute into a fresh copy.
        /// </summary>
        private const string HELP_MESSAGE = ""
            + @"Telnet: Open a telnet session to the mass notification controller (IGEP)." + "\r\n"
            + @"     username: %username" + "\r\n"
            + @"     password: %password" + "\r\n"
            + @"     commands:" + "\r\n"
            + @"          /home/telvotec/mnsd -s: launches the mnsd process with message logging." + "\r\n"
            + "\r\n";
        //
        private TelvotecControls.Forms.EventLoggerFormViewer eventLoggerFormViewer = null;
        /// <summary>
        /// Null whenever no console window is open; the click handler, form_FormClosed,
        /// HandleDeviceChanged and dispose all rely on that to tell an open window from none.
        /// </summary>
        private TelvotecControls.Forms.TelvotecDeviceDialogMessageConsole controlDeviceDialogMessageConsoleTelvotec = null;
        //
        private string username = null;
        /// <summary>
        /// Together with username, these are the last credentials substituted into HelpMessage;
        /// HandleDeviceChanged compares against them to decide whether the help text must be
        /// rebuilt.
        /// </summary>
        private string password = null;
        //
        private System.ComponentModel.IContainer components = null;
        //
        #region properties
        //
        [System.ComponentModel.Description("The help message for the user control")]
        [System.ComponentModel.Category("Values")]
        [System.ComponentModel.DefaultValue("")]
        public string HelpMessage { get; private set; }
        [System.ComponentModel.Description("The help title for the user control")]
        [System.ComponentModel.Category("Values")]
        [System.ComponentModel.DefaultValue("")]
        public string HelpTitle { get; private set; }
        /// <summary>
        /// Null when the current device does not implement ITelvotecMnsDevice, because the as cast
        /// yields null instead of throwing; HandleDeviceChanged then keeps the credentials it
        /// already has.
        /// </summary>
        protected ITelvotecMnsDevice TelvotecMns
        {
            get
            {
                return TelvotecDevice as ITelvotecMnsDevice;
            }
        }
        //
        #endregion //properties

        #region constructor
        public TelvotecUserControlToolsDebug()
        {
            String TRACE_HEADER = "::TelvotecUserControlToolsDebug";
            //
            Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + TRACE_HEADER);
            //
            this.InitializeComponent();
            //
            this.username = MassNotificationLibrary.DataManager.Instance.SettingDefaultUserName;
            // Seeds the credentials from the application's default settings so the help text is
            // filled in before any device with a mass notifier is assigned.
            this.password = MassNotificationLibrary.DataManager.Instance.SettingDefaultPassword;
            //
            this.HelpTitle = HELP_TITLE;
            this.HelpMessage = HELP_MESSAGE;
            // If a setting is null, String.Replace with a null replacement removes the placeholder
            // instead of throwing.
            this.HelpMessage=this.HelpMessage.Replace("%username",this.username);
            this.HelpMessage=this.HelpMessage.Replace("%password",this.password);
            //
            this.audioAmplifierUserControlVolumeControlUpDown.Title = "Amplifier Volume";
        }
        #endregion //constructor
        //
        #region UserControlBase overrides
        //
        public override void Disable()
        {
            // Disables all four device panels first, then decides visibility separately, so a
            // panel for hardware the device has stays shown but greyed out; the Console and Events
            // buttons are not touched here.
            String TRACE_HEADER = "::Disable";
            //
            Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + TRACE_HEADER);
            //
            this.SetControlEnableState(this.audioAmplifierUserControlRegisters0, false);
            this.SetControlEnableState(this.audioAmplifierUserControlRegisters1, false);
            this.SetControlEnableState(this.audioAmplifierUserControlSpeakerArray, false);
            this.SetControlEnableState(this.barixUserControlVolumeControl, false);
            //
            if ((this.TelvotecDevice == null) ||	
                (!this.TelvotecDevice.HasAudioAmplifier) ||
                (this.TelvotecDevice.TelvotecType == TelvotecDeviceTypes.Mac))
            {
                // Amplifier panels are hidden with no device, no amplifier, or a Mac-type device,
                // so a Mac-type device never shows them even if it reports an amplifier.
                this.SetControlVisibleState(this.audioAmplifierUserControlRegisters0,false);
                this.SetControlVisibleState(this.audioAmplifierUserControlRegisters1,false);
                this.SetControlVisibleState(this.audioAmplifierUserControlSpeakerArray,false);
            }
            else
            {
                // Reached only when a device with an amplifier is present and is not Mac-type.
                this.SetControlVisibleState(this.audioAmplifierUserControlRegisters0,true);
                this.SetControlVisibleState(this.audioAmplifierUserControlRegisters1,true);
                this.SetControlVisibleState(this.audioAmplifierUserControlSpeakerArray,true);
            }

            if ((this.TelvotecDevice == null) ||	
                (!this.TelvotecDevice.HasAudioStreamer))
            {
                // Streamer volume is hidden with no device or no audio streamer; unlike the
                // amplifier check, the device type plays no part here.
                this.SetControlVisibleState(this.barixUserControlVolumeControl,false);
            }
            else
            {
                this.SetControlVisibleState(this.barixUserControlVolumeControl,true);
            }
        }

        /// <summary>
        /// Unlike Disable, visibility here also depends on the connection: with no device or a
        /// NotConnected one, all four panels are hidden regardless of capability.
        /// </summary>
        public override void Enable()
        {
            String TRACE_HEADER = "::Enable";
            //
            Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + TRACE_HEADER);
            //
            if ((this.TelvotecDevice == null) ||	
                (this.TelvotecDevice.NotConnected))
            {
                this.SetControlVisibleState(this.audioAmplifierUserControlRegisters0, false);
                this.SetControlVisibleState(this.audioAmplifierUserControlRegisters1, false);
                this.SetControlVisibleState(this.audioAmplifierUserControlSpeakerArray, false);
                //
                this.SetControlVisibleState(this.barixUserControlVolumeControl, false);
            }
            else
            {
                if ((this.TelvotecDevice.HasAudioAmplifier) && (this.TelvotecDevice.TelvotecType != TelvotecDeviceTypes.Mac))
                {
                    this.SetControlVisibleState(this.audioAmplifierUserControlRegisters0, true);
                    this.SetControlVisibleState(this.audioAmplifierUserControlRegisters1, true);
                    this.SetControlVisibleState(this.audioAmplifierUserControlSpeakerArray, true);
                    this.SetControlEnableState(this.audioAmplifierUserControlRegisters0, true);
                    this.SetControlEnableState(this.audioAmplifierUserControlRegisters1, true);
                    this.SetControlEnableState(this.audioAmplifierUserControlSpeakerArray, true);
                }
                else
                {
                    // Hidden panels keep whatever enabled state they had; only their visibility
                    // changes on this path.
                    this.SetControlVisibleState(this.audioAmplifierUserControlRegisters0, false);
                    this.SetControlVisibleState(this.audioAmplifierUserControlRegisters1, false);
                    this.SetControlVisibleState(this.audioAmplifierUserControlSpeakerArray, false);
                }
                //
                if (this.TelvotecDevice.HasAudioStreamer)
                {
                    this.SetControlVisibleState(this.barixUserControlVolumeControl, true);
                    // The streamer panel can be visible yet disabled, for example on a connected
                    // device whose AudioStreamerConnected is false.
                    if(this.TelvotecDevice.AudioStreamerConnected)
                    {
                        this.SetControlEnableState(this.barixUserControlVolumeControl, true);
                    }
                    else
                    {
                        this.SetControlEnableState(this.barixUserControlVolumeControl, false);
                    }
                }
                else
                {
                    this.SetControlVisibleState(this.barixUserControlVolumeControl, false);
                }
            }
        }

        /// <summary>
        /// Credentials are taken from the mass notifier only when the device is an MNS device that
        /// has one; otherwise the previous values are kept, and at first these are the settings
        /// defaults.
        /// </summary>
        protected override void HandleDeviceChanged()
        {
            String TRACE_HEADER = "::HandleDeviceChanged";
            //
            Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + TRACE_HEADER);
            //
            bool changed = false;
            //
            if (this.TelvotecMns != null)
            {
                if (this.TelvotecMns.HasMassNotifier)
                {
                    MassNotificationLibrary.Devices.IMassNotificationDevice massNotifier = this.TelvotecMns.MassNotifier;
                    // Each credential is compared separately, so the help text is rebuilt when at
                    // least one of them actually differs and left alone otherwise.
                    if (this.username != massNotifier.Username)
                    {
                        this.username = massNotifier.Username;
                        changed = true;
                    }
                    if (this.password != massNotifier.Password)
                    {
                        this.password = massNotifier.Password;
                        changed = true;
                    }
                }
            }
            if (changed)
            {
                // Substitutes into the untouched template rather than the current HelpMessage,
                // whose placeholders were already replaced; after the constructor has inserted the
                // default user, HelpMessage contains no %username for a new value to replace.
                this.HelpMessage=HELP_MESSAGE.Replace("%username",this.username);
                this.HelpMessage=this.HelpMessage.Replace("%password",this.password);
            }
            //
            base.HandleDeviceChanged();
            //
            if (this.controlDeviceDialogMessageConsoleTelvotec != null)
            {
                // An already open console is pointed at the current device; a console opened later
                // reads the device in the click handler instead.
                this.controlDeviceDialogMessageConsoleTelvotec.Device = this.Telvotec;
            }
            //
        }
		
        /// <summary>
        /// Sizes PanelMain to fill the client area above the bottom-anchored buttons. With a client
        /// height of 565, zero bottom padding, a vertical margin of 6 and the 23-pixel console
        /// button, the panel gets 565 - (0 + 6 + 23) = 536, the designer height. The null check
        /// covers layout passes that run before the controls exist.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs e)
		{
            String TRACE_HEADER = "::OnLayout";
			//
			Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + TRACE_HEADER);
			//
			base.OnLayout(e);
            //
            if ((this.PanelMain==null)||(this.buttonConsole==null))
                return;
            //
            this.PanelMain.Height=this.ClientRectangle.Height - (this.Padding.Bottom + this.PanelMain.Margin.Vertical + this.buttonConsole.Height);
		}
		
        /// <summary>
        /// Each time the control becomes visible, it asks HandleDevicePropertyChanged to refresh
        /// with an empty property name; becoming hidden does nothing beyond the base handling.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            String TRACE_HEADER = "::OnVisibleChanged";
            //
            CommonLibrary.Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + TRACE_HEADER);
            //
            base.OnVisibleChanged(e);
            //
            if (this.Visible == false)
            {
                return;
            }
            //
            this.HandleDevicePropertyChanged(String.Empty);
        }		
        //
        #endregion //UserControlBase overrides
        //
        #region private methods
        //
        private void dispose()
        {
            // Called from Dispose(bool) after the base disposal; closes and disposes a console
            // window if one is open.
            String TRACE_HEADER = "::dispose";
            //
            Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + TRACE_HEADER);
            //
            // lets free up memory if we can
            if ((this.controlDeviceDialogMessageConsoleTelvotec != null) && (!this.controlDeviceDialogMessageConsoleTelvotec.IsDisposed))
            {
                // Close can raise FormClosed, whose handler disposes this form and clears the
                // field, which is why the field is checked for null again below.
                this.controlDeviceDialogMessageConsoleTelvotec.Close();
            }
            //
            if (this.controlDeviceDialogMessageConsoleTelvotec != null)
            {
                // Covers a console whose closing did not pass through form_FormClosed and so still
                // holds a reference here.
                this.controlDeviceDialogMessageConsoleTelvotec.Dispose();
                this.controlDeviceDialogMessageConsoleTelvotec = null;
            }
        }
        //
        private void setControlEnableState(Control control, bool state)
        {
            String TRACE_HEADER = "::setControlEnableState";
            //
            Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + TRACE_HEADER);
            //
            if (control is TabControl)
            {
                foreach (TabPage tabPage in (control as TabControl).TabPages)
                {
                    foreach (Control childControl in tabPage.Controls)
                    {
                        setControlEnableState(childControl, state);
                    }
                }
            }
            else if(control is Panel)
            {
                foreach (Control childControl in (control as Panel).Controls)
                {
                    setControlEnableState(childControl, state);
                }
            }
            else if (control is CommonControls.UserControls.UserControlBase)
            {
                CommonControls.UserControls.UserControlBase userControl = control as CommonControls.UserControls.UserControlBase;
                if (state)
                {
                    userControl.Enable();
                }
                else
                {
                    userControl.Disable();
                }
            }
            else
            {
                if (control == this.buttonConsole)
                {
                    this.SetControlEnableState(control, true);
                }
                else
                {
                    this.SetControlEnableState(control, state);
                }
            }
        }
        //
        #region event handlers
        private void buttonConsoleTelvotec_Click(object sender, EventArgs e)
        {
            // Keeps at most one console. The first click builds and shows it, and later clicks
            // while it is open only bring it to front. form_FormClosed clears the field, so the
            // next click builds a fresh one.
            const String TRACE_HEADER = "::buttonConsoleTelvotec_Click";
            //
            CommonLibrary.Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + TRACE_HEADER);
            //
            if (this.controlDeviceDialogMessageConsoleTelvotec == null)
            {
                #region initialize control
                this.controlDeviceDialogMessageConsoleTelvotec = new TelvotecControls.Forms.TelvotecDeviceDialogMessageConsole();
                this.controlDeviceDialogMessageConsoleTelvotec.Text = "TELVOTEC Debug Console";
                this.controlDeviceDialogMessageConsoleTelvotec.Device = this.Telvotec;
                // With no device, or a type not listed below, every Log flag keeps the form's own
                // default.
                if(this.Telvotec!=null)
                {
                    if (this.Telvotec.TelvotecType == TelvotecDeviceTypes.Mac)
                    {
                        // Mac-type devices turn off five log categories and leave LogMns and
                        // LogRouter at the form's defaults.
                        this.controlDeviceDialogMessageConsoleTelvotec.LogAudioAmplifier = false;
                        this.controlDeviceDialogMessageConsoleTelvotec.LogCameraController = false;
                        this.controlDeviceDialogMessageConsoleTelvotec.LogLaser = false;
                        this.controlDeviceDialogMessageConsoleTelvotec.LogMaxaBeam = false;
                        this.controlDeviceDialogMessageConsoleTelvotec.LogPanTilt = false;
                    }
                    else if (this.Telvotec.TelvotecType == TelvotecDeviceTypes.Titus)
                    {
                        // Titus turns off all seven listed categories, the same set as Serrano
                        // below.
                        this.controlDeviceDialogMessageConsoleTelvotec.LogAudioAmplifier = false;
                        this.controlDeviceDialogMessageConsoleTelvotec.LogCameraController = false;
                        this.controlDeviceDialogMessageConsoleTelvotec.LogLaser = false;
                        this.controlDeviceDialogMessageConsoleTelvotec.LogMaxaBeam = false;
                        this.controlDeviceDialogMessageConsoleTelvotec.LogMns = false;
                        this.controlDeviceDialogMessageConsoleTelvotec.LogPanTilt = false;
                        this.controlDeviceDialogMessageConsoleTelvotec.LogRouter = false;
                    }
                    else if (this.Telvotec.TelvotecType == TelvotecDeviceTypes.Serrano)
                    {
                        this.controlDeviceDialogMessageConsoleTelvotec.LogAudioAmplifier = false;
                        this.controlDeviceDialogMessageConsoleTelvotec.LogCameraController = false;
                        this.controlDeviceDialogMessageConsoleTelvotec.LogLaser = false;
                        this.controlDeviceDialogMessageConsoleTelvotec.LogMaxaBeam = false;
                        this.controlDeviceDialogMessageConsoleTelvotec.LogMns = false;
                        this.controlDeviceDialogMessageConsoleTelvotec.LogPanTilt = false;
                        this.controlDeviceDialogMessageConsoleTelvotec.LogRouter = false;
                    }
                    else if (this.Telvotec.TelvotecType == TelvotecDeviceTypes.Bruin)
                    {
                        this.controlDeviceDialogMessageConsoleTelvotec.LogAudioAmplifier=false;
                        this.controlDeviceDialogMessageConsoleTelvotec.LogCameraController=false;
                        this.controlDeviceDialogMessageConsoleTelvotec.LogLaser=false;
                        this.controlDeviceDialogMessageConsoleTelvotec.LogMaxaBeam=false;
                        this.controlDeviceDialogMessageConsoleTelvotec.LogMns=false;
                        this.controlDeviceDialogMessageConsoleTelvotec.LogPanTilt=false;
                        // Bruin differs from Titus and Serrano only in turning router logging on.
                        this.controlDeviceDialogMessageConsoleTelvotec.LogRouter=true;
                    }
                }
                //
                // control events
                this.controlDeviceDialogMessageConsoleTelvotec.FormClosed += new System.Windows.Forms.FormClosedEventHandler(form_FormClosed);
                // Owning the console by the parent form keeps it above that form and closes it
                // along with it, which in turn runs form_FormClosed. If the control is not yet on
                // a form, FindForm returns null and the console is unowned.
                this.controlDeviceDialogMessageConsoleTelvotec.Owner = this.FindForm();
                #endregion //initialize control
                //
                this.SetChildFormStartPosition(this.controlDeviceDialogMessageConsoleTelvotec);
                // Show is modeless, so the handler returns at once and the debug page stays usable
                // while the console is open.
                this.controlDeviceDialogMessageConsoleTelvotec.Show();
            }
            else
            {
                // Reuses the open window instead of creating a second one.
                this.controlDeviceDialogMessageConsoleTelvotec.BringToFront();
            }
        }

        /// <summary>
        /// Follows the same single-instance pattern as the console button, without device-specific
        /// setup, since the event viewer is not given a device here.
        /// </summary>
        private void buttonEvents_Click(object sender, EventArgs e)
        {
            const String TRACE_HEADER = "::buttonEvents_Click";
            //
            CommonLibrary.Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + TRACE_HEADER);
            //
            if (this.eventLoggerFormViewer == null)
            {
                #region initialize control
                this.eventLoggerFormViewer = new TelvotecControls.Forms.EventLoggerFormViewer();
                this.eventLoggerFormViewer.Text = "TELVOTEC Debug Console";
                //
                // control events
                this.eventLoggerFormViewer.FormClosed += new System.Windows.Forms.FormClosedEventHandler(form_FormClosed);
                this.eventLoggerFormViewer.Owner = this.FindForm();
                #endregion //initialize control
                //
                this.SetChildFormStartPosition(this.eventLoggerFormViewer);
                this.eventLoggerFormViewer.Show();
            }
            else
            {
                this.eventLoggerFormViewer.BringToFront();
            }
        }

        //
        private void form_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Shared by both child windows. The sender's identity decides which field is disposed
            // and reset, so the matching button creates a new window next time. A sender matching
            // neither field is ignored.
            String TRACE_HEADER = "::form_FormClosed";
            //
            CommonLibrary.Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + TRACE_HEADER);
            //
            if(sender==null)
                return;
            //
            // lets free up memory if we can
            if (sender == this.controlDeviceDialogMessageConsoleTelvotec)
            {
                // lets free up memory if we can
                this.controlDeviceDialogMessageConsoleTelvotec.Dispose();
                // Clearing the reference after Dispose is what lets the click handler,
                // HandleDeviceChanged and dispose tell that no console is open.
                this.controlDeviceDialogMessageConsoleTelvotec = null;
            }
            else if(sender==this.eventLoggerFormViewer)
            {
                // lets free up memory if we can
                this.eventLoggerFormViewer.Dispose();
                this.eventLoggerFormViewer = null;
            }
        }
        //
        #endregion //event handlers
        //
        #endregion //private methods
        //
        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes designer components, then the base control, then any open console through
            // dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            //
            base.Dispose(disposing);
            //
            this.dispose();
        }
        //
        private void InitializeComponent()
        {
            this.flowLayoutPanelIgep = new System.Windows.Forms.FlowLayoutPanel();
            this.audioAmplifierUserControlVolumeControlUpDown = new AudioAmplifierControls.UserControls.AudioAmplifierUserControlVolumeControlUpDown();
            this.massNotificationUserControlVolumePercent = new MassNotificationControls.UserControls.MassNotificationUserControlVolumePercent();
            this.audioAmplifierUserControlSpeakerArray = new AudioAmplifierControls.UserControls.AudioAmplifierUserControlSpeakerArray();
            this.audioAmplifierUserControlRegisters0 = new AudioAmplifierControls.UserControls.AudioAmplifierUserControlRegisters();
            this.audioAmplifierUserControlRegisters1 = new AudioAmplifierControls.UserControls.AudioAmplifierUserControlRegisters();
            this.buttonConsole = new System.Windows.Forms.Button();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPageIgep = new System.Windows.Forms.TabPage();
            this.tabPageBarix = new System.Windows.Forms.TabPage();
            this.barixCustomTelvotecFirmwareControllerUserControlTools = new AudioStreamerControls.UserControls.BarixCustomTelvotecFirmwareControllerUserControlTools();
            this.barixUserControlVolumeControl = new AudioStreamerControls.UserControls.BarixUserControlVolumeControl();
            this.tabPageIoDevice = new System.Windows.Forms.TabPage();
            this.barionetUserControlIo = new IoDeviceControls.UserControls.BarionetUserControlIo();
            this.buttonEvents = new System.Windows.Forms.Button();
            this.PanelMain.SuspendLayout();
            this.flowLayoutPanelIgep.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.tabPageIgep.SuspendLayout();
            this.tabPageBarix.SuspendLayout();
            this.tabPageIoDevice.SuspendLayout();
            this.SuspendLayout();
            // 
            // PanelMain
            // 
            this.PanelMain.Controls.Add(this.tabControl);
            this.PanelMain.Dock = System.Windows.Forms.DockStyle.Top;
            this.PanelMain.Size = new System.Drawing.Size(460, 536);
            // 
            // flowLayoutPanelIgep
            // 
            this.flowLayoutPanelIgep.Controls.Add(this.audioAmplifierUserControlVolumeControlUpDown);
            this.flowLayoutPanelIgep.Controls.Add(this.massNotificationUserControlVolumePercent);
            this.flowLayoutPanelIgep.Controls.Add(this.audioAmplifierUserControlSpeakerArray);
            this.flowLayoutPanelIgep.Controls.Add(this.audioAmplifierUserControlRegisters0);
            this.flowLayoutPanelIgep.Controls.Add(this.audioAmplifierUserControlRegisters1);
            this.flowLayoutPanelIgep.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanelIgep.Location = new System.Drawing.Point(3, 3);
            this.flowLayoutPanelIgep.Name = "flowLayoutPanelIgep";
            this.flowLayoutPanelIgep.Size = new System.Drawing.Size(446, 504);
            this.flowLayoutPanelIgep.TabIndex = 0;
            // 
            // audioAmplifierUserControlVolumeControlUpDown
            // 
            this.audioAmplifierUserControlVolumeControlUpDown.AudioLevelLimitVisible = false;
            this.audioAmplifierUserControlVolumeControlUpDown.BackColor = System.Drawing.Color.Transparent;
            this.audioAmplifierUserControlVolumeControlUpDown.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.audioAmplifierUserControlVolumeControlUpDown.Location = new System.Drawing.Point(1, 1);
            this.audioAmplifierUserControlVolumeControlUpDown.Margin = new System.Windows.Forms.Padding(1);
            this.audioAmplifierUserControlVolumeControlUpDown.MinimumSize = new System.Drawing.Size(444, 88);
            this.audioAmplifierUserControlVolumeControlUpDown.Name = "audioAmplifierUserControlVolumeControlUpDown";
            this.audioAmplifierUserControlVolumeControlUpDown.Size = new System.Drawing.Size(444, 88);
            this.audioAmplifierUserControlVolumeControlUpDown.SplLevelVisible = false;
            this.audioAmplifierUserControlVolumeControlUpDown.TabIndex = 0;
            this.audioAmplifierUserControlVolumeControlUpDown.Title = "Amplifier Volume";
            // 
            // massNotificationUserControlVolumePercent
            // 
            this.massNotificationUserControlVolumePercent.BackColor = System.Drawing.Color.Transparent;
            this.massNotificationUserControlVolumePercent.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.massNotificationUserControlVolumePercent.Location = new System.Drawing.Point(1, 91);
            this.massNotificationUserControlVolumePercent.Margin = new System.Windows.Forms.Padding(1);
            this.massNotificationUserControlVolumePercent.MinimumSize = new System.Drawing.Size(433, 88);
            this.massNotificationUserControlVolumePercent.Name = "massNotificationUserControlVolumePercent";
            this.massNotificationUserControlVolumePercent.Size = new System.Drawing.Size(444, 88);
            this.massNotificationUserControlVolumePercent.TabIndex = 1;
            this.massNotificationUserControlVolumePercent.Title = "IGEP Volume";
            // 
            // audioAmplifierUserControlSpeakerArray
            // 
            this.audioAmplifierUserControlSpeakerArray.AutoSize = true;
            this.audioAmplifierUserControlSpeakerArray.BackColor = System.Drawing.Color.Transparent;
            this.audioAmplifierUserControlSpeakerArray.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.audioAmplifierUserControlSpeakerArray.Location = new System.Drawing.Point(1, 181);
            this.audioAmplifierUserControlSpeakerArray.Margin = new System.Windows.Forms.Padding(1);
            this.audioAmplifierUserControlSpeakerArray.MinimumSize = new System.Drawing.Size(140, 181);
            this.audioAmplifierUserControlSpeakerArray.Name = "audioAmplifierUserControlSpeakerArray";
            this.audioAmplifierUserControlSpeakerArray.Size = new System.Drawing.Size(140, 181);
            this.audioAmplifierUserControlSpeakerArray.TabIndex = 2;
            // 
            // audioAmplifierUserControlRegisters0
            // 
            this.audioAmplifierUserControlRegisters0.BackColor = System.Drawing.Color.Transparent;
            this.audioAmplifierUserControlRegisters0.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.audioAmplifierUserControlRegisters0.Location = new System.Drawing.Point(143, 181);
            this.audioAmplifierUserControlRegisters0.Margin = new System.Windows.Forms.Padding(1);
            this.audioAmplifierUserControlRegisters0.Name = "audioAmplifierUserControlRegisters0";
            this.audioAmplifierUserControlRegisters0.Size = new System.Drawing.Size(150, 181);
            this.audioAmplifierUserControlRegisters0.TabIndex = 3;
            // 
            // audioAmplifierUserControlRegisters1
            // 
            this.audioAmplifierUserControlRegisters1.AmplifierNumber = ((AudioAmplifierLibrary.Devices.AudioAmplifierNumberType)(1));
            this.audioAmplifierUserControlRegisters1.BackColor = System.Drawing.Color.Transparent;
            this.audioAmplifierUserControlRegisters1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.audioAmplifierUserControlRegisters1.Location = new System.Drawing.Point(295, 181);
            this.audioAmplifierUserControlRegisters1.Margin = new System.Windows.Forms.Padding(1);
            this.audioAmplifierUserControlRegisters1.Name = "audioAmplifierUserControlRegisters1";
            this.audioAmplifierUserControlRegisters1.Size = new System.Drawing.Size(150, 181);
            this.audioAmplifierUserControlRegisters1.TabIndex = 4;
            // 
            // buttonConsole
            // 
            this.buttonConsole.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonConsole.Location = new System.Drawing.Point(382, 539);
            this.buttonConsole.Name = "buttonConsole";
            this.buttonConsole.Size = new System.Drawing.Size(75, 23);
            this.buttonConsole.TabIndex = 1;
            this.buttonConsole.Text = "Console";
            this.buttonConsole.UseVisualStyleBackColor = true;
            this.buttonConsole.Click += new System.EventHandler(this.buttonConsoleTelvotec_Click);
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabPageIgep);
            this.tabControl.Controls.Add(this.tabPageBarix);
            this.tabControl.Controls.Add(this.tabPageIoDevice);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Top;
            this.tabControl.Location = new System.Drawing.Point(0, 0);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(460, 536);
            this.tabControl.TabIndex = 1;
            // 
            // tabPageIgep
            // 
            this.tabPageIgep.Controls.Add(this.flowLayoutPanelIgep);
            this.tabPageIgep.Location = new System.Drawing.Point(4, 22);
            this.tabPageIgep.Name = "tabPageIgep";
            this.tabPageIgep.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageIgep.Size = new System.Drawing.Size(452, 510);
            this.tabPageIgep.TabIndex = 0;
            this.tabPageIgep.Text = "IGEP";
            this.tabPageIgep.UseVisualStyleBackColor = true;
            // 
            // tabPageBarix
            // 
            this.tabPageBarix.Controls.Add(this.barixCustomTelvotecFirmwareControllerUserControlTools);
            this.tabPageBarix.Controls.Add(this.barixUserControlVolumeControl);
            this.tabPageBarix.Location = new System.Drawing.Point(4, 22);
            this.tabPageBarix.Name = "tabPageBarix";
            this.tabPageBarix.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageBarix.Size = new System.Drawing.Size(370, 510);
            this.tabPageBarix.TabIndex = 1;
            this.tabPageBarix.Text = "Barix";
            this.tabPageBarix.UseVisualStyleBackColor = true;
            // 
            // barixCustomTelvotecFirmwareControllerUserControlTools
            // 
            this.barixCustomTelvotecFirmwareControllerUserControlTools.AutoSize = true;
            this.barixCustomTelvotecFirmwareControllerUserControlTools.BackColor = System.Drawing.Color.Transparent;
            this.barixCustomTelvotecFirmwareControllerUserControlTools.Dock = System.Windows.Forms.DockStyle.Fill;
            this.barixCustomTelvotecFirmwareControllerUserControlTools.Location = new System.Drawing.Point(3, 91);
            this.barixCustomTelvotecFirmwareControllerUserControlTools.Margin = new System.Windows.Forms.Padding(1);
            this.barixCustomTelvotecFirmwareControllerUserControlTools.MinimumSize = new System.Drawing.Size(398, 404);
            this.barixCustomTelvotecFirmwareControllerUserControlTools.Name = "barixCustomTelvotecFirmwareControllerUserControlTools";
            this.barixCustomTelvotecFirmwareControllerUserControlTools.Size = new System.Drawing.Size(398, 416);
            this.barixCustomTelvotecFirmwareControllerUserControlTools.TabIndex = 6;
            // 
            // barixUserControlVolumeControl
            // 
            this.barixUserControlVolumeControl.AudioLevelLimitVisible = false;
            this.barixUserControlVolumeControl.BackColor = System.Drawing.Color.Transparent;
            this.barixUserControlVolumeControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.barixUserControlVolumeControl.Dock = System.Windows.Forms.DockStyle.Top;
            this.barixUserControlVolumeControl.Location = new System.Drawing.Point(3, 3);
            this.barixUserControlVolumeControl.Margin = new System.Windows.Forms.Padding(1);
            this.barixUserControlVolumeControl.MinimumSize = new System.Drawing.Size(433, 88);
            this.barixUserControlVolumeControl.Name = "barixUserControlVolumeControl";
            this.barixUserControlVolumeControl.Size = new System.Drawing.Size(433, 88);
            this.barixUserControlVolumeControl.TabIndex = 5;
            this.barixUserControlVolumeControl.Title = "Barix Volume Control";
            // 
            // tabPageIoDevice
            // 
            this.tabPageIoDevice.Controls.Add(this.barionetUserControlIo);
            this.tabPageIoDevice.Location = new System.Drawing.Point(4, 22);
            this.tabPageIoDevice.Name = "tabPageIoDevice";
            this.tabPageIoDevice.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageIoDevice.Size = new System.Drawing.Size(370, 510);
            this.tabPageIoDevice.TabIndex = 2;
            this.tabPageIoDevice.Text = "I/O Device";
            this.tabPageIoDevice.UseVisualStyleBackColor = true;
            // 
            // barionetUserControlIo
            // 
            this.barionetUserControlIo.BackColor = System.Drawing.Color.Transparent;
            this.barionetUserControlIo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.barionetUserControlIo.Location = new System.Drawing.Point(3, 3);
            this.barionetUserControlIo.Margin = new System.Windows.Forms.Padding(1);
            this.barionetUserControlIo.Name = "barionetUserControlIo";
            this.barionetUserControlIo.Size = new System.Drawing.Size(364, 504);
            this.barionetUserControlIo.TabIndex = 0;
            // 
            // buttonEvents
            // 
            this.buttonEvents.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonEvents.Location = new System.Drawing.Point(301, 538);
            this.buttonEvents.Name = "buttonEvents";
            this.buttonEvents.Size = new System.Drawing.Size(75, 23);
            this.buttonEvents.TabIndex = 2;
            this.buttonEvents.Text = "Events";
            this.buttonEvents.UseVisualStyleBackColor = true;
            this.buttonEvents.Click += new System.EventHandler(this.buttonEvents_Click);
            // 
            // TelvotecUserControlToolsDebug
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this.buttonEvents);
            this.Controls.Add(this.buttonConsole);
            this.Name = TelvotecUserControlToolsDebug.className;
            this.Size = new System.Drawing.Size(460, 565);
            this.Controls.SetChildIndex(this.buttonConsole, 0);
            this.Controls.SetChildIndex(this.PanelMain, 0);
            this.Controls.SetChildIndex(this.buttonEvents, 0);
            this.PanelMain.ResumeLayout(false);
            this.flowLayoutPanelIgep.ResumeLayout(false);
            this.flowLayoutPanelIgep.PerformLayout();
            this.tabControl.ResumeLayout(false);
            this.tabPageIgep.ResumeLayout(false);
            this.tabPageBarix.ResumeLayout(false);
            this.tabPageBarix.PerformLayout();
            this.tabPageIoDevice.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion //Component Designer generated code

        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelIgep;
        private AudioAmplifierControls.UserControls.AudioAmplifierUserControlSpeakerArray audioAmplifierUserControlSpeakerArray;
        /// <summary>
        /// This register panel keeps the control's default AmplifierNumber, while Registers1 is set
        /// to number 1 in InitializeComponent.
        /// </summary>
        private AudioAmplifierControls.UserControls.AudioAmplifierUserControlRegisters audioAmplifierUserControlRegisters0;
        private AudioAmplifierControls.UserControls.AudioAmplifierUserControlRegisters audioAmplifierUserControlRegisters1;
        /// <summary>
        /// Its height is subtracted in OnLayout to leave room along the bottom edge for this button
        /// and the Events button.
        /// </summary>
        private System.Windows.Forms.Button buttonConsole;
        /// <summary>
        /// Neither Enable nor Disable changes this IGEP volume control.
        /// </summary>
        private MassNotificationControls.UserControls.MassNotificationUserControlVolumePercent massNotificationUserControlVolumePercent;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tabPageIgep;
        private System.Windows.Forms.TabPage tabPageBarix;
        private AudioStreamerControls.UserControls.BarixCustomTelvotecFirmwareControllerUserControlTools barixCustomTelvotecFirmwareControllerUserControlTools;
        /// <summary>
        /// The only Barix-tab control that Enable and Disable show, hide, enable or disable; the
        /// firmware tools beside it are left alone by both.
        /// </summary>
        private AudioStreamerControls.UserControls.BarixUserControlVolumeControl barixUserControlVolumeControl;
        /// <summary>
        /// Its title is set again in the constructor to the designer's value; Enable and Disable
        /// leave this control alone.
        /// </summary>
        private AudioAmplifierControls.UserControls.AudioAmplifierUserControlVolumeControlUpDown audioAmplifierUserControlVolumeControlUpDown;
        private System.Windows.Forms.TabPage tabPageIoDevice;
        /// <summary>
        /// The I/O tab's control; Enable and Disable do not manage it.
        /// </summary>
        private IoDeviceControls.UserControls.BarionetUserControlIo barionetUserControlIo;
        private System.Windows.Forms.Button buttonEvents;
    }
}
