/*
 * Starts the application as a hidden, minimized host form and hands the visible work to one of two
 * child forms. The constructor checks that per-user settings can be read, obtains the microphone,
 * input-event and event-logger singletons, builds the device manager, subscribes to Windows
 * session events and shows a splash screen on a background thread. OnLoad upgrades settings from a
 * previous version when asked to, loads device lists and settings, reads the current Windows user
 * and admin status, and may connect every device and wait for them. It then shows the main or the
 * basic-mode form, owned by this form, and hides itself. Closing a child either switches to the
 * other form or closes this form, which saves settings and device lists. A timer trims the
 * trace-log folder by deleting its oldest text files, and session events log user changes and can
 * force a restart.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.DirectoryServices;
using System.IO;
using System.Linq;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using CommonControls;
using CommonControls.Forms;
using CommonLibrary;
using TelvotecLibrary.Utilities;
using RalriTec.Properties;
using Microsoft.Win32;
using System.Security.Principal;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Reflection;

namespace RalriTec.Forms
{
    /// <summary>
    /// Derives from FormBase, which supplies the LoadSettings, SaveSettings,
    /// ShowCancelClosingDialog and closing hooks overridden here, as well as the Restarting,
    /// IsFormClosing and WarningOnFormClosingEnabled members this class sets but does not declare.
    /// </summary>
    public class RalriTecFormSelector : FormBase
    {
        #region Constants
        /// <summary>
        /// Prefix for every methodName passed to the trace calls, and also the designer Name and
        /// initial Text of the form.
        /// </summary>
        private const string className = nameof(RalriTecFormSelector);

        /// <summary>
        /// 1.0 * 1000 * 60 * 60 * 24 = 86,400,000 ms, used when no configured interval replaces it.
        /// </summary>
        private const double DEFAULT_TRACE_LOG_TIMER_INTERVAL = 1.0 * 1000 * 60 * 60 * 24;  // 1 day
        /// <summary>
        /// 1.0 * 1000 * 60 * 5 + 100 = 300,100 ms. The timer starts with this interval, and the
        /// FileSizeTimerInterval setter treats a timer still holding it as waiting for its first
        /// tick, so the configured interval is applied only by the Elapsed handler.
        /// </summary>
        private const double INITIAL_TRACE_LOG_TIMER_INTERVAL = 1.0 * 1000 * 60 * 5 + 100;  // about 5 minutes

        #endregion
        #region Properties

        /// <summary>
        /// Interval in milliseconds between trace-log size checks. The setter always stores the
        /// value, but changes the running timer only when one exists, has already left its first
        /// 300,100 ms interval and holds a different interval.
        /// </summary>
        public double FileSizeTimerInterval
        {
            get => fileSizeTimerInterval;
            set
            {
                fileSizeTimerInterval = value;
                // initializeProperties sets this property before it creates the timer, so at that
                // point only the field changes.
                if( timerTraceLog == null )
                    return;
                // Example: initializeProperties stores 86,400,000 while the timer is null;
                // LoadSettings then stores the configured value while the timer still has 300,100,
                // so again only the field changes; timerTraceLog_Elapsed later copies the field
                // into the timer.
                if( timerTraceLog.Interval == fileSizeTimerInterval || timerTraceLog.Interval == INITIAL_TRACE_LOG_TIMER_INTERVAL )
                    return;
                // The running timer is stopped, given the new interval and started again.
                timerTraceLog.Stop();

                timerTraceLog.Interval = fileSizeTimerInterval;
                if( fileSizeTimerInterval <= 0 )
                    return;
                timerTraceLog.Start();
            }
        }

        /// <summary>
        /// Kept out of XML serialization; it is only read from the logger.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        protected char DeviceEventLoggerDelimiter
        {
            get
            {
                if( deviceEventLogger == null )
                    return ',';

                return deviceEventLogger.Delimiter;
            }
        }
        #endregion
        #region Private

        /// <summary>
        /// Milliseconds applied to timerTraceLog; see FileSizeTimerInterval.
        /// </summary>
        private double fileSizeTimerInterval;
        /// <summary>
        /// Stays "unknown" until updateCurrentUser reads a WindowsIdentity; written into logout and
        /// session-end log lines.
        /// </summary>
        private string currentUserName;
        private WindowsIdentity currentUser;
        /// <summary>
        /// Timer for the trace-log size check. System.Timers.Timer raises Elapsed on a thread-pool
        /// thread here, not on the UI thread.
        /// </summary>
        private System.Timers.Timer timerTraceLog = null;

        /// <summary>
        /// Copied from CommonLibrary settings in initializeProperties. When false, OnLoad treats
        /// every user as admin and session connects only refresh the user instead of restarting.
        /// </summary>
        private bool loginEnabled = false;
        private bool testMode = false;
        /// <summary>
        /// Tracks which child form was last shown: showRalriTecFormBasicMode sets it true and
        /// showRalriTecFormMain sets it false. SaveSettings persists it, and OnLoad reads the saved
        /// value on the next start.
        /// </summary>
        private bool basicMode = false;
        /// <summary>
        /// Written by isUserAdmin and updateCurrentUser, and forced to true in OnLoad when login is
        /// disabled. It decides whether the main form may be shown and whether the basic form gets
        /// its main menu strip.
        /// </summary>
        private bool isAdmin = false;
        /// <summary>
        /// Defaults to true in initializeProperties, is replaced by the saved setting in
        /// LoadSettings and is forced back to true in OnLoad for non-admins in basic mode.
        /// </summary>
        private bool connectOnStartup;

        /// <summary>
        /// Background thread, so it does not keep the process alive after the forms close.
        /// </summary>
        private Thread splashthread;
        private AudioStreamerControls.ApplicationDataManager applicationDataManager = null;
        private NAudio.Telvotec.AudioIo.MicrophoneDeviceManager microphoneManager = null;
        private CommonLibrary.Utilities.IInputEventManager inputEventManager = null;
        private CommonLibrary.Utilities.IDeviceEventLogger deviceEventLogger = null;
        private CommonLibrary.Devices.IDeviceManager deviceManager = null;
        /// <summary>
        /// Only one of the two child forms is created at a time: each is shown either once from
        /// OnLoad or from the FormClosed handler after the other was disposed and set to null.
        /// </summary>
        private RalriTecFormMainOld ralriTecFormMain = null;
        private RalriTecFormBasicMode ralriTecFormBasicMode = null;
        /// <summary>
        /// Both child forms share this one delegate, so FormClosed can unsubscribe it by reference
        /// before the child is disposed.
        /// </summary>
        private FormClosedEventHandler eventHandlerRalriTecFormClosed;
        /// <summary>
        /// SystemEvents is static and would keep this form referenced, so dispose removes these
        /// handlers using the same stored delegate instances.
        /// </summary>
        private SessionSwitchEventHandler eventHandlerSessionSwitch;
        private SessionEndedEventHandler eventHandlerSessionEnded;
        /// <summary>
        /// Stored so the handler can re-post itself through BeginInvoke with the same delegate.
        /// </summary>
        private PropertyChangedEventHandler eventHandlerAudioStreamerLibraryDataManager;
        private System.ComponentModel.IContainer components = null;

        #endregion
        #region Constructor
        public RalriTecFormSelector() 
        {
            const string methodName = className + "::" + nameof(RalriTecFormSelector);
            Debugging.TRACE_EVENT( TraceEventType.Verbose,
                                   Debugging.TraceEventId.ProgramFlow,
                                   methodName );

            try
            {
                // Reading this setting acts as a probe. If loading the per-user settings throws,
                // the catch below checks the configuration file's folder. If that folder exists,
                // the constructor carries on as normal.
                bool testSettingUpgrade = CommonLibrary.DataManager.Instance.SettingUpgrade;
            }
            catch( Exception )
            {
                try
                {
                    System.Configuration.Configuration config = ConfigurationManager.OpenExeConfiguration( ConfigurationUserLevel.PerUserRoamingAndLocal );
                    string configFilePath = config.FilePath;
                    string folder = configFilePath.Substring(0, configFilePath.LastIndexOf('\\'));
                    // A missing folder ends the constructor early: input managers, components,
                    // timer, device manager and splash screen are all left uncreated.
                    if (!Directory.Exists(folder))
                    {
                        string line = "Invalid application configuration file: " + folder;
                        Debugging.TRACE_EVENT( TraceEventType.Error,
                                               Debugging.TraceEventId.Exception,
                                                methodName + ": " + line);
                        ShowErrorDialog( line );
                        Close();
                        return;
                    }
                }
                catch( Exception exception)
                {
                    string line = "Invalid application configuration file: ";
                    Debugging.TRACE_EVENT( TraceEventType.Error,
                                           Debugging.TraceEventId.Exception,
                                           methodName + ": " + line + Environment.NewLine + exception.ToString() );
                    ShowErrorDialog(line + exception.Message);
                    Close();
                    return;
                }
            }

            try
            {
                // Failures here are only traced as warnings; initializeInputManagers also catches
                // each manager's failure itself, so any of the three fields may stay null.
                initializeInputManagers();
            }
            catch( Exception exception )
            {
                Debugging.TRACE_EVENT( TraceEventType.Warning,
                                       Debugging.TraceEventId.Warning,
                                       methodName + ": " + exception.ToString() );
            }

            try
            {
                // A FileNotFoundException here is turned into a readable message box and the
                // constructor stops. Other exception types are not caught.
                InitializeComponent();
            }
            catch( FileNotFoundException exception )
            {
                Debugging.TRACE_EVENT( TraceEventType.Error,
                                       Debugging.TraceEventId.Exception,
                                       methodName + ": Exception: " + exception.ToString() );
                string line = string.Empty;
                // This test comes first because "AxInterop.AXISMEDIACONTROLLib" contains
                // "Interop.AXISMEDIACONTROLLib". In the other order, a missing Ax assembly would
                // get the second message.
                if( exception.Message.Contains( "AxInterop.AXISMEDIACONTROLLib" ) )
                {
                    line = "The following file was not found: AxInterop.AXISMEDIACONTROLLib.dll" + Environment.NewLine + "Please install AXIS Media Control SDK.";
                }
                else if( exception.Message.Contains( "Interop.AXISMEDIACONTROLLib" ) )
                {
                    line = "The following file was not found: Interop.AXISMEDIACONTROLLib.dll" + Environment.NewLine + "Please install AXIS Media Control SDK.";
                }
                else if( exception.Message.Contains( "Microsoft.DirectX" ) )
                {
                    line = "An error occurred while trying to locate Microsoft DirectX. Please install Microsoft DirectX.";
                }
                else
                {
                    // Unrecognized missing files show the full exception text, including the stack
                    // trace.
                    line = exception.ToString();
                }
                string caption = StringResourceManager.Instance.Error;
                MessageBoxIcon icon = MessageBoxIcon.Hand;
                MessageBoxButtons buttons = MessageBoxButtons.OK;
                // Shown with the localized Error caption, a hand icon and an OK button, before the
                // form closes.
                MessageBox.Show( line, caption, buttons, icon );
                Close();
                return;
            }

            // Runs after InitializeComponent so that the Text it sets replaces the designer's
            // Text, and after initializeInputManagers so the device manager can be given the event
            // logger.
            initializeProperties();
            // The splash screen runs on its own thread, so it can keep showing status while OnLoad
            // blocks the UI thread with loading, Sleep calls and the connection wait.
            splashthread = new Thread(new ThreadStart(FormSplashScreen.ShowSplashScreen));
            splashthread.IsBackground = true;
            splashthread.Start();
            FormSplashScreen.UdpateStatusText("Loading Settings...");
        }
        #endregion
        #region Methods
        protected override void LoadSettings()
        {
            const string methodName = className + "::" + nameof(LoadSettings);
            Debugging.TRACE_EVENT( TraceEventType.Verbose,
                                   Debugging.TraceEventId.ProgramFlow,
                                   methodName );

            try
            {
                // Set through the property so the timer rules apply. The timer normally still
                // holds its first 300,100 ms interval at this point, so only the field changes.
                FileSizeTimerInterval = CommonLibrary.DataManager.Instance.SettingEventLogFileSizeTimerInterval;

                // Replaces the default true from initializeProperties with the saved setting.
                connectOnStartup = TelvotecControls.Properties.Settings.Default.SettingConnectOnStartup;

                testMode = CommonControls.Properties.Settings.Default.SettingTestMode;
                // In test mode the default volume limit of three libraries is forced to 100. Each
                // library is saved only when its value actually changed.
                if( testMode )
                {
                    if( AudioAmplifierLibrary.DataManager.Instance.SettingDefaultVolumePercentageLimit != 100 )
                    {
                        AudioAmplifierLibrary.DataManager.Instance.SettingDefaultVolumePercentageLimit = 100;
                        AudioAmplifierLibrary.DataManager.Instance.Save();
                    }
                    if( AudioStreamerLibrary.DataManager.Instance.SettingDefaultVolumePercentageLimit != 100 )
                    {
                        AudioStreamerLibrary.DataManager.Instance.SettingDefaultVolumePercentageLimit = 100;
                        AudioStreamerLibrary.DataManager.Instance.Save();
                    }
                    if( MassNotificationLibrary.DataManager.Instance.SettingDefaultVolumePercentageLimit != 100 )
                    {
                        MassNotificationLibrary.DataManager.Instance.SettingDefaultVolumePercentageLimit = 100;
                        MassNotificationLibrary.DataManager.Instance.Save();
                    }
                }

                // The logger loads its options and starts before the start line is written. With a
                // comma delimiter, the logger receives "Application,,State,Start," followed by the
                // product name: module, delimiter, then the line with its own leading delimiter.
                if( deviceEventLogger != null )
                {
                    deviceEventLogger.LoadOptionSettings();
                    deviceEventLogger.Start();
                    string line = "State" + DeviceEventLoggerDelimiter + "Start" + DeviceEventLoggerDelimiter + Application.ProductName;
                    Debugging.TRACE_EVENT( TraceEventType.Critical, Debugging.TraceEventId.UserAction, methodName + line );
                    this.WriteLine( string.Concat( deviceEventLogger.Delimiter, line ), "Application" );
                }

                // Device options load first, then the audio presets are copied from the
                // application data manager into the library settings, then the web information
                // server starts. If the cast fails, the catch below is reached and the server is
                // not started.
                if( deviceManager != null )
                {
                    deviceManager.LoadOptionSettings();
                    AudioStreamerLibrary.DataManager.Instance.SettingAudioPresets = ( (AudioStreamerControls.ApplicationDataManager)AudioStreamerControls.ApplicationDataManager.Instance ).SettingAudioPresets;
                    deviceManager.StartWebInformationServer();
                }
            }
            catch (Exception exception)
            {
                Debugging.TRACE_EVENT( TraceEventType.Error,
                                       Debugging.TraceEventId.Exception,
                                       methodName + ": Error loading settings: " + exception.ToString() );
            }
        }

        /// <summary>
        /// Persists only the basic-mode flag. It runs from both OnFormClosing and OnClosed, so a
        /// normal close saves it twice with the same value.
        /// </summary>
        protected override void SaveSettings()
        {
            const string methodName = className + "::" + nameof(SaveSettings);
            Debugging.TRACE_EVENT( TraceEventType.Verbose,
                                   Debugging.TraceEventId.ProgramFlow,
                                   methodName );

            try
            {

                RalriTec.Properties.Settings.Default.SettingBasicMode = basicMode;
                RalriTec.Properties.Settings.Default.Save();
            }
            catch (Exception exception)
            {
                Debugging.TRACE_EVENT( TraceEventType.Error,
                                       Debugging.TraceEventId.Exception,
                                       methodName + ": Error saving settings: " + exception.ToString() );
            }
        }
        /// <summary>
        /// Overrides the FormBase hook with a constant false and only traces the call.
        /// </summary>
        protected override bool ShowCancelClosingDialog()
        {
            const string methodName = className + "::" + nameof(ShowCancelClosingDialog);
            Debugging.TRACE_EVENT( TraceEventType.Verbose,
                                   Debugging.TraceEventId.ProgramFlow,
                                   methodName );

            return false;
        }
        /// <summary>
        /// Copies settings from the previous application version into the current one for every
        /// library data manager and every controls settings class, then saves the controls
        /// settings. ApplicationSettingsBase.Upgrade copies the previous version's values.
        /// </summary>
        protected void UpgradeSettings()
        {
            const string methodName = className + "::" + nameof(UpgradeSettings);
            Debugging.TRACE_EVENT( TraceEventType.Verbose,
                                   Debugging.TraceEventId.ProgramFlow,
                                   methodName );

            RalriTec.Properties.Settings.Default.Upgrade();
            RalriTec.Properties.Settings.Default.Save();

            AudioAmplifierLibrary.DataManager.Instance.Upgrade();
            AudioStreamerLibrary.DataManager.Instance.Upgrade();

            CameraControllerLibrary.DataManager.Instance.Upgrade();

            TelvotecLibrary.DataManager.Instance.Upgrade();
            NAudio.DataManager.Instance.Upgrade();
            PanTiltLibrary.DataManager.Instance.Upgrade();
            RouterLibrary.DataManager.Instance.Upgrade();

            IoDeviceLibrary.DataManager.Instance.Upgrade();
            MassNotificationLibrary.DataManager.Instance.Upgrade();
            SpotlightLibrary.DataManager.Instance.Upgrade();
            VideoStreamerLibrary.DataManager.Instance.Upgrade();

            AudioAmplifierControls.Properties.Settings.Default.Upgrade();
            AudioAmplifierControls.Properties.Settings.Default.Save();

            AudioStreamerControls.Properties.Settings.Default.Upgrade();

            // Audio presets are moved from the controls settings into the library settings.
            StringCollection settingPresets = AudioStreamerControls.Properties.Settings.Default.SettingAudioPresets;
            if (settingPresets != null && settingPresets.Count > 0)
            {
                StringCollection settingLibraryPresets = AudioStreamerLibrary.DataManager.Instance.SettingAudioPresets;
                // && binds tighter than ||, so the library counts as empty when it is null, has no
                // entries, or holds exactly one null or empty string. Example: controls holds
                // ["A","B"] and the library holds [""], so the library becomes ["A","B"] and is
                // saved.
                if (settingLibraryPresets == null || settingLibraryPresets.Count <= 0 || settingLibraryPresets.Count == 1 && string.IsNullOrEmpty(settingLibraryPresets[0]))
                {
                    // The entries are copied one by one into a new collection that the library
                    // then holds.
                    StringCollection stringCollection = new StringCollection();
                    foreach (string str in settingPresets)
                        stringCollection.Add(str);
                    AudioStreamerLibrary.DataManager.Instance.SettingAudioPresets = stringCollection;
                    AudioStreamerLibrary.DataManager.Instance.Save();
                }
                // The controls presets are replaced with an empty collection whenever they had
                // entries, even if the library already had its own presets, so the move happens
                // only once.
                AudioStreamerControls.Properties.Settings.Default.SettingAudioPresets = new StringCollection();
            }
            AudioStreamerControls.Properties.Settings.Default.Save();

            CameraControllerControls.Properties.Settings.Default.Upgrade();
            CameraControllerControls.Properties.Settings.Default.Save();

            TelvotecControls.Properties.Settings.Default.Upgrade();
            TelvotecControls.Properties.Settings.Default.Save();

            NAudioControls.Properties.Settings.Default.Upgrade();
            NAudioControls.Properties.Settings.Default.Save();

            PanTiltControls.Properties.Settings.Default.Upgrade();
            PanTiltControls.Properties.Settings.Default.Save();

            RouterControls.Properties.Settings.Default.Upgrade();
            RouterControls.Properties.Settings.Default.Save();

            IoDeviceControls.Properties.Settings.Default.Upgrade();
            IoDeviceControls.Properties.Settings.Default.Save();

            MassNotificationControls.Properties.Settings.Default.Upgrade();
            MassNotificationControls.Properties.Settings.Default.Save();

            SpotlightControls.Properties.Settings.Default.Upgrade();
            SpotlightControls.Properties.Settings.Default.Save();

            VideoStreamerControls.Onvif.Properties.Settings.Default.Upgrade();
            VideoStreamerControls.Onvif.Properties.Settings.Default.Save();

            CommonControls.Properties.Settings.Default.Upgrade();
            CommonControls.Properties.Settings.Default.Save();

            // The CommonLibrary data manager, which holds the SettingUpgrade flag tested in
            // OnLoad, is upgraded last, after all the others.
            CommonLibrary.DataManager.Instance.Upgrade();
        }
        protected override void OnLoad(EventArgs e)
        {
            const string methodName = className + "::" + nameof(OnLoad);
            Debugging.TRACE_EVENT( TraceEventType.Verbose,
                                   Debugging.TraceEventId.ProgramFlow,
                                   methodName );

            // The base OnLoad runs first; everything after it blocks the UI thread until a child
            // form is shown.
            base.OnLoad(e);

            try
            {
                // GetPreviousVersion returns null when the previous version has no such setting.
                // In that case only CommonLibrary is upgraded, rather than running the full
                // UpgradeSettings.
                if (CommonLibrary.DataManager.Instance.SettingUpgrade)
                {
                    if( CommonControls.Properties.Settings.Default.GetPreviousVersion( "SettingFormMainPosition" ) != null )
                    {
                        FormSplashScreen.UdpateStatusTextWithStatus( "Upgrading...", TypeOfMessage.Pass );
                        UpgradeSettings();
                    }
                    else
                    {
                        CommonLibrary.DataManager.Instance.Upgrade();
                    }
                }
            }
            catch( Exception exception )
            {
                Debugging.TRACE_EVENT(TraceEventType.Warning,
                                       Debugging.TraceEventId.Warning,
                                       methodName + ": Can't upgrade from previous settings (unknown failure):" + Environment.NewLine + exception.ToString() );
                CommonLibrary.DataManager.Instance.Upgrade();
            }
            // `as` yields null if the singleton is another type; loading continues with only a
            // warning. The field is kept so dispose can dispose it.
            applicationDataManager = AudioStreamerControls.ApplicationDataManager.Instance as AudioStreamerControls.ApplicationDataManager;
            if( applicationDataManager == null )
            {
                Debugging.TRACE_EVENT( TraceEventType.Warning,
                                       Debugging.TraceEventId.Warning,
                                       methodName + ": Could not create ApplicationDataManager." );
            }

            FormSplashScreen.UdpateStatusTextWithStatus( "Loading settings...", TypeOfMessage.Pass );

            try
            {
                // The multicast list is loaded only when the device manager also implements
                // IRoutingSchemeManager. If the constructor stopped early, the device manager is
                // null and this throws into the catch below.
                deviceManager.LoadDeviceList();
                if( deviceManager is CommonLibrary.Devices.IRoutingSchemeManager)
                    ( (CommonLibrary.Devices.IRoutingSchemeManager)deviceManager ).LoadMulticastList();
            }
            catch( Exception exception)
            {
                Debugging.TRACE_EVENT(TraceEventType.Warning,
                                       Debugging.TraceEventId.Warning,
                                       methodName + ": " + exception.ToString() );
            }

            // Runs after the device lists load and before the connect decision, because it sets
            // connectOnStartup.
            LoadSettings();

            if( loginEnabled )
                FormSplashScreen.UdpateStatusTextWithStatus( "Logging in...", TypeOfMessage.Pass );


            // Sets isAdmin from the Windows groups and writes a "User" line to the event log.
            this.updateCurrentUser("User");

            // With login disabled, the admin result from the Windows groups is replaced by true.
            if( !loginEnabled )
            {
                Debugging.TRACE_EVENT( TraceEventType.Critical,
                                       Debugging.TraceEventId.UserAction,
                                       methodName + ": Login disabled" );
                this.isAdmin = true;
            }

            // This local variable hides the field of the same name. It holds the mode saved at the
            // last close, while the field is set only when a child form is shown.
            bool basicMode = RalriTec.Properties.Settings.Default.SettingBasicMode;

            // Non-admins in basic mode always connect on startup; admins keep the saved
            // connectOnStartup setting.
            if( !this.isAdmin )
            {
                if( basicMode )
                {
                    this.connectOnStartup = true;
                }
            }

            if( this.connectOnStartup )
            {
                // connect does nothing when the device manager is missing or already connected,
                // and only traces connection failures.
                this.connect();

                FormSplashScreen.UdpateStatusTextWithStatus( "Creating Connections...", TypeOfMessage.Pass );

                System.Threading.Thread.Sleep( 50 );

                // The wait budget is ten polls per device, each followed by a 100 ms sleep, e.g. 4
                // devices give 40 polls, about 4 seconds plus scan time. With no devices the loop
                // is skipped and the time-limit warning is logged.
                int connectWaitCount = this.deviceManager.DeviceCount * 10;
                List<string> ipList = new List<string>();
                bool isConnected = false;
                while( !isConnected && connectWaitCount > 0 )
                {
                    // isConnected is reset to true for each device, so it stays true only if a
                    // full pass finishes without a break.
                    foreach( CommonLibrary.Devices.ICommunicationsDevice device in this.deviceManager.DeviceList )
                    {
                        isConnected = true;
                        string label = device.DeviceName;
                        if( string.IsNullOrEmpty( label ) )
                        {
                            if( device is CommonLibrary.Devices.INetworkDevice )
                                label = ( (CommonLibrary.Devices.INetworkDevice)device ).RemoteIpAddress;
                        }
                        // The first time a device label is seen it is recorded, shown on the
                        // splash screen and the pass ends, so each device costs at least one poll.
                        // Devices with the same label, such as several with no name and no IP
                        // address, are shown once.
                        if( !ipList.Contains( label ) )
                        {
                            isConnected = false;
                            ipList.Add( label );
                            FormSplashScreen.UdpateStatusTextWithStatus( "Creating Connections... " + label, TypeOfMessage.Pass );
                            break;
                       }
                        // A device still connecting also ends the pass early; the loop finishes
                        // once every device has been seen and none is connecting.
                        if( device.ConnectionState == CommonLibrary.Devices.ConnectionStateType.Connecting )
                        {
                            isConnected = false;
                            break;
                        }
                    }
                    connectWaitCount--;
                    System.Threading.Thread.Sleep( 100 );
                }
                // A count above zero means the loop ended because all devices were seen and none
                // was connecting, and one more second passes before the form is shown.
                if( connectWaitCount > 0 )
                {
                    System.Threading.Thread.Sleep( 1000 );
                }
                else
                {
                    Debugging.TRACE_EVENT( TraceEventType.Warning,
                                           Debugging.TraceEventId.Warning,
                                           methodName + ": " + "connectOnStartup exceeded time limit" );
                }
            }

            // Only an admin whose saved mode is not basic gets the main form; every other case,
            // including all non-admins, gets the basic form.
            if( this.isAdmin && !basicMode )
            {
                // Each child is shown with this form as owner, then the splash screen closes and
                // the child is activated so it comes to the front.
                this.showRalriTecFormMain();
                CommonControls.Forms.FormSplashScreen.CloseSplashScreen();
                this.ralriTecFormMain.Activate();
            }
            else
            {
                this.showRalriTecFormBasicMode();
                CommonControls.Forms.FormSplashScreen.CloseSplashScreen();
                this.ralriTecFormBasicMode.Activate();
            }

            // The selector stays alive but hidden as the owner of the child forms. Closing it runs
            // the save logic in OnFormClosing.
            this.Hide();
        }
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            const string methodName = className + "::" + nameof(OnFormClosing);
            Debugging.TRACE_EVENT(TraceEventType.Verbose,
                                   Debugging.TraceEventId.ProgramFlow,
                                   methodName );

            try
            {
                // Base handlers run first, so IsFormClosing reflects whether any of them cancelled
                // the close.
                base.OnFormClosing(e);

                this.IsFormClosing = !e.Cancel;
                if (!e.Cancel)
                {
                    this.SaveSettings();
                    // Device connections are closed before the device list and, when supported,
                    // the multicast list are saved.
                    if (deviceManager != null)
                    {
                        deviceManager.Close();
                        deviceManager.SaveDeviceList();
                        if( deviceManager is CommonLibrary.Devices.IRoutingSchemeManager )
                            ( (CommonLibrary.Devices.IRoutingSchemeManager)deviceManager ).SaveMulticastList();
                    }
                }
            }
            catch (Exception exception)
            {
                Debugging.TRACE_EVENT(TraceEventType.Error,
                                       Debugging.TraceEventId.Exception,
                                       methodName + ": " + exception.ToString());
            }
        }
        protected override void OnClosed(EventArgs e)
        {
            const string methodName = className + "::" + nameof(OnClosed);
            Debugging.TRACE_EVENT(TraceEventType.Verbose,
                                   Debugging.TraceEventId.ProgramFlow,
                                   methodName );

            // Settings are saved again after the base OnClosed.
            base.OnClosed(e);
            this.SaveSettings();
        }
        /// <summary>
        /// Prefixes the module name to the line, traces it with the given level and id, and passes
        /// the prefixed line on to the other overload. Example: module "M" and line "X" with a
        /// comma delimiter trace "M,X", and the logger then receives module, delimiter and "M,X".
        /// </summary>
        protected void WriteLine(TraceEventType traceEventType, int id, string line, string module = nameof(RalriTecFormSelector) )
        {
            const string methodName = className + "::" + nameof(WriteLine);
            Debugging.TRACE_EVENT( TraceEventType.Verbose,
                                   Debugging.TraceEventId.ProgramFlow,
                                   methodName );

            string moduleLine = line;
            // An empty module leaves the traced line unchanged.
            if( !string.IsNullOrEmpty( module ) )
            {
                char delimiter = ',';
                if( deviceEventLogger != null )
                    delimiter = deviceEventLogger.Delimiter;
                moduleLine = module + delimiter + line;
            }
            Debugging.TRACE_EVENT( traceEventType, id, moduleLine );
            this.WriteLine( moduleLine, module );
        }
        /// <summary>
        /// Writes the module name, the logger's delimiter and the line. The line is dropped
        /// silently when there is no logger; it is not traced here.
        /// </summary>
        protected void WriteLine(string line, string module = nameof(RalriTecFormSelector) )
        {
            const string methodName = className + "::" + nameof(WriteLine);
            Debugging.TRACE_EVENT( TraceEventType.Verbose,
                                   Debugging.TraceEventId.ProgramFlow,
                                   methodName );

            if( deviceEventLogger == null )
                return;

            deviceEventLogger.WriteLine( module + deviceEventLogger.Delimiter + line );
        }
        #endregion
        #region Implementation
        private void initializeProperties()
        {
            const string methodName = className + "::" + nameof(initializeProperties);
            Debugging.TRACE_EVENT( TraceEventType.Verbose,
                                   Debugging.TraceEventId.ProgramFlow,
                                   methodName );

            // Until updateCurrentUser runs, log lines show the user as "unknown".
            currentUser = null;
            currentUserName = "unknown";

            // Runs before the timer exists, so only the field is set to 86,400,000 ms.
            this.FileSizeTimerInterval = DEFAULT_TRACE_LOG_TIMER_INTERVAL;

            // The first size check happens about five minutes after start; its Elapsed handler
            // then switches the timer to FileSizeTimerInterval.
            timerTraceLog = new System.Timers.Timer( INITIAL_TRACE_LOG_TIMER_INTERVAL );
            timerTraceLog.Elapsed += new ElapsedEventHandler( timerTraceLog_Elapsed );
            timerTraceLog.Start();

            // The flags are reset before loginEnabled is read from CommonLibrary below and the
            // rest are set later in OnLoad.
            loginEnabled = false;
            testMode = false;
            isAdmin = false;
            basicMode = false;

     
            this.Text = StringResourceManager.Instance.RalriTec;

            this.eventHandlerRalriTecFormClosed = new FormClosedEventHandler( ralriTecForm_FormClosed );

            // The device manager shared by both child forms. It gets the logger obtained in
            // initializeInputManagers, which may be null.
            this.deviceManager = new RalriTecGroupManager();
            this.deviceManager.DeviceEventLogger = this.deviceEventLogger;
            this.connectOnStartup = true;

            // FormBase's closing warning is turned off for this hidden form.
            this.WarningOnFormClosingEnabled = false;

            this.eventHandlerSessionSwitch = new SessionSwitchEventHandler( systemEvents_SessionSwitch );
            // Both SystemEvents subscriptions are removed in dispose.
            SystemEvents.SessionSwitch += this.eventHandlerSessionSwitch;

            this.eventHandlerSessionEnded = new SessionEndedEventHandler( systemEvents_SessionEnded );
            SystemEvents.SessionEnded += this.eventHandlerSessionEnded;

            this.loginEnabled = CommonLibrary.DataManager.Instance.SettingLoginEnabled;

            this.eventHandlerAudioStreamerLibraryDataManager = new PropertyChangedEventHandler( this.audioStreamerLibraryDataManager_PropertyChanged );
            // Changes to the AudioStreamerLibrary data manager are routed to
            // audioStreamerLibraryDataManager_PropertyChanged.
            AudioStreamerLibrary.DataManager.Instance.PropertyChanged += this.eventHandlerAudioStreamerLibraryDataManager;
        }
        /// <summary>
        /// Obtains three singletons in separate try blocks, so a failure in one does not stop the
        /// others. A failure leaves that field null and is traced as a warning plus an error with
        /// the exception message.
        /// </summary>
        private void initializeInputManagers()
        {
            const string methodName = className + "::" + nameof(initializeInputManagers);
            Debugging.TRACE_EVENT( TraceEventType.Verbose,
                                   Debugging.TraceEventId.ProgramFlow,
                                   methodName );

            try
            {
                this.microphoneManager = NAudio.Telvotec.AudioIo.MicrophoneDeviceManager.Instance;
                if( this.microphoneManager == null )
                {
                    Debugging.TRACE_EVENT( TraceEventType.Warning,
                                           Debugging.TraceEventId.Warning,
                                           methodName + ": Could not create MicrophoneDeviceManager." );
                }
            }
            catch( Exception exception )
            {
                Debugging.TRACE_EVENT( TraceEventType.Warning,
                                       Debugging.TraceEventId.Warning,
                                       methodName + ": Could not create MicrophoneDeviceManager." );
                Debugging.TRACE_EVENT(TraceEventType.Error,
                                       Debugging.TraceEventId.Exception,
                                       methodName + ": " + exception.Message );
            }

            try
            {
                this.inputEventManager = CommonLibrary.Utilities.InputEventManager.Instance;
                if (this.inputEventManager == null)
                    Debugging.TRACE_EVENT( TraceEventType.Warning,
                                           Debugging.TraceEventId.Warning,
                                           methodName + ": Could not create inputEventManager." );
                else
                    this.inputEventManager.UpdateModuleHandle( Assembly.GetExecutingAssembly() );
            }
            catch( Exception exception )
            {
                Debugging.TRACE_EVENT( TraceEventType.Warning,
                                       Debugging.TraceEventId.Warning,
                                       methodName + ": Could not create inputEventManager." );
                Debugging.TRACE_EVENT( TraceEventType.Error,
                                       Debugging.TraceEventId.Exception,
                                       methodName + ": " + exception.Message );
            }


            try
            {
                // `as` yields null if the TelvotecEventLogger singleton does not implement
                // IDeviceEventLogger; that case is only warned about.
                this.deviceEventLogger = TelvotecEventLogger.Instance as CommonLibrary.Utilities.IDeviceEventLogger;
                if( this.deviceEventLogger == null )
                {
                    Debugging.TRACE_EVENT( TraceEventType.Warning,
                                           Debugging.TraceEventId.Warning,
                                           methodName + ": Could not create deviceEventLogger." );
                }
            }
            catch( Exception exception )
            {
                Debugging.TRACE_EVENT( TraceEventType.Warning,
                                       Debugging.TraceEventId.Warning,
                                       methodName + ": Could not create deviceEventLogger." );
                Debugging.TRACE_EVENT( TraceEventType.Error,
                                       Debugging.TraceEventId.Exception,
                                       methodName + ": " + exception.Message );
            }

        }
        /// <summary>
        /// Releases everything in order: the timer first, then the session-event subscriptions, the
        /// child forms, the managers, the event logger and finally the application data manager.
        /// Each field is set to null after release, so a second call skips it. One try covers all
        /// steps, so an exception skips the steps after it and is only traced.
        /// </summary>
        private void dispose()
        {
            const string methodName = className + "::" + nameof(dispose);
            Debugging.TRACE_EVENT( TraceEventType.Verbose,
                                   Debugging.TraceEventId.ProgramFlow,
                                   methodName );

            try
            {
                if( this.timerTraceLog != null )
                {
                    timerTraceLog.Dispose();
                    timerTraceLog = null;
                }

                if( this.eventHandlerSessionSwitch != null )
                {
                    SystemEvents.SessionSwitch -= this.eventHandlerSessionSwitch;
                    this.eventHandlerSessionSwitch = null;
                }
                if( this.eventHandlerSessionEnded != null )
                {
                    SystemEvents.SessionEnded -= this.eventHandlerSessionEnded;
                    this.eventHandlerSessionEnded = null;
                }

                if( this.ralriTecFormBasicMode != null )
                {
                    this.ralriTecFormBasicMode.Dispose();
                    this.ralriTecFormBasicMode = null;
                }

                if( this.ralriTecFormMain != null )
                {
                    this.ralriTecFormMain.Dispose();
                    this.ralriTecFormMain = null;
                }

                if( this.microphoneManager != null )
                {
                    this.microphoneManager.Dispose();
                    this.microphoneManager = null;
                }
                if( this.inputEventManager != null )
                {
                    this.inputEventManager.Dispose();
                    this.inputEventManager = null;
                }

                if( this.deviceManager != null )
                {
                    this.deviceManager.Dispose();
                    this.deviceManager = null;
                }

                if( this.deviceEventLogger != null )
                {
                    // The close line is written before the logger is disposed, because WriteLine
                    // needs the logger. With a comma delimiter it reads
                    // "Application,,State,Close," followed by the product name.
                    string line = "State" + DeviceEventLoggerDelimiter + "Close" + DeviceEventLoggerDelimiter + Application.ProductName;
                    Debugging.TRACE_EVENT( TraceEventType.Critical, Debugging.TraceEventId.UserAction, methodName + line );
                    this.WriteLine( string.Concat( deviceEventLogger.Delimiter, line ), "Application" );
                    this.deviceEventLogger.Dispose();
                    this.deviceEventLogger = null;
                }

                if( this.applicationDataManager != null )
                {
                    this.applicationDataManager.Dispose();
                    this.applicationDataManager = null;
                }
            }
            catch( Exception exception )
            {
                Debugging.TRACE_EVENT( TraceEventType.Warning,
                                       Debugging.TraceEventId.Warning,
                                       methodName + ": " + exception.ToString() );
            }
        }
        /// <summary>
        /// Handles only changes to "SettingAudioFiles"; every other property name returns at once.
        /// </summary>
        private void audioStreamerLibraryDataManager_PropertyChanged( object sender, PropertyChangedEventArgs e )
        {
            const string methodName = className + "::" + nameof(audioStreamerLibraryDataManager_PropertyChanged);
            Debugging.TRACE_EVENT( TraceEventType.Verbose,
                                   Debugging.TraceEventId.ProgramFlow,
                                   methodName );

            if( e.PropertyName != "SettingAudioFiles" )
            {
                return;
            }

            // When raised off the UI thread, the same handler is queued onto the UI thread through
            // BeginInvoke and this call returns. A BeginInvoke failure, such as a form without a
            // handle, is only traced.
            if( this.InvokeRequired )
            {
                try
                {
                    this.BeginInvoke( this.eventHandlerAudioStreamerLibraryDataManager, sender, e );
                }
                catch( Exception exception )
                {
                    Debugging.TRACE_EVENT( TraceEventType.Error,
                                           Debugging.TraceEventId.Exception,
                                           methodName + ": BeginInvoke Exception: " + exception.ToString() );
                }
                return;
            }
        }
        /// <summary>
        /// Runs when either child form closes. The child is unsubscribed, its SwitchMode and
        /// Restarting values are read, its Restarting is reset, and it is disposed and set to null.
        /// SwitchMode shows the other form and keeps the application running; otherwise the
        /// selector closes.
        /// </summary>
        private void ralriTecForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            const string methodName = className + "::" + nameof(ralriTecForm_FormClosed);
            Debugging.TRACE_EVENT( TraceEventType.Verbose,
                                   Debugging.TraceEventId.ProgramFlow,
                                   methodName );

            try
            {
                bool restarting = false;

                // A sender that is neither child skips both branches and goes straight to closing
                // the selector.
                if( sender == this.ralriTecFormBasicMode )
                {
                    this.ralriTecFormBasicMode.FormClosed -= this.eventHandlerRalriTecFormClosed;
                    bool switchMode = this.ralriTecFormBasicMode.SwitchMode;
                    restarting = this.ralriTecFormBasicMode.Restarting;
                    this.ralriTecFormBasicMode.Restarting = false;
                    this.ralriTecFormBasicMode.Dispose();
                    this.ralriTecFormBasicMode = null;
                    if( switchMode )
                    {
                        // Example: the basic form's switch opens the main form and returns without
                        // closing the selector.
                        this.showRalriTecFormMain();
                        return;
                    }
                }
                else if( sender == this.ralriTecFormMain )
                {
                    this.ralriTecFormMain.FormClosed -= this.eventHandlerRalriTecFormClosed;
                    bool switchMode = this.ralriTecFormMain.SwitchMode;
                    restarting = this.ralriTecFormMain.Restarting;
                    this.ralriTecFormMain.Restarting = false;
                    this.ralriTecFormMain.Dispose();
                    this.ralriTecFormMain = null;
                    if( switchMode )
                    {
                        this.showRalriTecFormBasicMode();
                        return;
                    }
                }

                // Restarting on the selector can only be switched on here, never cleared, so a
                // restart request from a closed child survives to the selector's close.
                if( !this.Restarting )
                    this.Restarting = restarting;
            }
            catch( Exception exception )
            {
                Debugging.TRACE_EVENT( TraceEventType.Error,
                                       Debugging.TraceEventId.Exception,
                                       methodName + ": " + exception.Message );
            }
            // A separate try, so Close still runs when the bookkeeping above throws.
            try
            {
                this.Close();
            }
            catch( Exception exception )
            {
                Debugging.TRACE_EVENT( TraceEventType.Error,
                                           Debugging.TraceEventId.Exception,
                                           methodName + ": " + exception.Message );
            }
        }
        /// <summary>
        /// Marks basic mode for SaveSettings and shows a new basic form owned by this form, sharing
        /// the device manager. Only admins get the main menu strip.
        /// </summary>
        private void showRalriTecFormBasicMode()
        {
            const string methodName = className + "::" + nameof(showRalriTecFormBasicMode);
            Debugging.TRACE_EVENT( TraceEventType.Verbose,
                                   Debugging.TraceEventId.ProgramFlow,
                                   methodName );

            this.basicMode = true;
            this.ralriTecFormBasicMode = new RalriTecFormBasicMode();
            this.ralriTecFormBasicMode.ChildForm = true;
            if( this.isAdmin )
                this.ralriTecFormBasicMode.ShowMainMenuStrip = true;
            this.ralriTecFormBasicMode.FormClosed += this.eventHandlerRalriTecFormClosed;
            this.ralriTecFormBasicMode.DeviceManager = this.deviceManager;
            this.ralriTecFormBasicMode.Show( this );
        }
        /// <summary>
        /// Marks non-basic mode and shows a new main form, owned by this form and sharing the
        /// device manager, with its mode switch visible. It is reached only from OnLoad for admins
        /// or from the basic form's switch.
        /// </summary>
        private void showRalriTecFormMain()
        {
            const string methodName = className + "::" + nameof(showRalriTecFormMain);
            Debugging.TRACE_EVENT( TraceEventType.Verbose,
                                   Debugging.TraceEventId.ProgramFlow,
                                   methodName );

            this.basicMode = false;
            this.ralriTecFormMain = new RalriTecFormMainOld();
            this.ralriTecFormMain.ChildForm = true;
            this.ralriTecFormMain.SwitchModeVisible = true;
            this.ralriTecFormMain.FormClosed += this.eventHandlerRalriTecFormClosed;
            this.ralriTecFormMain.DeviceManager = this.deviceManager;
            this.ralriTecFormMain.Show( this );
        }
        /// <summary>
        /// Returns true when the user is in the built-in Administrators role, or when a member of
        /// the local "administrators" group matches the user. The isAdmin field is also written
        /// here; updateCurrentUser then overwrites it with the return value.
        /// </summary>
        private bool isUserAdmin(WindowsIdentity user)
        {
            const string methodName = className + "::" + nameof(isUserAdmin);
            Debugging.TRACE_EVENT( TraceEventType.Verbose,
                                   Debugging.TraceEventId.ProgramFlow,
                                   methodName );
            try
            {
                WindowsPrincipal principal = new WindowsPrincipal(user);
                // The field gets the role check result before the group members are searched.
                isAdmin = principal.IsInRole(WindowsBuiltInRole.Administrator);
                if (isAdmin)
                {
                    return true;
                }
                else
                {
                    // The local group is read through the WinNT directory provider. Each member is
                    // written as machine name, backslash and member name, traced, and compared
                    // case-insensitively with the identity's Name.
                    DirectoryEntry d = new DirectoryEntry("WinNT://" + System.Environment.MachineName);
                    foreach (object innerChild in (System.Collections.IEnumerable)d.Children.Find("administrators", "group").Invoke("members", null))
                    {
                        DirectoryEntry childEntry = new DirectoryEntry(innerChild);
                        string name = System.Environment.MachineName + "\\" + childEntry.Name;
                        Debugging.TRACE_EVENT( TraceEventType.Critical,
                                               Debugging.TraceEventId.ProgramFlow,
                                               methodName + ": " + name );
                        if (name.ToLower() == user.Name.ToLower())
                        {
                            return true;
                        }
                    }
                }
            }
            catch( Exception exception )
            {
                Debugging.TRACE_EVENT( TraceEventType.Warning,
                                       Debugging.TraceEventId.Warning,
                                       methodName + ": " + exception.Message );
            }

            return false;
        }
        private void systemEvents_SessionSwitch(object sender, SessionSwitchEventArgs e)
        {
            const string methodName = className + "::" + nameof(systemEvents_SessionSwitch);
            Debugging.TRACE_EVENT( TraceEventType.Critical,
                                   Debugging.TraceEventId.ProgramFlow,
                                   methodName + ": " + e.Reason.ToString() );
            if( e == null )
                return;
            if( deviceManager == null )
                return;

            // On a console or remote disconnect, a line such as
            // ",RemoteDisconnect,UserLogout,<user>,RemoteDisconnect" is written. With login
            // enabled, the logger is stopped and connections are closed; the device list is saved
            // only while the main form is open.
            if( e.Reason == SessionSwitchReason.ConsoleDisconnect || e.Reason == SessionSwitchReason.RemoteDisconnect )
            {
                // LogOff
                string line = e.Reason.ToString() + DeviceEventLoggerDelimiter + "UserLogout" + DeviceEventLoggerDelimiter + currentUserName + DeviceEventLoggerDelimiter + e.Reason.ToString();
                Debugging.TRACE_EVENT( TraceEventType.Critical, Debugging.TraceEventId.UserAction, methodName + line );
                this.WriteLine( string.Concat( DeviceEventLoggerDelimiter, line ), "Application" );

                if( loginEnabled )
                {
                    if( this.deviceEventLogger != null )
                        this.deviceEventLogger.Stop();
                    if( this.deviceManager != null )
                    {
                        this.deviceManager.Close();
                        if( this.ralriTecFormMain != null )
                            this.deviceManager.SaveDeviceList();
                    }
                }
            }
            else if( e.Reason == SessionSwitchReason.ConsoleConnect || e.Reason == SessionSwitchReason.RemoteConnect )
            {
                // LogOn
                if( loginEnabled )
                {
                    string line = "Restarting" + DeviceEventLoggerDelimiter + "Update user configuration settings";
                    Debugging.TRACE_EVENT( TraceEventType.Critical, Debugging.TraceEventId.UserAction, methodName + line );
                    this.WriteLine( string.Concat( DeviceEventLoggerDelimiter, line ), "Application" );
                    if( this.ralriTecFormMain != null )
                    {
                        this.ralriTecFormMain.Restarting = true;
                        this.ralriTecFormMain.Close();
                    }
                    else if( this.ralriTecFormBasicMode != null )
                    {
                        this.ralriTecFormBasicMode.Restarting = true;
                        this.ralriTecFormBasicMode.Close();
                    }
                    else
                    {
                        this.Restarting = true;
                        this.Close();
                    }
                }
                else
                    updateCurrentUser(e.Reason.ToString());
            }
            else if( e.Reason == SessionSwitchReason.SessionLogon ||
                     e.Reason == SessionSwitchReason.SessionLock ||
                     e.Reason == SessionSwitchReason.SessionUnlock )
            {
                // Logon, lock and unlock refresh the user and write the reason to the event log;
                // they do not change the visible form.
                updateCurrentUser( e.Reason.ToString() );
            }
            else
            {
                // Any other reason is only logged.
                string line = e.Reason.ToString();
                Debugging.TRACE_EVENT( TraceEventType.Critical, Debugging.TraceEventId.UserAction, methodName + line);
                this.WriteLine( string.Concat( DeviceEventLoggerDelimiter, line ), "Application");
            }
        }
        private void systemEvents_SessionEnded(object sender, SessionEndedEventArgs e)
        {
            const string methodName = className + "::" + nameof(systemEvents_SessionEnded);
            Debugging.TRACE_EVENT( TraceEventType.Critical,
                                   Debugging.TraceEventId.ProgramFlow,
                                   methodName + ": " + e.Reason.ToString() );
            if( e == null )
                return;

            // Every session end is logged with the reason, the user name and the reason again.
            string line = e.Reason.ToString() + DeviceEventLoggerDelimiter + currentUserName + DeviceEventLoggerDelimiter + e.Reason.ToString();
            Debugging.TRACE_EVENT( TraceEventType.Critical, Debugging.TraceEventId.UserAction, methodName + line );
            this.WriteLine( string.Concat( DeviceEventLoggerDelimiter, line ), "Application" );

            // Only a system shutdown closes the form, with Restarting cleared so the close is not
            // treated as a restart; a logoff is only logged.
            if( e.Reason == SessionEndReasons.SystemShutdown )
            {
                this.Restarting = false;
                this.Close();
            }
        }
        private void connect()
        {
            const string methodName = className + "::" + nameof(connect);
            Debugging.TRACE_EVENT( TraceEventType.Verbose,
                                   Debugging.TraceEventId.ProgramFlow,
                                   methodName );

            if( deviceManager == null )
                return;

            if( deviceManager.Connected )
                return;

            try
            {
                deviceManager.Connect();
            }
            catch( Exception exception )
            {
                Debugging.TRACE_EVENT( TraceEventType.Warning, Debugging.TraceEventId.Warning, methodName + ": " + exception.Message );
            }
        }
        /// <summary>
        /// Runs on a thread-pool thread. The timer is stopped so a long cleanup cannot overlap the
        /// next tick, and CHECK_SIZE(false) runs. The finally block always trims the trace-log
        /// folder and restarts the timer.
        /// </summary>
        private void timerTraceLog_Elapsed( object sender, ElapsedEventArgs e )
        {
            const string methodName = className + "::" + nameof(timerTraceLog_Elapsed);
            Debugging.TRACE_EVENT( TraceEventType.Verbose,
                                   Debugging.TraceEventId.ProgramFlow,
                                   methodName );

            try
            {
                timerTraceLog.Stop();
                Debugging.CHECK_SIZE( false );
            }
            catch( Exception exception )
            {
                Debugging.TRACE_EVENT( TraceEventType.Error, Debugging.TraceEventId.Exception, methodName + ": " + exception.Message );
            }
            finally
            {
                // The folder limit in MB comes from the logger, or is 500 when there is none.
                long maxFolderSizeMB = 500;
                if( deviceEventLogger != null )
                    maxFolderSizeMB = deviceEventLogger.FolderSizeLimit;

                this.reduceDirectorySize( Debugging.GET_TRACE_LOGFILE_PATH(), maxFolderSizeMB, ".txt" );

                // dispose may already have set the timer to null. The first tick replaces the
                // 300,100 ms interval with FileSizeTimerInterval, e.g. 86,400,000 ms, so later
                // checks run at that period.
                if( this.timerTraceLog != null )
                {
                    if( this.timerTraceLog.Interval != this.FileSizeTimerInterval )
                        this.timerTraceLog.Interval = this.FileSizeTimerInterval;
                    this.timerTraceLog.Start();
                }
            }
        }
        /// <summary>
        /// Deletes the oldest matching files until the folder, including subfolders, is no larger
        /// than size MB. It returns without changes for a size of zero or less, an empty path or a
        /// missing directory. The elapsed time is always traced.
        /// </summary>
        private void reduceDirectorySize(string path, long size, string extention = ".*")
        {
            const string methodName = className + "::" + nameof(reduceDirectorySize);
            Debugging.TRACE_EVENT(TraceEventType.Verbose,
                                   Debugging.TraceEventId.ProgramFlow,
                                   methodName );

            System.Diagnostics.Stopwatch stopWatch = new System.Diagnostics.Stopwatch();
            stopWatch.Start();

            try
            {
                if( size <= 0 )
                {
                    Debugging.TRACE_EVENT( TraceEventType.Warning,
                                           Debugging.TraceEventId.Warning,
                                           methodName + ": size <= 0");
                    return;
                }
                if (string.IsNullOrEmpty(path))
                {
                    Debugging.TRACE_EVENT( TraceEventType.Warning,
                                           Debugging.TraceEventId.Warning,
                                           methodName + ": path == null" );
                    return;
                }
                if( !Directory.Exists( path ) )
                {
                    Debugging.TRACE_EVENT( TraceEventType.Warning,
                                           Debugging.TraceEventId.Warning,
                                           methodName + ": path does not exist: " + path);
                    return;
                }

                DirectoryInfo dir = new DirectoryInfo(path);
                if (dir == null)
                {
                    Debugging.TRACE_EVENT( TraceEventType.Warning,
                                           Debugging.TraceEventId.Warning,
                                           methodName + ": DirectoryInfo == null: " + path );
                    return;
                }

                var files = dir.EnumerateFiles("*", SearchOption.AllDirectories);
                // Bytes are divided by 1,000,000 in integer (long) arithmetic, so 500,999,999
                // bytes count as 500 and pass a 500 MB limit.
                var foldersize = files.Sum(fi => fi.Length) / 1000000;

                if( foldersize <= size ) // MB
                    return;

                // The over-limit message is logged once before deleting, and the new size is
                // logged once afterwards.
                this.WriteLine( TraceEventType.Critical,
                    Debugging.TraceEventId.UserAction,
                    "Directory size exceeded (MB): " + foldersize.ToString() + " > " + size.ToString() + "," + path, nameof(RalriTecFormSelector) );

                if( extention == "*" || extention == "*.*" )
                    extention = ".*";
                while( foldersize > size )
                {
                    FileInfo fiOldestFile = null;
                    DateTime oldestDate = DateTime.MaxValue;
                    foreach( var fileInfo in files )
                    {
                        if( extention == ".*" )
                            extention = fileInfo.Extension;

                        // Only files whose Extension matches exactly, dot included and with case
                        // counting, are candidates, e.g. ".txt" but not ".TXT".
                        if( extention != fileInfo.Extension )
                            continue;

                        // ChangeLog.txt is never deleted.
                        if( fileInfo.Name == "ChangeLog.txt" )
                            continue;

                        // A strict greater-than keeps the first file found when two files share
                        // the oldest write time.
                        if( oldestDate > fileInfo.LastWriteTime )
                        {
                            oldestDate = fileInfo.LastWriteTime;
                            fiOldestFile = fileInfo;
                        }
                    }
                    // When no candidate is left, the loop stops even though the folder is still
                    // over the limit.
                    if( fiOldestFile == null )
                        break;

                    Debugging.TRACE_EVENT( TraceEventType.Critical, Debugging.TraceEventId.UserAction, "Deleting file: " + fiOldestFile.FullName );
                    File.Delete( fiOldestFile.FullName );
                    // The files are enumerated and summed again after each deletion. Example: with
                    // a 500 MB limit and 620 MB in use, the oldest file goes, the size becomes
                    // e.g. 590, and so on until 500 or less. A failed deletion throws to the catch
                    // and ends the loop.
                    files = dir.EnumerateFiles("*", SearchOption.AllDirectories);
                    foldersize = files.Sum(fi => fi.Length) / 1000000;
                }

                this.WriteLine( TraceEventType.Critical,
                    Debugging.TraceEventId.UserAction,
                    "New directory size (MB): " + foldersize.ToString() + "," + path, nameof(RalriTecFormSelector) );
            }
            catch( Exception exception )
            {
                Debugging.TRACE_EVENT( TraceEventType.Error,
                                       Debugging.TraceEventId.Exception,
                                       methodName + ": " + exception.Message );
            }
            finally
            {
                stopWatch.Stop();
                Debugging.TRACE_EVENT( TraceEventType.Critical,
                                       Debugging.TraceEventId.UserAction,
                                       methodName + ": ElapsedMilliseconds: " + stopWatch.ElapsedMilliseconds.ToString() );
            }

        }
        /// <summary>
        /// Reads the current Windows identity, recomputes isAdmin and logs both. Example: the call
        /// from OnLoad writes ",User,CurrentUser,&lt;name&gt;,IsAdmin,True" under the "Application"
        /// module.
        /// </summary>
        private void updateCurrentUser(string reason)
        {
            const string methodName = className + "::" + nameof(updateCurrentUser);
            Debugging.TRACE_EVENT( TraceEventType.Verbose,
                                   Debugging.TraceEventId.ProgramFlow,
                                   methodName );

            currentUser = WindowsIdentity.GetCurrent();
            isAdmin = this.isUserAdmin(currentUser);
            // The user name is updated only when an identity was returned; otherwise the previous
            // name stays.
            if (currentUser != null)
                currentUserName = currentUser.Name;

            string line = reason + DeviceEventLoggerDelimiter + "CurrentUser" + DeviceEventLoggerDelimiter + currentUserName + DeviceEventLoggerDelimiter + "IsAdmin" + DeviceEventLoggerDelimiter + isAdmin.ToString();
            Debugging.TRACE_EVENT( TraceEventType.Critical, Debugging.TraceEventId.UserAction, methodName + line );
            this.WriteLine( string.Concat( DeviceEventLoggerDelimiter, line ), "Application" );
        }
        #endregion

        #region Overrides

        protected override void Dispose( bool disposing )
        {
            // The class's own cleanup runs whatever the value of disposing, before the components
            // and the base form.
            this.dispose();

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }
        #endregion
        #region Designer
        /// <summary>
        /// A 67 x 46 borderless window, minimized, with no icon and no taskbar entry.
        /// initializeProperties later replaces its Text with the localized resource string.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // RalriTecFormSelector
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(67, 46);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = className;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = className;
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            this.ResumeLayout(false);

        }
        #endregion
    }
}
