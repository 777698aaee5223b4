/*
 * Main window for a basic operating mode, built on TelvotecDeviceFormMain, which supplies the
 * device manager, routing scheme, multicaster and dialog helpers that these overrides extend.
 * Construction runs in a fixed order: a settings probe, input managers, InitializeComponent, then
 * initializeProperties, which creates the tracking lists, the handler delegates and four extra
 * status-strip items. An audio level meter on the status strip is driven by the selected audio
 * streamer's AggregateMaxSample while it plays, and by microphone manager sample events while it
 * is stopped. Alarm switch states of mass-notifier devices and active audio-playback automation
 * events are kept as string lists, each mirrored into a modeless AlarmDialog that disables native
 * controls until it closes. Handlers raised off the UI thread re-post themselves through
 * BeginInvoke using the same delegate fields that are later detached.
 */
#region Using Directives

using System;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Reflection;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Collections.Generic;
using System.Threading;

using NAudio.Telvotec.AudioIo;
using NAudio.Telvotec.Devices;

using AudioStreamerControls.Components;
using AudioStreamerControls.UserControls;
using AudioStreamerControls.Utilities;

using CommonControls;
using CommonControls.Forms;

using CommonLibrary;
using CommonLibrary.BaseTypes;
using CommonLibrary.Devices;
using CommonLibrary.Automation;
using CommonLibrary.Utilities;

using TelvotecControls.Forms;
using TelvotecControls.Dialogs.Files;

using TelvotecLibrary.Devices;
using TelvotecLibrary.Utilities;
using TelvotecLibrary.Tunings;
using TelvotecLibrary.Automation;

using AudioStreamerLibrary.AudioIo;

#endregion

namespace RalriTec.Forms
{
  /// <summary>
  /// The main application form for the RalriTec.
  /// </summary>
  public class RalriTecFormBasicMode : TelvotecControls.Forms.TelvotecDeviceFormMain
  {
    /// <summary>
    /// Prefixed to every trace message together with the method name, e.g.
    /// "RalriTecFormBasicMode::OnLoad".
    /// </summary>
    const string className = "RalriTecFormBasicMode";

    #region Private Fields

    /// <summary>
    /// Read only by handleHotkey, where a true value ignores every hotkey; initializeProperties
    /// sets it to false.
    /// </summary>
    private bool hotkeyDisabled;
    /// <summary>
    /// Backing value for ShowMainMenuStrip; initializeProperties sets it directly to false, and
    /// OnVisibleChanged applies it to the menu strip.
    /// </summary>
    private bool showMainMenuStrip;
    /// <summary>
    /// Singleton microphone manager taken in initializeInputManagers; null when it could not be
    /// obtained, which every handler treats the same as no microphone acquired.
    /// </summary>
    private MicrophoneDeviceManager microphoneManager;
    private ToolStripStatusLabel toolStripStatusLabelStatusAudioPlayback;
    private TschProgressBarAudioPlayback tschProgressBarAudioPlayback;
    private ToolStripStatusLabel toolStripStatusLabelStatusAudioLevel;
    private TschProgressBarAudioLevel toolStripProgressBarAudioLevel;
    /// <summary>
    /// Stored delegate instances let the handlers re-post themselves with BeginInvoke and let
    /// dispose remove exactly the instances that were added.
    /// </summary>
    private EventHandler<MaxSampleEventArgs> eventHandlerMicrophoneManagerMaximumCalculated;
    private EventHandler eventHandlerMicrophoneManagerPropertyChanged;
    /// <summary>
    /// Last level shown on the audio level bar, as a fraction that is scaled by 100 when written to
    /// the bar's Value.
    /// </summary>
    private float lastPeak;
    /// <summary>
    /// Copied from the TelvotecControls settings at the end of LoadSettings; it gates connecting in
    /// OnShown and reconnecting after the device list and options dialogs.
    /// </summary>
    private bool connectOnStartup;
    private EventHandler<DevicePropertyChangedEventArgs> eventHandlerDevicePropertyChanged;
    /// <summary>
    /// Modeless dialog listing active alarm switches; null whenever alarmSwitch1Active and
    /// alarmSwitch2Active are both empty.
    /// </summary>
    private AlarmDialog alarmDialog;
    /// <summary>
    /// Device descriptions (name, or remote end point when the name is empty) whose alarm switch 1
    /// is active with remote playback running; contains no duplicates because entries are added
    /// only when absent.
    /// </summary>
    private List<string> alarmSwitch1Active;
    private List<string> alarmSwitch2Active;
    /// <summary>
    /// Modeless dialog listing the names in activeEvents; closed through closeEventDialog or when
    /// the list empties.
    /// </summary>
    private AlarmDialog eventDialog;
    /// <summary>
    /// ToString() names of automation events whose action is an AudioPlaybackAction and which
    /// reported themselves active; kept free of duplicates.
    /// </summary>
    private List<string> activeEvents;
    private FormClosedEventHandler eventHandlerAlarmDialogFormClosed;
    private FormClosedEventHandler eventHandlerEventDialogFormClosed;

    #endregion

    #region Public Properties

    /// <summary>
    /// Gets or sets the show main menu strip flag.
    /// </summary>   
    [Category("Values"),
    Description("Shows/hides the main menu strip"),
    DefaultValue(false)]
    public bool ShowMainMenuStrip
    {
      get { return showMainMenuStrip; }
      set
      {
        // Only a real change touches the menu strip; while MainMenuStrip is still null the value
        // is kept and OnVisibleChanged applies it later.
        if (showMainMenuStrip != value)
        {
          showMainMenuStrip = value;

          if (MainMenuStrip != null)
          {
            MainMenuStrip.Visible = value;
          }
        }
      }
    }

    #endregion

    #region Protected Properties

    /// <summary>
    /// Gets the device manager as a group manager.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Advanced),
    DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
    Browsable(false)]
    protected ITelvotecGroupManager TelvotecGroupManager
    {
      // Null when the device manager does not implement ITelvotecGroupManager; HandlePlayAudio
      // uses this to choose between the single-device path and the group path.
      get { return DeviceManager as ITelvotecGroupManager; }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Constructs the <see cref="RalriTecFormBasicMode"/>.
    /// </summary>
    public RalriTecFormBasicMode()
    {
      // The constructor stops early on three paths (unreadable settings with a missing config
      // folder, a failure while checking the config, or a missing assembly during
      // InitializeComponent); each calls Close and skips initializeProperties.
      string methodName = "::RalriTecFormBasicMode";

      Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + methodName);

      try
      {
        // Reading any setting forces the settings store to load, so a corrupt or unreadable user
        // configuration surfaces here as an exception.
        var check = CommonLibrary.DataManager.Instance.SettingUpgrade;
      }
      catch (Exception)
      {
        try
        {
          // On failure, the per-user configuration file path is opened only to check that its
          // folder exists; when it does, construction carries on normally.
          var config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal);

          var path = config.FilePath.Substring(0, config.FilePath.LastIndexOf('\\'));

          if (!Directory.Exists(path))
          {
            var message = "Invalid application configuration file: " + path;

            Debugging.TRACE_EVENT(TraceEventType.Error, Debugging.TraceEventId.Exception, className + methodName + ": " + message);

            this.ShowErrorDialog(message);

            // Cancel loading settings
            Close();

            return;
          }
        }
        catch (Exception ex)
        {
          var sMessage = "Invalid application configuration file: ";

          Debugging.TRACE_EVENT(TraceEventType.Error, Debugging.TraceEventId.Exception, className + methodName + ": " + sMessage + Environment.NewLine + ex.ToString());

          this.ShowErrorDialog(sMessage + ex.Message);

          Close();

          return;
        }
      }

      try
      {
        // Input manager failures are only logged, so the form still opens without microphone
        // metering, global input handling or event logging.
        initializeInputManagers();
      }
      catch (Exception ex)
      {
        Debugging.TRACE_EVENT(TraceEventType.Warning, Debugging.TraceEventId.Warning, className + methodName + ": " + ex.ToString());
      }

      try
      {
        // Only FileNotFoundException is translated into a user message here; any other exception
        // from InitializeComponent propagates out of the constructor.
        InitializeComponent();
      }
      catch (System.IO.FileNotFoundException ex)
      {
        Debugging.TRACE_EVENT(TraceEventType.Error, Debugging.TraceEventId.Exception, className + methodName + ": Exception: " + ex.ToString());

        var message = string.Empty;

        // The "AxInterop" test must come before the "Interop" test because
        // "Interop.AXISMEDIACONTROLLib" is a substring of "AxInterop.AXISMEDIACONTROLLib" and
        // would otherwise match both names.
        if (ex.Message.Contains("AxInterop.AXISMEDIACONTROLLib"))
        {
          message = "The following file was not found: AxInterop.AXISMEDIACONTROLLib.dll" + Environment.NewLine + "Please install AXIS Media Control SDK.";
        }
        else if (ex.Message.Contains("Interop.AXISMEDIACONTROLLib"))
        {
          message = "The following file was not found: Interop.AXISMEDIACONTROLLib.dll" + Environment.NewLine + "Please install AXIS Media Control SDK.";
        }
        else if (ex.Message.Contains("Microsoft.DirectX"))
        {
          message = "An error occurred while trying to locate Microsoft DirectX. Please install Microsoft DirectX.";
        }
        else
        {
          message = ex.ToString();
        }

        var caption = StringResourceManager.Instance.Error;
        var icon = MessageBoxIcon.Hand;
        var buttons = MessageBoxButtons.OK;

        MessageBox.Show(message, caption, buttons, icon);

        // Cancel loading settings
        Close();

        return;
      }

      // Runs only after InitializeComponent succeeded, because it adds items to
      // StatusStripFormMain and sets telvotecDeviceNavigatorMap, which must already exist.
      initializeProperties();
    }

    #endregion

    #region Protected Methods

    /// <summary>
    /// Handles the background worker completed event. This event occurs when the background worker thread
    /// has completed it's task.
    /// </summary>
    /// <param name="e">The event arguments object.</param>
    protected override void HandleRunWorkerCompleted(System.ComponentModel.RunWorkerCompletedEventArgs e)
    {
      const string methodName = "::HandleRunWorkerCompleted";

      Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + methodName);

      // The base handler always runs first; focus is moved only when the worker finished without
      // cancellation or error.
      base.HandleRunWorkerCompleted(e);

      if (e.Cancelled)
      {
        Debugging.TRACE_EVENT(TraceEventType.Information, Debugging.TraceEventId.UserAction, className + methodName + ": Background worker cancelled by user.");
        return;
      }
      else if (e.Error != null)
      {
        Debugging.TRACE_EVENT(TraceEventType.Error, Debugging.TraceEventId.Exception, className + methodName + ": An error occurred in the background worker.");
        return;
      }

      setFocus();
    }

    /// <summary>
    /// Handles the <see cref="SelectedDeviceChanged"/> event.
    /// </summary>
    protected override void HandleSelectedDeviceChanged()
    {
      const string methodName = "::HandleSelectedDeviceChanged";

      Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + methodName);

      // The Audio Stream Player (e.g RealtimeStreamPlayer or ScheduledStreamPlayer), resides on a device, and we must tell it to update.
      if (tschProgressBarAudioPlayback != null)
      {
        // The playback progress bar is pointed at the newly selected device's streamer before the
        // base class handles the selection.
        tschProgressBarAudioPlayback.AudioStreamer = SelectedAudioStreamer;
      }

      base.HandleSelectedDeviceChanged();

      setFocus();
    }

    /// <summary>
    /// Handles the <see cref="SelectedDevicePropertyChanged"/> event.
    /// </summary>
    /// <param name="e">The device property changed event arguments.</param>
    protected override void HandleSelectedDevicePropertyChanged(PropertyChangedEventArgs e)
    {
      const string methodName = "::HandleSelectedDevicePropertyChanged";

      Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + methodName);

      // Base handling always runs; the rest of this method updates focus, the coordinate label,
      // the multicast list and the status-strip audio meters only while a device is selected.
      base.HandleSelectedDevicePropertyChanged(e);

      if (SelectedTelvotec == null)
      {
        return;
      }

      setFocus();

      if (SelectedTelvotecDevice != null && SelectedTelvotecDevice.PanTiltControllerConnected)
      {
        // Shows the pan-tilt offset coordinates when a controller is connected; otherwise the
        // spring label is cleared so stale coordinates do not remain.
        UpdateCoordinates(SelectedTelvotecDevice.PanTiltController.OffsetCoordinates);
      }
      else
      {
        SpringLabelText = string.Empty;
      }

      if (RoutingSchemeManager != null)
      {
        // Tell the Multicaster to update if it needs to.
        if (e.PropertyName == "ConnectionState" || e.PropertyName == "StreamSources")
        {
          var telvotecDevice = SelectedTelvotec as TelvotecLibrary.Devices.ITelvotecDevice;

          if (telvotecDevice != null)
          {
            if (telvotecDevice.HasAudioStreamer == true)
            {
              RoutingSchemeManager.UpdateMulticastList();
            }
          }
        }
      }

      var audioStreamDevice = SelectedAudioStreamer;

      // Comes into effect only when the streamer is playing an alert tone.
      if (audioStreamDevice != null && audioStreamDevice.AudioStreamState == AudioStateType.PlayingPlaylist && audioStreamDevice.AudioFileType == RtpPayloadType.PCMU)
      {
        hideAudioLevelProgressBar();
      }
      else if (microphoneManager != null && microphoneManager.MicrophoneAcquired != null)
      {
        showAudioLevelProgressBar();
      }

      // The remaining meter logic runs only with no routing scheme; with a scheme set,
      // HandleMulticasterPropertyChanged drives the meters instead.
      if (RoutingScheme != RoutingSchemeType.None)
        return;

      // Handle the Max Sample for the AudioStreamer.
      if (audioStreamDevice == null)
      {
        // With no streamer, the level is zeroed only when no microphone feeds it, but the bar is
        // hidden in either case.
        if (microphoneManager == null || microphoneManager.MicrophoneAcquired == null)
        {
          lastPeak = 0.0f;
          toolStripProgressBarAudioLevel.Value = (int)(lastPeak * 100);
        }

        hideAudioLevelProgressBar();

        return;
      }
      else
      {
        // Handle the audio playback progress bar.
        if (audioStreamDevice.AudioStreamState == AudioStateType.Stopped)
        {
          // A stopped streamer hides the playback bar and its label; the level bar stays visible
          // only when a microphone is acquired.
          tschProgressBarAudioPlayback.Visible = false;
          toolStripStatusLabelStatusAudioPlayback.Visible = false;

          if (microphoneManager == null || microphoneManager.MicrophoneAcquired == null)
          {
            lastPeak = 0.0f;
            toolStripProgressBarAudioLevel.Value = 0;
            hideAudioLevelProgressBar();
          }
        }
        else
        {
          tschProgressBarAudioPlayback.Visible = true;
          toolStripStatusLabelStatusAudioPlayback.Visible = true;
          // While the streamer is active its aggregate peak drives the meter, e.g. 0.42 sets the
          // bar to 42.
          lastPeak = audioStreamDevice.AggregateMaxSample;
          toolStripProgressBarAudioLevel.Value = (int)(lastPeak * 100);
        }
      }
    }

    /// <summary>
    /// Handles the <see cref="MulticasterPropertyChanged"/> event.
    /// </summary>
    /// <param name="propertyName">THe property that changed.</param>
    protected override void HandleMulticasterPropertyChanged(string propertyName)
    {
      const string methodName = "::HandleMulticasterPropertyChanged";

      Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + methodName);

      // Socket list changes are passed to the base class only and skip the meter update below.
      if (propertyName == "MulticastSocketList")
      {
        base.HandleMulticasterPropertyChanged(propertyName);
        return;
      }

      // The meters are updated here only when a routing scheme is active, which is the opposite
      // case from HandleSelectedDevicePropertyChanged.
      if (RoutingScheme == RoutingSchemeType.None)
        return;

      var audioStreamDevice = SelectedAudioStreamer;

      if (tschProgressBarAudioPlayback != null)
      {
        tschProgressBarAudioPlayback.AudioStreamer = audioStreamDevice;
      }

      if (audioStreamDevice == null)
      {
        // With no streamer but an acquired microphone nothing changes here, leaving the meter to
        // microphoneManager_MaximumCalculated.
        if (microphoneManager == null || microphoneManager.MicrophoneAcquired == null)
        {
          lastPeak = 0.0f;
          toolStripProgressBarAudioLevel.Value = (int)(lastPeak * 100);

          hideAudioLevelProgressBar();

          return;
        }
      }
      else
      {
        // A stopped streamer leaves lastPeak and the bar untouched; only an active streamer
        // overwrites them.
        if (audioStreamDevice.AudioStreamState != AudioStateType.Stopped)
        {
          lastPeak = audioStreamDevice.AggregateMaxSample;
          toolStripProgressBarAudioLevel.Value = (int)(lastPeak * 100);
        }
      }
    }

    /// <summary>
    /// Handles device manager automation events changed.
    /// </summary>
    /// <param name="sender">The event sender.</param>
    /// <param name="e">The event arguments.</param>
    protected override void HandleDeviceManagerAutomationEventsChanged(object sender, System.EventArgs e)
    {
      const string methodName = "::HandleDeviceManagerAutomationEventsChanged";

      Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + methodName);

      // With nothing tracked, any open event dialog is closed and there is nothing to prune.
      if (activeEvents == null || activeEvents.Count <= 0)
      {
        closeEventDialog();
        return;
      }

      // Without an automation manager no tracked event can still exist, so the list is emptied and
      // the dialog closed.
      if (DeviceManager == null || DeviceManager.AutomationManager == null)
      {
        activeEvents.Clear();

        closeEventDialog();

        return;
      }

      // Iterates from the end so RemoveAt(i) does not shift entries that are still to be checked;
      // an entry is kept only if some AudioPlaybackAction event still has the same ToString()
      // name.
      for (var i = activeEvents.Count - 1; i >= 0; i--)
      {
        var bFoundActiveEvent = false;
        var activeEventName = activeEvents[i];

        for (var j = 0; j < DeviceManager.AutomationManager.EventCount; j++)
        {
          var automationEvent = DeviceManager.AutomationManager.Events[j];

          if (automationEvent.Action is AudioPlaybackAction && activeEventName == automationEvent.ToString())
          {
            bFoundActiveEvent = true;
            break;
          }
        }

        if (bFoundActiveEvent == false)
        {
          activeEvents.RemoveAt(i);
        }
      }

      // Pruning always happens, but the dialog text is only rebuilt when the dialog is open; a
      // closed dialog is not reopened here.
      if (eventDialog == null || eventDialog.IsDisposed)
      {
        return;
      }

      if (activeEvents.Count <= 0)
      {
        closeEventDialog();
        return;
      }
      else
      {
        // Builds one line per event, e.g. events "A" and "B" give "A" newline "B" newline; the
        // dialog is updated and raised only when this text differs from the current one.
        var sMessage = string.Empty;

        foreach (var sActiveEvent in activeEvents)
        {
          sMessage += sActiveEvent + Environment.NewLine;
        }

        if (eventDialog != null && eventDialog.Message != sMessage)
        {
          eventDialog.Message = sMessage;
          eventDialog.BringToFront();
        }
      }
    }

    /// <summary>
    /// Handles device manager automation executed.
    /// </summary>
    /// <param name="sender">The event sender.</param>
    /// <param name="e">The event arguments.</param>
    protected override void HandleDeviceManagerAutomationExecuted(object sender, AutomationEventArgs e)
    {
      const string methodName = "::HandleDeviceManagerAutomationExecuted";

      Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + methodName);

      // Only power control automation is handled; for it the matching device is looked up by Guid
      // and a progress dialog is shown for the expected power transition.
      if (e == null || !(e.Automation is PowerControlAction))
      {
        return;
      }

      var pca = e.Automation as PowerControlAction;

      foreach (var baseDevice in DeviceManager.DeviceList)
      {
        var telvotecDevice = baseDevice as ITelvotecDevice;

        if (telvotecDevice != null && telvotecDevice.Guid == pca.DeviceGuid)
        {
          var powerOnDelay = telvotecDevice.PowerOnConnectDelay;
          // The dialog is shown for the opposite of the device's current power state; this method
          // does not change the device's power state itself.
          var powerState = !telvotecDevice.PowerState;

          if (powerState == false)
          {
            // For power off the wait comes from the reset timer interval divided by 1000 and
            // truncated, e.g. 2500 gives 2; PA types then replace it with fixed values of 1 or 4.
            powerOnDelay = (int)(telvotecDevice.DeviceResetTimerInterval / 1000.0);

            if (telvotecDevice.TelvotecType == TelvotecDeviceTypes.TelvotecPa)
            {
              powerOnDelay = 1;
            }
            else if (telvotecDevice.TelvotecType == TelvotecDeviceTypes.TelvotecMiniMnsPa)
            {
              powerOnDelay = 1;
            }
            else if (telvotecDevice.TelvotecType == TelvotecDeviceTypes.TelvotecLrsPa)
            {
              powerOnDelay = 4;
            }
          }

          showPowerToggleDialog(powerState, powerOnDelay, telvotecDevice.DeviceDescription, telvotecDevice.RemoteIpAddress + "," + telvotecDevice.DeviceName);

          // Stops at the first device whose Guid matches, so at most one dialog is shown per
          // execution.
          return;
        }
      }
    }

    /// <summary>
    /// Handles device manager automation event active state changed.
    /// </summary>
    /// <param name="sender">The event sender.</param>
    /// <param name="e">The event arguments.</param>
    protected override void HandleDeviceManagerAutomationEventActiveStateChanged(object sender, System.EventArgs e)
    {
      const string methodName = "::HandleDeviceManagerAutomationEventActiveStateChanged";

      Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + methodName);

      // Only Event senders with an AudioPlaybackAction are tracked; other automation is ignored.
      var automationEvent = sender as Event;

      if (automationEvent == null)
      {
        return;
      }

      if (!(automationEvent.Action is AudioPlaybackAction))
      {
        return;
      }

      var sAutomationEventName = automationEvent.ToString();

      // An inactive event is removed only if it was tracked; an untracked inactive event returns
      // without touching the dialog.
      if (automationEvent.IsActive == false)
      {
        if (!activeEvents.Contains(sAutomationEventName))
        {
          return;
        }

        activeEvents.Remove(sAutomationEventName);
      }
      else
      {
        if (!activeEvents.Contains(sAutomationEventName))
        {
          activeEvents.Add(sAutomationEventName);
        }
      }

      // When the last event goes inactive, native controls are re-enabled and the dialog is
      // disposed with its closed handler detached first.
      if (activeEvents.Count <= 0)
      {
        if (eventDialog != null)
        {
          SetNativeEnabled(true);
          eventDialog.FormClosed -= eventHandlerEventDialogFormClosed;
          eventDialog.Dispose();
          eventDialog = null;
        }

        return;
      }

      // A fresh dialog is created when none exists or the previous one was disposed; native
      // controls are disabled while it is open and re-enabled by closeEventDialog or
      // eventDialog_FormClosed.
      if (eventDialog == null || eventDialog.IsDisposed)
      {
        var sMessage = string.Empty;

        foreach (var sActiveEvent in activeEvents)
        {
          sMessage += sActiveEvent + Environment.NewLine;
        }

        eventDialog = new AlarmDialog(sMessage, "Automation Event Active");

        SetChildFormStartPosition( eventDialog );

        // The closed handler is attached before Show so a user close always reaches
        // eventDialog_FormClosed.
        eventDialog.FormClosed += eventHandlerEventDialogFormClosed;

        SetNativeEnabled(false);

        eventDialog.Show();
      }
      else
      {
        var message = string.Empty;

        foreach (var sActiveEvent in activeEvents)
        {
          message += sActiveEvent + Environment.NewLine;
        }

        // Comparing the text avoids raising an unchanged dialog to the front on every state
        // change.
        if (eventDialog != null && eventDialog.Message != message)
        {
          eventDialog.Message = message;
          eventDialog.BringToFront();
        }
      }
    }

    /// <summary>
    /// Handles the <see cref="RoutingSchemeChanged"/> event.
    /// </summary>
    protected override void HandleRoutingSchemeChanged()
    {
      const string methodName = "::HandleRoutingSchemeChanged";

      Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + methodName);

      base.HandleRoutingSchemeChanged();
    }

    /// <summary>
    /// Handles the <see cref="DeviceManagerStateChanged"/> event.
    /// </summary>
    protected override void HandleDeviceManagerStateChanged()
    {
      const string methodName = "::HandleDeviceManagerStateChanged";

      Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + methodName);

      base.HandleDeviceManagerStateChanged();
    }

    /// <summary>
    /// Handles the device power toggle.
    /// </summary>
    /// <param name="device">The control device.</param>
    /// <param name="suppressWarnings">True to skip the power off warning.</param>
    protected override void HandleDevicePowerToggle(ICommunicationsDevice device, bool suppressWarnings = false)
    {
      const string methodName = "::HandleDevicePowerToggle";

      Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + methodName);

      // Serializes power toggles through the base class's PowerLock object while the state is
      // read, flipped and the progress dialog shown.
      lock (PowerLock)
      {
        // Power toggle only for MNS devices.
        var telvotecMnsDevice = device as TelvotecMnsDevice;

        // Power toggling applies only to connected MNS devices; anything else is traced and
        // ignored.
        if (telvotecMnsDevice == null || telvotecMnsDevice.NotConnected)
        {
          Debugging.TRACE_EVENT(TraceEventType.Warning, Debugging.TraceEventId.Warning, className + methodName + ": controlDevice == null || controlDevice.NotConnected == true");
          return;
        }

        if (!suppressWarnings)
        {
          var showPowerOffWarning = CommonControls.Properties.Settings.Default.SettingShowPowerOffWarning;

          // The confirmation is offered only when powering off (PowerState currently true) and the
          // warning setting is enabled; powering on never asks.
          if (telvotecMnsDevice.PowerState)
          {
            if (showPowerOffWarning)
            {
              var message = "You are about to power off. Do you wish to continue?";
              var caption = "Power Off Warning";
              var icon = MessageBoxIcon.Exclamation;
              var buttons = MessageBoxButtons.YesNo;

              // The ref flag lets the dialog change the warning preference; anything but Yes
              // cancels the toggle, and a changed preference is saved only after Yes.
              if (ShowMessageDialog(message, caption, buttons, icon, ref showPowerOffWarning) != DialogResult.Yes)
              {
                return;
              }

              if (CommonControls.Properties.Settings.Default.SettingShowPowerOffWarning != showPowerOffWarning)
              {
                CommonControls.Properties.Settings.Default.SettingShowPowerOffWarning = showPowerOffWarning;
                CommonControls.Properties.Settings.Default.Save();
              }
            }
          }
        }

        // The new state is the inverse of the current one, and it is written to the device before
        // the progress dialog appears.
        var powerState = !telvotecMnsDevice.PowerState;
        telvotecMnsDevice.PowerState = powerState;

        var powerOnDelay = telvotecMnsDevice.PowerOnConnectDelay;

        if (powerState == false)
        {
          // Same delay rule as HandleDeviceManagerAutomationExecuted: power on uses
          // PowerOnConnectDelay, power off uses the truncated reset interval in thousandths or a
          // fixed value for PA types.
          powerOnDelay = (int)(telvotecMnsDevice.DeviceResetTimerInterval / 1000.0);

          if (telvotecMnsDevice.TelvotecType == TelvotecDeviceTypes.TelvotecPa)
          {
            powerOnDelay = 1;
          }
          else if (telvotecMnsDevice.TelvotecType == TelvotecDeviceTypes.TelvotecMiniMnsPa)
          {
            powerOnDelay = 1;
          }
          else if (telvotecMnsDevice.TelvotecType == TelvotecDeviceTypes.TelvotecLrsPa)
          {
            powerOnDelay = 4;
          }
        }

        showPowerToggleDialog(powerState, powerOnDelay, telvotecMnsDevice.DeviceDescription, telvotecMnsDevice.RemoteIpAddress + "," + telvotecMnsDevice.DeviceName);
      }
    }

    /// <summary>
    /// Handles the <see cref="PlayAudio"/> event.
    /// </summary>
    /// <param name="sender"> The sender object.</param>
    /// <param name="e"> The event arguments object.</param>
    protected override void HandlePlayAudio(object sender, EventArgs e)
    {
      const string methodName = "::HandlePlayAudio";

      Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + methodName);

      var setVolume = false;
      // SetVolume is read only when the arguments are PlayAudioEventArgs; plain EventArgs leave it
      // false.
      if (e is PlayAudioEventArgs)
      {
        setVolume = ((PlayAudioEventArgs)e).SetVolume;
      }

      // Without a group manager only the selected MNS device is prepared; with one, preparation is
      // passed to PlaybackInitiating.
      if (TelvotecGroupManager == null)
      {
        var telvotecMnsDevice = SelectedTelvotecDevice as TelvotecLibrary.Devices.ITelvotecMnsDevice;

        // The single-device path needs a connected audio streamer; otherwise playback preparation
        // is skipped.
        if (telvotecMnsDevice == null || !telvotecMnsDevice.AudioStreamerConnected || telvotecMnsDevice.AudioStreamer == null)
        {
          return;
        }

        // With a connected mass notifier and a positive playback delay, the device is unmuted when
        // SetVolume was requested and the mass notifier's device power is set, then the method
        // stops.
        if (telvotecMnsDevice.MassNotifierConnected == true && telvotecMnsDevice.AudioStreamer.PlaybackDelay > 0)
        {
          if (setVolume == true)
          {
            telvotecMnsDevice.Mute = false;
          }

          telvotecMnsDevice.MassNotifier.SetDevicePower((BitFlag16)0xFFFF);

          return;
        }

        // A device that has a mass notifier but failed the check above gets no preparation at all;
        // only devices without one are powered on.
        if (telvotecMnsDevice.HasMassNotifier)
        {
          return;
        }

        if (telvotecMnsDevice.PowerState != true)
        {
          telvotecMnsDevice.PowerState = true;
        }

        return;
      }
      else
      {
        TelvotecGroupManager.PlaybackInitiating(setVolume);
        return;
      }
    }

    /// <summary>
    /// Loads all settings.
    /// </summary>
    protected override void LoadSettings()
    {
      const string methodName = "::LoadSettings";

      Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + methodName);

      try
      {
        // Load base settings.
        base.LoadSettings();

        // Test mode raises the default volume limit of each of the three libraries to 100, saving
        // each one only when its value differed.
        if (CommonControls.Properties.Settings.Default.SettingTestMode)
        {
          if (AudioAmplifierLibrary.DataManager.Instance.SettingDefaultVolumePercentageLimit != 100)
          {
            AudioAmplifierLibrary.DataManager.Instance.SettingDefaultVolumePercentageLimit = 100;
            AudioAmplifierLibrary.DataManager.Instance.Save();
          }

          if (AudioStreamerLibrary.DataManager.Instance.SettingDefaultVolumePercentageLimit != 100)
          {
            AudioStreamerLibrary.DataManager.Instance.SettingDefaultVolumePercentageLimit = 100;
            AudioStreamerLibrary.DataManager.Instance.Save();
          }

          if (MassNotificationLibrary.DataManager.Instance.SettingDefaultVolumePercentageLimit != 100)
          {
            MassNotificationLibrary.DataManager.Instance.SettingDefaultVolumePercentageLimit = 100;
            MassNotificationLibrary.DataManager.Instance.Save();
          }
        }

        // Set the location.
        Point point = CommonControls.Properties.Settings.Default.SettingFormMainPosition;

        // The saved position is applied only when neither coordinate is below PointZero, so a
        // negative saved position keeps the default location.
        if (point.X >= PointZero.X && point.Y >= PointZero.Y)
        {
          Location = point;
        }

        // Set the size.
        Size size = CommonControls.Properties.Settings.Default.SettingFormMainSize;

        // A saved size equal to SizeZero means none was stored, and the designer size is kept.
        if (size != SizeZero)
        {
          Size = size;
        }

        // Set the window state to maximized if last maximized.
        Maximized = CommonControls.Properties.Settings.Default.SettingFormMainMaximized;

        // Maximized comes from the stored flag; OnLocationChanged also reads it.
        if (Maximized)
        {
          WindowState = FormWindowState.Maximized;
        }

        // Load the map option settings.
        telvotecDeviceNavigatorMap.LoadOptionSettings();

        // The web information server is started on every settings load, through the device
        // manager.
        DeviceManager.StartWebInformationServer();

        if (ToolsDialog != null)
        {
          ToolsDialog.LoadAudioFileList();
          ToolsDialog.LoadAudioPresetList();
        }

        if (telvotecUserControlToolsAudioPresets != null)
        {
          telvotecUserControlToolsAudioPresets.LoadAudioPresets();
        }

        // A stored splitter distance is applied only when it lies strictly between the panel
        // minimum size and the container's extent; the main splitter is horizontal so its bound is
        // Height, the others use Width.
        var sd = RalriTec.Properties.Settings.Default.SettingSplitterDistancePresets;

        if (sd > splitContainerMain.Panel1MinSize && sd < splitContainerMain.Height)
        {
          splitContainerMain.SplitterDistance = sd;
        }

        sd = RalriTec.Properties.Settings.Default.SettingSplitterDistanceStatus;

        if (sd > splitContainerLeft.Panel1MinSize && sd < splitContainerLeft.Width)
        {
          splitContainerLeft.SplitterDistance = sd;
        }

        sd = RalriTec.Properties.Settings.Default.SettingSplitterDistanceGroups;

        // The groups splitter is checked against Panel2MinSize rather than Panel1MinSize.
        if (sd > splitContainerRight.Panel2MinSize && sd < splitContainerRight.Width)
        {
          splitContainerRight.SplitterDistance = sd;
        }
      }
      catch (Exception ex)
      {
        // Any failure is only traced, and the remaining steps of the try block are skipped.
        Debugging.TRACE_EVENT(TraceEventType.Error, Debugging.TraceEventId.Exception, className + methodName + ": Error loading settings: " + ex.ToString());
      }

      // Read outside the try block, so the connect flag is loaded even when restoring the layout
      // failed.
      connectOnStartup = TelvotecControls.Properties.Settings.Default.SettingConnectOnStartup;
    }

    /// <summary>
    /// Saves all settings.
    /// </summary>
    protected override void SaveSettings()
    {
      const string methodName = "::SaveSettings";

      Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + methodName);

      try
      {
        // Save basic data.
        RalriTec.Properties.Settings.Default.SettingSplitterDistance = splitContainerMain.SplitterDistance;
        // SettingSplitterDistance and SettingSplitterDistancePresets receive the same main
        // splitter value; LoadSettings reads back only the Presets, Status and Groups values.
        RalriTec.Properties.Settings.Default.SettingSplitterDistancePresets = splitContainerMain.SplitterDistance;
        RalriTec.Properties.Settings.Default.SettingSplitterDistanceStatus = splitContainerLeft.SplitterDistance;
        RalriTec.Properties.Settings.Default.SettingSplitterDistanceGroups = splitContainerRight.SplitterDistance;
        // This application's settings are saved before the map and base settings, so a failure in
        // a later step does not lose the splitter positions.
        RalriTec.Properties.Settings.Default.Save();

        // Save device navigator map data.
        telvotecDeviceNavigatorMap.SaveMapSettings();

        // Base settings are saved last; an exception from the map save skips it and is only
        // traced.
        base.SaveSettings();
      }
      catch (Exception ex)
      {
        Debugging.TRACE_EVENT(TraceEventType.Error, Debugging.TraceEventId.Exception, className + methodName + ": Error saving settings: " + ex.ToString());
      }
    }

    /// <summary>
    /// Subscribes device manager events.
    /// </summary>
    /// <param name="value">The event publisher from which the events are published.</param>
    protected override void SubscribeDeviceManagerEvents(IDeviceManager value)
    {
      const string methodName = "::SubscribeDeviceManagerEvents";

      // The base subscriptions always run; the extra DevicePropertyChanged handler is added only
      // for a non-null manager.
      Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + methodName);

      // Always Handle base events.
      base.SubscribeDeviceManagerEvents(value);

      // Subscribe to additional events.
      if (value != null)
      {
        // Additional events for the RalriTec.
        value.DevicePropertyChanged += eventHandlerDevicePropertyChanged;
      }
    }

    /// <summary>
    /// Unsubscribes device manager events.
    /// </summary>
    /// <param name="value">The event publisher from which the events are subscribed to.</param>
    protected override void UnsubscribeDeviceManagerEvents(IDeviceManager value)
    {
      const string methodName = "::UnsubscribeDeviceManagerEvents";

      Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + methodName);

      // Always Handle base events.
      base.UnsubscribeDeviceManagerEvents(value);

      // Unsubscribe to additional events.
      if (value != null)
      {
        // Additional events for the RalriTec.
        value.DevicePropertyChanged -= eventHandlerDevicePropertyChanged;
      }
    }

    /// <summary>
    /// Shows the about box dialog.
    /// </summary>
    protected override void ShowAboutBox()
    {
      const string methodName = "::ShowAboutBox";

      Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + methodName);

      // The about box is modal and disposed as soon as it closes.
      var dialog = CreateNewChildForm(typeof(AboutBox)) as AboutBox;

      dialog.ShowDialog();
      dialog.Dispose();
    }

    /// <summary>
    /// Shows the manage device list dialog.
    /// </summary>
    protected override void ShowManageDeviceListDialog()
    {
      const string methodName = "::ShowManageDeviceListDialog";

      Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + methodName);

      // The connection state is recorded before the dialog because the check below may disconnect
      // the device manager.
      var wasConnected = false;

      if (DeviceManager != null && DeviceManager.DeviceCount > 0)
      {
        wasConnected = DeviceManager.Connected;
      }

      // Check production status.
      if (GetDeviceManagerConnectedStatus(false, "manage the device list", true) == true)
      {
        return;
      }

      // The current list is saved first so the list manager dialog edits the latest data.
      DeviceManager.SaveDeviceList();

      TelvotecDeviceListManagerDialog = CreateNewChildForm(typeof(RalriTecFormListManager)) as RalriTecFormListManager;

      if (TelvotecDeviceListManagerDialog.ShowDialog() == DialogResult.OK)
      {
        // The device list is reloaded only when the dialog ended with OK and reports a
        // modification.
        if (((RalriTecFormListManager)TelvotecDeviceListManagerDialog).DeviceListModified)
        {
          DeviceManager.LoadDeviceList();
        }
      }

      TelvotecDeviceListManagerDialog.Dispose();
      TelvotecDeviceListManagerDialog = null;

      // Reconnection happens only when the manager was connected before, connect-on-startup is
      // enabled and devices remain after the edit.
      if (wasConnected && (connectOnStartup == true) && (DeviceManager != null) && (DeviceManager.DeviceCount > 0))
      {
        DeviceManager.Connect();
      }
    }

    /// <summary>
    /// Shows the options and settings dialog.
    /// </summary>
    protected override void ShowOptionsAndSettingsDialog()
    {
      const string methodName = "::ShowOptionsAndSettingsDialog";

      Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + methodName);

      var wasConnected = false;

      if (DeviceManager != null && DeviceManager.DeviceCount > 0)
      {
        wasConnected = DeviceManager.Connected;
      }

      var dialog = new FormDeviceOptions();

      // The dialog's restart request is copied into the base Restarting flag before the dialog is
      // disposed.
      ShowOptionsAndSettingsDialog(dialog, true); base.Restarting = dialog.RestartApplication;
      dialog.Dispose();
      dialog = null;

      // A requested restart closes the form immediately and skips reconnection.
      if (Restarting)
      {
        Close();
        return;
      }

      if (wasConnected && (connectOnStartup == true))
      {
        if (DeviceManager != null && DeviceManager.DeviceCount > 0)
        {
          // Connect is called only if the options dialog left the manager disconnected.
          if (DeviceManager.Connected == false)
          {
            DeviceManager.Connect();
          }
        }
      }
    }

    /// <summary>
    /// Shows the tools dialog.
    /// </summary>
    protected override void ShowToolsDialog()
    {
      const string methodName = "::ShowToolsDialog";

      Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + methodName);

      // Only one tools dialog exists at a time: a missing or disposed one is created and wired up,
      // while an existing one is only raised.
      if (ToolsDialog == null || ToolsDialog.IsDisposed)
      {
        ToolsDialog = CreateNewChildForm(typeof(TelvotecDeviceDialogTools)) as TelvotecDeviceDialogTools;

        // The new dialog starts with the currently selected device and streamer, and its audio
        // file events are routed to the base handlers.
        ToolsDialog.Telvotec = SelectedTelvotec;
        ToolsDialog.AudioStreamer = SelectedAudioStreamer;

        ToolsDialog.AudioFileListChanged += EventHandlerAudioFileListChanged;
        ToolsDialog.SelectedAudioFileChanged += EventHandlerSelectedAudioFileChanged;

        ToolsDialog.Show();
      }
      else
      {
        ToolsDialog.BringToFront();
      }
    }

    /// <summary>
    /// Shows the automation dialog.
    /// </summary>
    protected override void ShowAutomationDialog()
    {
      const string methodName = "::ShowAutomationDialog";

      Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + methodName);

      var dialog = CreateNewChildForm(typeof(TelvotecControls.Forms.TelvotecAutomationManagerForm)) as TelvotecControls.Forms.TelvotecAutomationManagerForm;

      // Null when the device manager is not a TelvotecGroupManager.
      dialog.TelvotecGroupManager = DeviceManager as TelvotecLibrary.Devices.TelvotecGroupManager;

      dialog.ShowDialog();
      dialog.Dispose();
    }

    /// <summary>
    /// Shows the cancel closing dialog.
    /// </summary>
    /// <returns> True when the cancel dialog should be shown, false to not show the cancel dialog.</returns>
    protected override bool ShowCancelClosingDialog()
    {
      const string methodName = "::ShowCancelClosingDialog";

      Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + methodName);

      // When switching modes the closing confirmation is skipped; otherwise the base class
      // decides.
      if (SwitchMode)
      {
        return false;
      }

      return base.ShowCancelClosingDialog();
    }

    /// <summary>
    /// Upgrades application settings from a previous installation.
    /// </summary>
    protected override void UpgradeSettings()
    {
      const string methodName = "::UpgradeSettings";

      Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + methodName);

      // This application's settings are upgraded from the previous installation and saved before
      // the base class upgrades the shared settings.
      RalriTec.Properties.Settings.Default.Upgrade();
      RalriTec.Properties.Settings.Default.Save();
      base.UpgradeSettings();
    }

    #region Device Navigator Event Handling Methods

    /// <summary>
    /// Subscribes device navigator events.
    /// </summary>
    /// <param name="value">The event publisher from which the events are published.</param>
    protected override void SubscribeDeviceNavigatorEvents(CommonControls.UserControls.DeviceNavigators.IDeviceNavigator value)
    {
      const string methodName = "::SubscribeDeviceNavigatorEvents";

      Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + methodName);

      base.SubscribeDeviceNavigatorEvents(value);
    }

    /// <summary>
    /// Unsubscribes device navigator events.
    /// </summary>
    /// <param name="value">The event publisher from which the events are subscribed to.</param>
    protected override void UnsubscribeDeviceNavigatorEvents(CommonControls.UserControls.DeviceNavigators.IDeviceNavigator value)
    {
      const string methodName = "::UnsubscribeDeviceNavigatorEvents";

      Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + methodName);

      base.UnsubscribeDeviceNavigatorEvents(value);
    }

    #endregion

    #region OnMethods

    /// <summary>
    /// Raises the <see cref="OnLoad"/> event.
    /// </summary>
    /// <param name="e">The event arguments.</param>
    protected override void OnLoad(EventArgs e)
    {
      const string methodName = "::OnLoad";

      Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + methodName);

      base.OnLoad(e);
    }

    /// <summary>
    /// Raises the <see cref="OnShown"/> event.
    /// </summary>
    /// <param name="e">The event arguments.</param>
    protected override void OnShown(EventArgs e)
    {
      const string methodName = "::OnShown";

      Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + methodName);

      // Call the base class.
      base.OnShown(e);

      // Set the routing scheme.
      if (RoutingScheme == RoutingSchemeType.None)
      {
        // Without a routing scheme the form defaults to multicast.
        RoutingScheme = RoutingSchemeType.Multicast;
      }

      // Go through the guids and enable the guid with the ip session id if none are enabled.
      if (RoutingScheme == RoutingSchemeType.Unicast && Multicaster != null)
      {
        // Counts enabled end points; when none is enabled and at least one exists, the first
        // (index 0) is enabled so unicast has a target.
        int i = 0;
        foreach (MulticastEndPoint multicastEndPoint in Multicaster.MulticastEndPoints)
        {
          if (multicastEndPoint.Enabled == true)
          {
            i++;
          }
        }

        if (i <= 0 && Multicaster.MulticastEndPoints.Count > 0)
        {
          Multicaster.SetEndPointEnableState(0, true);
        }
      }

      // Connect on startup.
      if (connectOnStartup && DeviceManager != null && DeviceManager.DeviceCount > 0)
      {
        DeviceManager.Connect();
      }
    }

    /// <summary>
    /// Raises the <see cref="OnVisibleChanged(EventArgs)"/> event.
    /// </summary>
    /// <param name="e">The event arguments.</param>
    protected override void OnVisibleChanged(EventArgs e)
    {
      const string methodName = "::OnVisibleChanged";

      Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + methodName);

      base.OnVisibleChanged(e);

      // Applies the stored menu flag each time visibility changes, since the designer creates the
      // menu strip visible.
      if (MainMenuStrip != null)
      {
        MainMenuStrip.Visible = ShowMainMenuStrip;
      }
    }

    /// <summary>
    /// Raises the <see cref="OnLocationChanged(EventArgs)"/> event.
    /// </summary>
    /// <param name="e">The event arguments.</param>
    protected override void OnLocationChanged(EventArgs e)
    {
      const string methodName = "::OnLocationChanged";

      Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + methodName);

      base.OnLocationChanged(e);

      // Both coordinates equal to -32000 while the Maximized flag is set move the form back to (0,
      // 0); other positions are only traced.
      if (Location.X == -32000 && Location.Y == -32000 && Maximized == true)
      {
        Debugging.TRACE_EVENT(TraceEventType.Information, Debugging.TraceEventId.Exception, className + methodName);

        Location = new Point(0, 0);
      }
      else
      {
        Debugging.TRACE_EVENT(TraceEventType.Information, Debugging.TraceEventId.Exception, className + methodName);
      }
    }

    /// <summary>
    /// Handles the key up hook event.
    /// </summary>
    /// <param name="e"> The event arguments that were passed to this method call.</param>
    protected override void HandleKeyUp(KeyEventArgs e)
    {
      // The base implementation is not called, so a key-up does nothing here beyond the trace.
      const string methodName = "::HandleKeyUp";

      Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + methodName);
    }

    #endregion

    #endregion

    #region Private Methods

    /// <summary>
    /// Initializes the properties.
    /// </summary>
    private void initializeProperties()
    {
      const string methodName = "::initializeProperties";

      Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + methodName);

      // Initialize private variables.
      hotkeyDisabled = false;
      showMainMenuStrip = false;
      activeEvents = new List<string>();
      // These delegate instances are the ones attached and later detached by the dialog code and
      // the device manager subscriptions.
      eventHandlerEventDialogFormClosed = new FormClosedEventHandler(eventDialog_FormClosed);
      alarmSwitch1Active = new List<string>();
      alarmSwitch2Active = new List<string>();
      eventHandlerAlarmDialogFormClosed = new FormClosedEventHandler(alarmDialog_FormClosed);
      eventHandlerDevicePropertyChanged = new EventHandler<DevicePropertyChangedEventArgs>(deviceManager_DevicePropertyChanged);

      // Set the form title bar text.
      Text = StringResourceManager.Instance.RalriTec;

      // Startup connection stays off until LoadSettings reads the stored setting.
      connectOnStartup = false;

      lastPeak = 0.0f;

      WarningOnFormClosingEnabled = true;

      // The map is read-only in this mode.
      telvotecDeviceNavigatorMap.ReadOnly = true;

      // Assign the status strip items.
      toolStripStatusLabelStatusAudioPlayback = new ToolStripStatusLabel();
      toolStripStatusLabelStatusAudioPlayback.Margin = new Padding(1, 3, 1, 3);
      toolStripStatusLabelStatusAudioPlayback.Name = "toolStripStatusLabelStatusAudioPlayback";
      toolStripStatusLabelStatusAudioPlayback.Size = new Size(61, 20);
      toolStripStatusLabelStatusAudioPlayback.Text = StringResourceManager.Instance.Playback;
      toolStripStatusLabelStatusAudioPlayback.TextAlign = ContentAlignment.MiddleLeft;
      toolStripStatusLabelStatusAudioPlayback.Visible = false;
      StatusStripFormMain.Items.Add(toolStripStatusLabelStatusAudioPlayback);

      tschProgressBarAudioPlayback = new TschProgressBarAudioPlayback();
      tschProgressBarAudioPlayback.AutoSize = false;
      tschProgressBarAudioPlayback.Name = "tschProgressBarAudioPlayback";
      tschProgressBarAudioPlayback.Size = new Size(100, 20);
      tschProgressBarAudioPlayback.Visible = false;
      StatusStripFormMain.Items.Add(tschProgressBarAudioPlayback);

      toolStripStatusLabelStatusAudioLevel = new ToolStripStatusLabel();
      toolStripStatusLabelStatusAudioLevel.Margin = new Padding(1, 3, 1, 3);
      toolStripStatusLabelStatusAudioLevel.Name = "toolStripStatusLabelStatusAudioLevel";
      toolStripStatusLabelStatusAudioLevel.Size = new Size(61, 20);
      toolStripStatusLabelStatusAudioLevel.Text = string.Empty;
      toolStripStatusLabelStatusAudioLevel.TextAlign = ContentAlignment.MiddleLeft;
      StatusStripFormMain.Items.Add(toolStripStatusLabelStatusAudioLevel);

      toolStripProgressBarAudioLevel = new TschProgressBarAudioLevel();
      toolStripProgressBarAudioLevel.AutoSize = false;
      toolStripProgressBarAudioLevel.Name = "toolStripProgressBarAudioLevel";
      toolStripProgressBarAudioLevel.Size = new Size(100, 20);
      StatusStripFormMain.Items.Add(toolStripProgressBarAudioLevel);

      // Initially show, otherwise the progress bar won't paint.
      showAudioLevelProgressBar();
    }

    /// <summary>
    /// Finalize object resources.
    /// </summary>
    private void dispose()
    {
      const string methodName = "::dispose";

      Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + methodName);

      // Both microphone handlers are detached; the singleton manager itself is disposed only when
      // this form is not a child form.
      if (microphoneManager != null)
      {
        microphoneManager.MaximumCalculated -= eventHandlerMicrophoneManagerMaximumCalculated;
        microphoneManager.PropertyChanged -= eventHandlerMicrophoneManagerPropertyChanged;

        if (ChildForm == false)
        {
          microphoneManager.Dispose();
        }

        microphoneManager = null;
      }

      if (alarmDialog != null)
      {
        alarmDialog.Dispose();
        alarmDialog = null;
      }

      // The device event logger is disposed only by a form that is not a child form, matching the
      // microphone manager rule.
      if (ChildForm == false)
      {
        if (DeviceEventLogger != null)
        {
          DeviceEventLogger.Dispose();
          DeviceEventLogger = null;
        }
      }

      // The event dialog is closed last, which also re-enables native controls if it was open.
      closeEventDialog();
    }

    /// <summary>
    /// Closes the active events dialog.
    /// </summary>
    private void closeEventDialog()
    {
      const string methodName = "::closeEventDialog";

      Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + methodName);

      // Safe to call repeatedly: a missing or already disposed dialog is ignored.
      if (eventDialog == null || eventDialog.IsDisposed)
      {
        return;
      }

      SetNativeEnabled(true);
      // The handler is detached before Dispose so this closing path cannot run
      // eventDialog_FormClosed, whose non-OK branch aborts automation or stops the multicaster.
      eventDialog.FormClosed -= eventHandlerEventDialogFormClosed;
      eventDialog.Dispose();
      eventDialog = null;
    }

    /// <summary>
    /// Sets focus.
    /// </summary>
    private void setFocus()
    {
      const string methodName = "::setFocus";

      Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + methodName);

      // Do not set focus when the tool dialog is visible.
      if ((ToolsDialog != null && ToolsDialog.Visible) ||
        (StatusDialog != null && StatusDialog.Visible) ||
        telvotecDeviceNavigatorMap.Focused)
      {
        return;
      }

      // Do not set focus when the device communication timeout dialog is visible.
      if (DeviceCommunicationTimeoutDialogList != null && DeviceCommunicationTimeoutDialogList.Count > 0)
      {
        return;
      }

      // Set focus.
      if (SelectedTelvotecDevice == null || (SelectedTelvotecDevice.PanTiltControllerConnected == false || SelectedTelvotecDevice.ConnectionState != ConnectionStateType.Connected))
      {
        if (DeviceManager != null && DeviceManager is Control && ((Control)DeviceManager).Focused == false)
        {
          ((Control)DeviceManager).Focus();
        }
      }
    }

    /// <summary>
    /// Shows the power toggle dialog as a mediator while the other tier turns power ON or OFF.
    /// </summary>
    /// <param name="state"> True for a power on, otherwise a power off state.</param>
    /// <param name="delay"> The delay until the other tier is powered.</param>
    /// <param name="description"> The device description string.</param>
    /// <param name="endpoint"> The device endpoint string.</param>
    private void showPowerToggleDialog(bool state, int delay, string description, string endpoint)
    {
      const string methodName = "::showPowerToggleDialog";

      Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + methodName);

      // The wait cursor covers the whole modal wait and is reset after either dialog closes.
      this.Cursor = Cursors.WaitCursor;

      System.Threading.Thread.Sleep(10);

      if (state)
      {
        // Logged at Critical level so power changes appear in the trace whatever the verbosity.
        Debugging.TRACE_EVENT(TraceEventType.Critical, Debugging.TraceEventId.UserAction, endpoint + ": Powering on (should take " + delay.ToString() + " seconds)");

        // Power on uses the base helper to create the progress dialog, while power off builds a
        // DialogProgress itself owned by this form and centred on it.
        var dialogProgress = CreateNewChildDialogProgress("Waiting for " + description + " to power on...", false, delay);

        // The progress timer starts before ShowDialog, which then blocks until the dialog closes.
        dialogProgress.TimerProgressStart();

        dialogProgress.ShowDialog();
        dialogProgress.Dispose();
      }
      else
      {
        Debugging.TRACE_EVENT(TraceEventType.Critical, Debugging.TraceEventId.UserAction, endpoint + ": Powering off (should take " + delay.ToString() + " seconds)");

        var progressDialog = new DialogProgress("Waiting for " + description + " to power off...", false, delay);

        progressDialog.Owner = FindForm();
        progressDialog.StartPosition = FormStartPosition.CenterParent;

        progressDialog.TimerProgressStart();

        progressDialog.ShowDialog();
        progressDialog.Dispose();
      }

      this.Cursor = Cursors.Default;
    }

    #region Audio Level Progress Bar Methods
    /// <summary>
    /// Shows the audio level progress bar.
    /// </summary>
    private void showAudioLevelProgressBar()
    {
      const string methodName = "::showAudioLevelProgressBar";

      Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + methodName);

      // Null until initializeProperties has created the bar, so these helpers do nothing when
      // called earlier.
      if (toolStripProgressBarAudioLevel != null)
      {
        toolStripProgressBarAudioLevel.Visible = true;
      }
    }

    /// <summary>
    /// Hides the audio level progress bar.
    /// </summary>
    private void hideAudioLevelProgressBar()
    {
      const string methodName = "::hideAudioLevelProgressBar";

      Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + methodName);

      // Hiding the level also hides the playback label but leaves the playback progress bar as it
      // is.
      if (toolStripProgressBarAudioLevel != null)
      {
        toolStripProgressBarAudioLevel.Visible = false;
      }

      if (toolStripStatusLabelStatusAudioPlayback != null)
      {
        toolStripStatusLabelStatusAudioPlayback.Visible = false;
      }
    }

    #endregion

    #region Global Event Handling Methods

    /// <summary>
    /// Initializes input manangers.
    /// </summary>
    private void initializeInputManagers()
    {
      const string methodName = "::initializeInputManagers";

      Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + methodName);

      // Each of the three services is set up in its own try block, so one failure does not prevent
      // the others.
      try
      {
        // A null instance is tolerated; audio will not be streamed from a microphone, and the
        // level meter handlers treat the microphone as not acquired.
        microphoneManager = MicrophoneDeviceManager.Instance;

        if (microphoneManager == null)
        {
          // This is allowed, will just not stream microphone audio.
          Debugging.TRACE_EVENT(TraceEventType.Warning, Debugging.TraceEventId.Warning, className + methodName + ": Could not create MicrophoneDeviceManager.");
        }
        else
        {
          // Hook up event handlers.
          eventHandlerMicrophoneManagerMaximumCalculated = new EventHandler<MaxSampleEventArgs>(microphoneManager_MaximumCalculated);
          // The handler fields are assigned before subscribing, because the handlers reuse them
          // for BeginInvoke and dispose uses them to unsubscribe.
          microphoneManager.MaximumCalculated += eventHandlerMicrophoneManagerMaximumCalculated;

          eventHandlerMicrophoneManagerPropertyChanged = new EventHandler(microphoneManager_PropertyChanged);
          microphoneManager.PropertyChanged += eventHandlerMicrophoneManagerPropertyChanged;
        }
      }
      catch (Exception ex)
      {
        // This is allowed, will just not stream microphone audio.
        Debugging.TRACE_EVENT(TraceEventType.Warning, Debugging.TraceEventId.Warning, className + methodName + ": Could not create MicrophoneDeviceManager.");
        Debugging.TRACE_EVENT(TraceEventType.Error, Debugging.TraceEventId.Exception, className + methodName + ": " + ex.Message);
      }

      try
      {
        InputEventManager = CommonLibrary.Utilities.InputEventManager.Instance;

        if (InputEventManager == null)
        {
          Debugging.TRACE_EVENT(TraceEventType.Warning, Debugging.TraceEventId.Warning, className + methodName + ": Could not create InputEventManager.");
        }
        else
        {
          // Passes this executable's assembly to the input event manager.
          InputEventManager.UpdateModuleHandle(Assembly.GetExecutingAssembly());
        }
      }
      catch (Exception ex)
      {
        Debugging.TRACE_EVENT(TraceEventType.Warning, Debugging.TraceEventId.Warning, className + methodName + ": Could not create GlobalInputEventManager.");
        Debugging.TRACE_EVENT(TraceEventType.Error, Debugging.TraceEventId.Exception, className + methodName + ": " + ex.Message);
      }

      try
      {
        // The logger subscribes to the input event manager's NetworkInterfaceManager; if
        // InputEventManager is null that access throws and is caught below as a logged failure.
        DeviceEventLogger = TelvotecEventLogger.Instance as IDeviceEventLogger;

        if (DeviceEventLogger == null)
        {
          Debugging.TRACE_EVENT(TraceEventType.Warning, Debugging.TraceEventId.Warning, className + methodName + ": Could not create DeviceEventLogger.");
        }
        else
        {
          DeviceEventLogger.SubscribeDeviceEvents(((CommonLibrary.Utilities.InputEventManager)InputEventManager).NetworkInterfaceManager);
        }
      }
      catch (Exception ex)
      {
        Debugging.TRACE_EVENT(TraceEventType.Warning, Debugging.TraceEventId.Warning, className + methodName + ": Could not create DeviceEventLogger.");
        Debugging.TRACE_EVENT(TraceEventType.Error, Debugging.TraceEventId.Exception, className + methodName + ": " + ex.Message);
      }
    }

    /// <summary>
    /// Handles pressing a hotkey combo.
    /// </summary>
    /// <param name="hotkey"> The hotkey combo that was pushed.</param>
    private void handleHotkey(string hotkey)
    {
      const string methodName = "::handleHotkey";

      Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + methodName);

      // Check that we are connected.
      if (SelectedAudioStreamer == null)
      {
        return;
      }

      if (SelectedAudioStreamer.ConnectionState != ConnectionStateType.Connected)
      {
        return;
      }

      if (hotkeyDisabled)
      {
        return;
      }

      if (!Created)
      {
        return;
      }

      // Check if an preset list hotkey was pushed.
      foreach (var preset in AppDataManager.AudioPresets)
      {
        if (preset.Hotkey == hotkey)
        {
          if (SelectedAudioStreamer.AudioStreamState == AudioStateType.Stopped)
          {
            SelectedAudioStreamer.Play(preset);
          }
          else
          {
            SelectedAudioStreamer.Stop();
          }

          // The first preset with a matching hotkey wins, so presets take precedence over the
          // alert and microphone hotkeys.
          return;
        }
      }

      // Check if the system alert hotkey was pushed.
      if (hotkey == AppDataManager.AlertPreset.Hotkey)
      {
        if (SelectedAudioStreamer.AudioStreamState == AudioStateType.Stopped)
        {
          SelectedAudioStreamer.PlayAlertTone();
        }
        else
        {
          SelectedAudioStreamer.Stop();
        }

        return;
      }

      // Check if the microphone hotkey was pushed.
      if (hotkey == AppDataManager.MicrophonePreset.Hotkey)
      {
        if (SelectedAudioStreamer.AudioStreamState == AudioStateType.Stopped)
        {
          SelectedAudioStreamer.PlayMicrophone();
        }
        else
        {
          SelectedAudioStreamer.Stop();
        }

        return;
      }
    }

    #endregion

    #region Microphone Event Handling Methods

    /// <summary>
    /// Handle the maximum sample calculated event..
    /// </summary>
    private void microphoneManager_MaximumCalculated(object sender, MaxSampleEventArgs e)
    {
      const string methodName = "::microphoneManager_MaximumCalculated";

      Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + methodName);

      // Calls from a non-UI thread re-post the same handler asynchronously and return; the queued
      // call then runs the body on the UI thread.
      if (InvokeRequired)
      {
        try
        {
          // Asynchronous
          BeginInvoke(this.eventHandlerMicrophoneManagerMaximumCalculated, new Object[] { sender, e });
        }
        catch (Exception ex)
        {
          Debugging.TRACE_EVENT(TraceEventType.Error, Debugging.TraceEventId.Exception, className + methodName + ": BeginInvoke Exception: " + ex.ToString());
        }

        return;
      }

      try
      {
        var audioStreamDevice = SelectedAudioStreamer;

        // Streaming
        if (audioStreamDevice != null && audioStreamDevice.AudioStreamState != AudioStateType.Stopped)
        {
          return;
        }

        if (microphoneManager == null || microphoneManager.MicrophoneAcquired == null)
        {
          lastPeak = 0.0f;

          hideAudioLevelProgressBar();
        }
        else
        {
          // The peak is the larger magnitude of the two extremes, e.g. MaxSample 0.4 and MinSample
          // -0.6 give 0.6, which sets the bar to 60.
          lastPeak = Math.Max(e.MaxSample, Math.Abs(e.MinSample));
        }

        if (toolStripProgressBarAudioLevel != null)
        {
          toolStripProgressBarAudioLevel.Value = (int)(lastPeak * 100);
        }
      }
      catch (Exception ex)
      {
        Debugging.TRACE_EVENT(TraceEventType.Error, Debugging.TraceEventId.Exception, className + methodName + ": " + ex.ToString());
      }
    }

    /// <summary>
    /// Handle microphone events.
    /// </summary>
    private void microphoneManager_PropertyChanged(object sender, EventArgs e)
    {
      const string methodName = "::microphoneManager_PropertyChanged";

      Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + methodName);

      // Same thread marshalling as the sample handler.
      if (InvokeRequired)
      {
        try
        {
          // Asynchronous
          BeginInvoke(this.eventHandlerMicrophoneManagerPropertyChanged, new Object[] { sender, e });
        }
        catch (Exception ex)
        {
          Debugging.TRACE_EVENT(TraceEventType.Error, Debugging.TraceEventId.Exception, className + methodName + ": BeginInvoke Exception: " + ex.ToString());
        }

        return;
      }

      try
      {
        var audioStreamDevice = SelectedAudioStreamer;

        /// Is the device processing audio and thus dictate the audio level progress bar?
        if (audioStreamDevice != null && audioStreamDevice.AudioStreamState != AudioStateType.Stopped)
        {
          return;
        }

        // Microphone settings.
        if (microphoneManager == null || microphoneManager.MicrophoneAcquired == null)
        {
          lastPeak = 0.0f;

          toolStripProgressBarAudioLevel.Value = (int)(lastPeak * 100);
        }
      }
      catch (Exception ex)
      {
        Debugging.TRACE_EVENT(TraceEventType.Error, Debugging.TraceEventId.Exception, className + methodName + ": " + ex.ToString());
      }
    }

    #endregion

    #region TELVOTEC Device Manager Event Handling Methods

    /// <summary>
    /// Handles device update events.
    /// </summary>
    /// <param name="sender">The object that sent the event.</param>
    /// <param name="e">The event arugments.</param>
    private void deviceManager_DevicePropertyChanged(object sender, DevicePropertyChangedEventArgs e)
    {
      const string methodName = "::deviceManager_DevicePropertyChanged";

      Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + methodName);

      // Marshalled to the UI thread before any checks, because the checks below read form and
      // dialog state.
      if (InvokeRequired)
      {
        try
        {
          // Asynchronous
          BeginInvoke(this.eventHandlerDevicePropertyChanged, new Object[] { sender, e });
        }
        catch (Exception ex)
        {
          Debugging.TRACE_EVENT(TraceEventType.Error, Debugging.TraceEventId.Exception, className + methodName + ": BeginInvoke Exception: " + ex.ToString());
        }

        return;
      }

      if (IsDisposed)
      {
        return;
      }

      if (e == null)
      {
        return;
      }

      // The index must lie in 0 to DeviceCount - 1 and the form must still be open before the
      // device list is read.
      if (e.DeviceIndex < 0)
      {
        return;
      }

      if (DeviceManager == null)
      {
        return;
      }

      if (e.DeviceIndex >= DeviceManager.DeviceCount)
      {
        return;
      }

      if (IsFormClosing)
      {
        return;
      }

      // Alarms
      if (e.PropertyName != "StatusDetails" && e.PropertyName != "ConnectionState" && e.PropertyName != "StartupComplete")
      {
        return;
      }

      // Get the device.
      var telvotecDevice = DeviceManager.DeviceList[e.DeviceIndex] as TelvotecLibrary.Devices.TelvotecMnsDevice;

      if (telvotecDevice == null)
      {
        return;
      }

      if (telvotecDevice.HasMassNotifier == false)
      {
        return;
      }

      // The device name is the key in both alarm lists, falling back to the remote end point text
      // when the name is empty.
      var endPointDescription = telvotecDevice.DeviceName;

      if (string.IsNullOrEmpty(endPointDescription))
      {
        endPointDescription = telvotecDevice.RemoteEndPoint.ToString();
      }

      // Alarm Switch 1
      if (alarmSwitch1Active.Contains(endPointDescription))
      {
        if ((telvotecDevice.MassNotifier.NotConnected == true) ||
           (telvotecDevice.MassNotifier.StatusDetails.DioAlerts.AlarmSwitch1Active == false ||
           telvotecDevice.MassNotifier.RemotePlaybackActive == false))
        {
          alarmSwitch1Active.Remove(endPointDescription);
        }
      }
      else
      {
        if ((telvotecDevice.MassNotifier.NotConnected == false) &&
            (telvotecDevice.MassNotifier.StatusDetails.DioAlerts.AlarmSwitch1Active == true &&
            telvotecDevice.MassNotifier.RemotePlaybackActive == true))
        {
          alarmSwitch1Active.Add(endPointDescription);
        }
      }

      // Alarm Switch 2
      if (alarmSwitch2Active.Contains(endPointDescription))
      {
        if ((telvotecDevice.MassNotifier.NotConnected == true) ||
            (telvotecDevice.MassNotifier.StatusDetails.DioAlerts.AlarmSwitch2Active == false ||
            telvotecDevice.MassNotifier.RemotePlaybackActive == false))
        {
          alarmSwitch2Active.Remove(endPointDescription);
        }
      }
      else
      {
        if ((telvotecDevice.MassNotifier.NotConnected == false) &&
            (telvotecDevice.MassNotifier.StatusDetails.DioAlerts.AlarmSwitch2Active == true &&
            telvotecDevice.MassNotifier.RemotePlaybackActive == true))
        {
          alarmSwitch2Active.Add(endPointDescription);
        }
      }

      // Dialog.
      if (alarmSwitch1Active.Count > 0 || alarmSwitch2Active.Count > 0)
      {
        if (alarmDialog == null || alarmDialog.IsDisposed)
        {
          var message = string.Empty;

          foreach (var alarm in alarmSwitch1Active)
          {
            message += alarm + " alarm 1 active" + Environment.NewLine;
          }

          foreach (var alarm in alarmSwitch2Active)
          {
            message += alarm + " alarm 2 active" + Environment.NewLine;
          }

          alarmDialog = new AlarmDialog(message, "Alarm Active");
          
          SetChildFormStartPosition( alarmDialog );

          alarmDialog.FormClosed += eventHandlerAlarmDialogFormClosed;

          // Native controls are disabled while the alarm dialog is open and re-enabled when it
          // closes or is disposed below.
          SetNativeEnabled(false);

          alarmDialog.Show();
        }
        else
        {
          var message = string.Empty;

          foreach (var alarm in alarmSwitch1Active)
          {
            message += alarm + " alarm 1 active" + Environment.NewLine;
          }

          foreach (var alarm in alarmSwitch2Active)
          {
            message += alarm + " alarm 2 active" + Environment.NewLine;
          }

          // The dialog is raised only when its text actually changed.
          if (alarmDialog != null && alarmDialog.Message != message)
          {
            alarmDialog.Message = message;
            alarmDialog.BringToFront();
          }
        }
      }
      else
      {
        // With both lists empty an open dialog is removed, detaching its closed handler first so
        // alarmDialog_FormClosed does not run for this close.
        if (alarmDialog != null)
        {
          SetNativeEnabled(true);
          alarmDialog.FormClosed -= eventHandlerAlarmDialogFormClosed;
          alarmDialog.Dispose();
          alarmDialog = null;
        }
      }
    }

    /// <summary>
    /// Handles the alarm dialog closed event.
    /// </summary>
    /// <param name="sender">The object that sent the event.</param>
    /// <param name="e">The event arugments.</param>
    private void alarmDialog_FormClosed(object sender, FormClosedEventArgs e)
    {
      const string methodName = "::alarmDialog_FormClosed";

      Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + methodName);

      SetNativeEnabled(true);
      
      // The result is captured before Dispose and defaults to Cancel when the dialog reference is
      // already gone.
      var result = DialogResult.Cancel;
      if (alarmDialog != null)
      {
        result = alarmDialog.DialogResult;

        alarmDialog.Dispose();
        alarmDialog = null;
      }

      // Only OK stops playback; any other result just closes the dialog while the alarms stay
      // tracked.
      if (result != DialogResult.OK)
      {
        return;
      }

      // Just turn off the alarms, but don't kill the event.
      for (var i = 0; i < DeviceManager.DeviceCount; i++)
      {
        var telvotecDevice = DeviceManager.DeviceList[i] as TelvotecLibrary.Devices.TelvotecMnsDevice;

        if (telvotecDevice != null)
        {
          if (telvotecDevice.HasMassNotifier == true)
          {
            if (telvotecDevice.MassNotifier.StatusDetails.DioAlerts.AlarmSwitch1Active == true || telvotecDevice.MassNotifier.StatusDetails.DioAlerts.AlarmSwitch2Active == true)
            {
              Debugging.TRACE_EVENT(TraceEventType.Critical, Debugging.TraceEventId.UserAction, className + methodName + ": Stopping alarm playback for " + telvotecDevice.DeviceName);

              // stop the alarm (may retrigger later).
              telvotecDevice.MassNotifier.Stop();
            }
          }
        }
      }
    }

    /// <summary>
    /// Handles the automation event dialog closed event.
    /// </summary>
    /// <param name="sender">The object that sent the event.</param>
    /// <param name="e">The event arugments.</param>
    private void eventDialog_FormClosed(object sender, FormClosedEventArgs e)
    {
      const string methodName = "::eventDialog_FormClosed";

      Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + methodName);

      // Update native control visibility.
      SetNativeEnabled(true);

      // Defaults to Cancel when the dialog is already gone, so a missing dialog is treated as a
      // cancel.
      var result = DialogResult.Cancel;

      if (eventDialog != null)
      {
        result = eventDialog.DialogResult;

        eventDialog.Dispose();
        eventDialog = null;
      }

      if (DeviceManager == null)
      {
        return;
      }

      // A non-OK close aborts automation when any automation events exist, otherwise stops the
      // multicaster; an OK close leaves playback running and activeEvents unchanged.
      if (result != DialogResult.OK)
      {
        if (DeviceManager.AutomationManager != null && DeviceManager.AutomationManager.EventCount > 0)
        {
          DeviceManager.AutomationManager.Abort();
        }
        else
        {
          ((AudioStreamerLibrary.Devices.MulticastAudioStreamDevice)RoutingSchemeManager.Multicaster).Stop();
        }
      }
    }

    #endregion

    #endregion

    #region Private Event Handling Methods

    #region Button Event Handling Methods
    /// <summary>
    /// Handles playing audio from the preset dialog.
    /// </summary>
    /// <param name="sender"> The sender portion of the event.</param>
    /// <param name="e"> The event arguments.</param>
    private void telvotecUserControlToolsAudioPresets_PlayAudio(object sender, EventArgs e)
    {
      const string methodName = "::telvotecUserControlToolsAudioPresets_PlayAudio";

      Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + methodName);

      // Preset play requests go through the same preparation as HandlePlayAudio.
      HandlePlayAudio(sender, e);
    }

    #endregion
    #endregion

    #region Component Designer generated code

    /// <summary>
    /// Releases the unmanaged resources used by the Form and optionally releases the managed resources.
    /// </summary>
    /// <param name="disposing">
    /// true to release both managed and unmanaged resources; false to release only unmanaged resources.
    /// </param>
    protected override void Dispose(bool disposing)
    {
      // The form's own cleanup runs on every call, whatever the value of disposing, and before the
      // designer components and base class are disposed.
      dispose();

      if (disposing && (components != null))
      {
        components.Dispose();
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RalriTecFormBasicMode));
      this.splitContainerMain = new System.Windows.Forms.SplitContainer();
      this.tabControlPresets = new System.Windows.Forms.TabControl();
      this.tabPagePresets = new System.Windows.Forms.TabPage();
      this.telvotecUserControlToolsAudioPresets = new TelvotecControls.UserControls.TelvotecUserControlToolsAudioPresets();
      this.splitContainerLeft = new System.Windows.Forms.SplitContainer();
      this.tabControlStatus = new System.Windows.Forms.TabControl();
      this.tabPageStatus = new System.Windows.Forms.TabPage();
      this.deviceManagerUserControlStatus = new TelvotecControls.UserControls.DeviceManagerUserControlStatus();
      this.splitContainerRight = new System.Windows.Forms.SplitContainer();
      this.tabControlMap = new System.Windows.Forms.TabControl();
      this.tabPageMap = new System.Windows.Forms.TabPage();
      this.telvotecDeviceNavigatorMap = new TelvotecControls.UserControls.TelvotecDeviceNavigatorMap();
      this.tabControlGroups = new System.Windows.Forms.TabControl();
      this.tabPageGroups = new System.Windows.Forms.TabPage();
      this.multicastStreamViewTreeGroups = new TelvotecControls.UserControls.MulticastStreamViewTreeGroups();
      this.ralriTecMenuStripBasicMode = new RalriTec.MenuStrips.RalriTecMenuStripBasicMode();
      this.PanelMain.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.splitContainerMain)).BeginInit();
      this.splitContainerMain.Panel1.SuspendLayout();
      this.splitContainerMain.Panel2.SuspendLayout();
      this.splitContainerMain.SuspendLayout();
      this.tabControlPresets.SuspendLayout();
      this.tabPagePresets.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.splitContainerLeft)).BeginInit();
      this.splitContainerLeft.Panel1.SuspendLayout();
      this.splitContainerLeft.Panel2.SuspendLayout();
      this.splitContainerLeft.SuspendLayout();
      this.tabControlStatus.SuspendLayout();
      this.tabPageStatus.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.splitContainerRight)).BeginInit();
      this.splitContainerRight.Panel1.SuspendLayout();
      this.splitContainerRight.Panel2.SuspendLayout();
      this.splitContainerRight.SuspendLayout();
      this.tabControlMap.SuspendLayout();
      this.tabPageMap.SuspendLayout();
      this.tabControlGroups.SuspendLayout();
      this.tabPageGroups.SuspendLayout();
      this.SuspendLayout();
      // 
      // PanelMain
      // 
      this.PanelMain.Controls.Add(this.splitContainerMain);
      this.PanelMain.Controls.Add(this.ralriTecMenuStripBasicMode);
      this.PanelMain.Size = new System.Drawing.Size(848, 420);
      // 
      // splitContainerMain
      // 
      this.splitContainerMain.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.splitContainerMain.Dock = System.Windows.Forms.DockStyle.Fill;
      this.splitContainerMain.Location = new System.Drawing.Point(0, 24);
      this.splitContainerMain.Name = "splitContainerMain";
      this.splitContainerMain.Orientation = System.Windows.Forms.Orientation.Horizontal;
      // 
      // splitContainerMain.Panel1
      // 
      this.splitContainerMain.Panel1.Controls.Add(this.tabControlPresets);
      // 
      // splitContainerMain.Panel2
      // 
      this.splitContainerMain.Panel2.Controls.Add(this.splitContainerLeft);
      this.splitContainerMain.Size = new System.Drawing.Size(848, 396);
      this.splitContainerMain.SplitterDistance = 93;
      this.splitContainerMain.TabIndex = 0;
      // 
      // tabControlPresets
      // 
      this.tabControlPresets.Controls.Add(this.tabPagePresets);
      this.tabControlPresets.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tabControlPresets.Location = new System.Drawing.Point(0, 0);
      this.tabControlPresets.Name = "tabControlPresets";
      this.tabControlPresets.SelectedIndex = 0;
      this.tabControlPresets.Size = new System.Drawing.Size(846, 91);
      this.tabControlPresets.TabIndex = 2;
      // 
      // tabPagePresets
      // 
      this.tabPagePresets.Controls.Add(this.telvotecUserControlToolsAudioPresets);
      this.tabPagePresets.Location = new System.Drawing.Point(4, 22);
      this.tabPagePresets.Name = "tabPagePresets";
      this.tabPagePresets.Padding = new System.Windows.Forms.Padding(3);
      this.tabPagePresets.Size = new System.Drawing.Size(838, 65);
      this.tabPagePresets.TabIndex = 0;
      this.tabPagePresets.Text = CommonControls.StringResourceManager.Instance.Presets;
      this.tabPagePresets.UseVisualStyleBackColor = true;
      // 
      // telvotecUserControlToolsAudioPresets
      // 
      this.telvotecUserControlToolsAudioPresets.BackColor = System.Drawing.Color.Transparent;
      this.telvotecUserControlToolsAudioPresets.Dock = System.Windows.Forms.DockStyle.Fill;
      this.telvotecUserControlToolsAudioPresets.Location = new System.Drawing.Point(3, 3);
      this.telvotecUserControlToolsAudioPresets.Margin = new System.Windows.Forms.Padding(1);
      this.telvotecUserControlToolsAudioPresets.Name = "telvotecUserControlToolsAudioPresets";
      this.telvotecUserControlToolsAudioPresets.Size = new System.Drawing.Size(832, 59);
      this.telvotecUserControlToolsAudioPresets.TabIndex = 0;
      this.telvotecUserControlToolsAudioPresets.PlayAudio += new System.EventHandler(this.telvotecUserControlToolsAudioPresets_PlayAudio);
      // 
      // splitContainerLeft
      // 
      this.splitContainerLeft.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.splitContainerLeft.Dock = System.Windows.Forms.DockStyle.Fill;
      this.splitContainerLeft.Location = new System.Drawing.Point(0, 0);
      this.splitContainerLeft.Name = "splitContainerLeft";
      // 
      // splitContainerLeft.Panel1
      // 
      this.splitContainerLeft.Panel1.Controls.Add(this.tabControlStatus);
      // 
      // splitContainerLeft.Panel2
      // 
      this.splitContainerLeft.Panel2.Controls.Add(this.splitContainerRight);
      this.splitContainerLeft.Size = new System.Drawing.Size(848, 299);
      this.splitContainerLeft.SplitterDistance = 180;
      this.splitContainerLeft.TabIndex = 0;
      // 
      // tabControlStatus
      // 
      this.tabControlStatus.Controls.Add(this.tabPageStatus);
      this.tabControlStatus.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tabControlStatus.Location = new System.Drawing.Point(0, 0);
      this.tabControlStatus.Name = "tabControlStatus";
      this.tabControlStatus.SelectedIndex = 0;
      this.tabControlStatus.Size = new System.Drawing.Size(178, 297);
      this.tabControlStatus.TabIndex = 1;
      // 
      // tabPageStatus
      // 
      this.tabPageStatus.Controls.Add(this.deviceManagerUserControlStatus);
      this.tabPageStatus.Location = new System.Drawing.Point(4, 22);
      this.tabPageStatus.Name = "tabPageStatus";
      this.tabPageStatus.Padding = new System.Windows.Forms.Padding(3);
      this.tabPageStatus.Size = new System.Drawing.Size(170, 271);
      this.tabPageStatus.TabIndex = 0;
      this.tabPageStatus.Text = CommonControls.StringResourceManager.Instance.Status;
      this.tabPageStatus.UseVisualStyleBackColor = true;
      // 
      // deviceManagerUserControlStatus
      // 
      this.deviceManagerUserControlStatus.BackColor = System.Drawing.Color.Transparent;
      this.deviceManagerUserControlStatus.Dock = System.Windows.Forms.DockStyle.Fill;
      this.deviceManagerUserControlStatus.Location = new System.Drawing.Point(3, 3);
      this.deviceManagerUserControlStatus.Margin = new System.Windows.Forms.Padding(1, 1, 3, 1);
      this.deviceManagerUserControlStatus.Name = "deviceManagerUserControlStatus";
      this.deviceManagerUserControlStatus.Size = new System.Drawing.Size(164, 265);
      this.deviceManagerUserControlStatus.TabIndex = 0;
      // 
      // splitContainerRight
      // 
      this.splitContainerRight.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.splitContainerRight.Dock = System.Windows.Forms.DockStyle.Fill;
      this.splitContainerRight.Location = new System.Drawing.Point(0, 0);
      this.splitContainerRight.Name = "splitContainerRight";
      // 
      // splitContainerRight.Panel1
      // 
      this.splitContainerRight.Panel1.Controls.Add(this.tabControlMap);
      // 
      // splitContainerRight.Panel2
      // 
      this.splitContainerRight.Panel2.Controls.Add(this.tabControlGroups);
      this.splitContainerRight.Size = new System.Drawing.Size(664, 299);
      this.splitContainerRight.SplitterDistance = 525;
      this.splitContainerRight.TabIndex = 0;
      // 
      // tabControlMap
      // 
      this.tabControlMap.Controls.Add(this.tabPageMap);
      this.tabControlMap.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tabControlMap.Location = new System.Drawing.Point(0, 0);
      this.tabControlMap.Name = "tabControlMap";
      this.tabControlMap.SelectedIndex = 0;
      this.tabControlMap.Size = new System.Drawing.Size(523, 297);
      this.tabControlMap.TabIndex = 2;
      // 
      // tabPageMap
      // 
      this.tabPageMap.Controls.Add(this.telvotecDeviceNavigatorMap);
      this.tabPageMap.Location = new System.Drawing.Point(4, 22);
      this.tabPageMap.Name = "tabPageMap";
      this.tabPageMap.Padding = new System.Windows.Forms.Padding(3);
      this.tabPageMap.Size = new System.Drawing.Size(515, 271);
      this.tabPageMap.TabIndex = 0;
      this.tabPageMap.Text = CommonControls.StringResourceManager.Instance.Map;
      this.tabPageMap.UseVisualStyleBackColor = true;
      // 
      // telvotecDeviceNavigatorMap
      // 
      this.telvotecDeviceNavigatorMap.BackColor = System.Drawing.Color.Transparent;
      this.telvotecDeviceNavigatorMap.Dock = System.Windows.Forms.DockStyle.Fill;
      this.telvotecDeviceNavigatorMap.Location = new System.Drawing.Point(3, 3);
      this.telvotecDeviceNavigatorMap.Margin = new System.Windows.Forms.Padding(1);
      this.telvotecDeviceNavigatorMap.Name = "telvotecDeviceNavigatorMap";
      this.telvotecDeviceNavigatorMap.NumberOfCircles = 0;
      this.telvotecDeviceNavigatorMap.Size = new System.Drawing.Size(509, 265);
      this.telvotecDeviceNavigatorMap.TabIndex = 0;
      // 
      // tabControlGroups
      // 
      this.tabControlGroups.Controls.Add(this.tabPageGroups);
      this.tabControlGroups.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tabControlGroups.Location = new System.Drawing.Point(0, 0);
      this.tabControlGroups.Name = "tabControlGroups";
      this.tabControlGroups.SelectedIndex = 0;
      this.tabControlGroups.Size = new System.Drawing.Size(133, 297);
      this.tabControlGroups.TabIndex = 2;
      // 
      // tabPageGroups
      // 
      this.tabPageGroups.Controls.Add(this.multicastStreamViewTreeGroups);
      this.tabPageGroups.Location = new System.Drawing.Point(4, 22);
      this.tabPageGroups.Name = "tabPageGroups";
      this.tabPageGroups.Padding = new System.Windows.Forms.Padding(3);
      this.tabPageGroups.Size = new System.Drawing.Size(125, 271);
      this.tabPageGroups.TabIndex = 0;
      this.tabPageGroups.Text = CommonControls.StringResourceManager.Instance.Groups;
      this.tabPageGroups.UseVisualStyleBackColor = true;
      // 
      // multicastStreamViewTreeGroups
      // 
      this.multicastStreamViewTreeGroups.BackColor = System.Drawing.Color.Transparent;
      this.multicastStreamViewTreeGroups.Dock = System.Windows.Forms.DockStyle.Fill;
      this.multicastStreamViewTreeGroups.Location = new System.Drawing.Point(3, 3);
      this.multicastStreamViewTreeGroups.Margin = new System.Windows.Forms.Padding(1);
      this.multicastStreamViewTreeGroups.Name = "multicastStreamViewTreeGroups";
      this.multicastStreamViewTreeGroups.Size = new System.Drawing.Size(119, 265);
      this.multicastStreamViewTreeGroups.TabIndex = 0;
      // 
      // ralriTecMenuStripBasicMode
      // 
      this.ralriTecMenuStripBasicMode.BackColor = System.Drawing.Color.Transparent;
      this.ralriTecMenuStripBasicMode.Location = new System.Drawing.Point(0, 0);
      this.ralriTecMenuStripBasicMode.Name = "ralriTecMenuStripBasicMode";
      this.ralriTecMenuStripBasicMode.Padding = new System.Windows.Forms.Padding(6, 1, 0, 1);
      this.ralriTecMenuStripBasicMode.Size = new System.Drawing.Size(848, 24);
      this.ralriTecMenuStripBasicMode.TabIndex = 9;
      this.ralriTecMenuStripBasicMode.Text = "ralriTecMenuStripBasicMode";
      this.ralriTecMenuStripBasicMode.ToolStripMenuItemAutomationVisible = false;
      this.ralriTecMenuStripBasicMode.ToolStripMenuItemBroadcastVisible = false;
      this.ralriTecMenuStripBasicMode.ToolStripMenuItemConfigureVisible = false;
      this.ralriTecMenuStripBasicMode.ToolStripMenuItemDeviceConnectVisible = false;
      this.ralriTecMenuStripBasicMode.ToolStripMenuItemDeviceVisible = false;
      this.ralriTecMenuStripBasicMode.ToolStripMenuItemGroupsVisible = false;
      this.ralriTecMenuStripBasicMode.ToolStripMenuItemTelvotecDeviceWizardVisible = false;
      this.ralriTecMenuStripBasicMode.ToolStripMenuItemManageDeviceListVisible = false;
      this.ralriTecMenuStripBasicMode.ToolStripMenuItemManageGroupsVisible = false;
      this.ralriTecMenuStripBasicMode.ToolStripMenuItemModeText = CommonControls.StringResourceManager.Instance.AdvancedMode;
      this.ralriTecMenuStripBasicMode.ToolStripMenuItemMulticastVisible = false;
      this.ralriTecMenuStripBasicMode.ToolStripMenuItemOptionsAndSettingsVisible = false;
      this.ralriTecMenuStripBasicMode.ToolStripMenuItemPowerVisible = false;
      this.ralriTecMenuStripBasicMode.ToolStripMenuItemStatusVisible = false;
      this.ralriTecMenuStripBasicMode.ToolStripMenuItemSystemConnectVisible = false;
      this.ralriTecMenuStripBasicMode.ToolStripMenuItemToolbarsVisible = false;
      this.ralriTecMenuStripBasicMode.ToolStripMenuItemToolsVisible = false;
      this.ralriTecMenuStripBasicMode.ToolStripMenuItemUnicastVisible = false;
      this.ralriTecMenuStripBasicMode.ToolStripMenuItemViewVisible = false;
      // 
      // RalriTecFormBasicMode
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(848, 446);
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.MainMenuStrip = this.ralriTecMenuStripBasicMode;
      this.Name = "RalriTecFormBasicMode";
      this.Text = CommonControls.StringResourceManager.Instance.RalriTec;
      this.PanelMain.ResumeLayout(false);
      this.PanelMain.PerformLayout();
      this.splitContainerMain.Panel1.ResumeLayout(false);
      this.splitContainerMain.Panel2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.splitContainerMain)).EndInit();
      this.splitContainerMain.ResumeLayout(false);
      this.tabControlPresets.ResumeLayout(false);
      this.tabPagePresets.ResumeLayout(false);
      this.splitContainerLeft.Panel1.ResumeLayout(false);
      this.splitContainerLeft.Panel2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.splitContainerLeft)).EndInit();
      this.splitContainerLeft.ResumeLayout(false);
      this.tabControlStatus.ResumeLayout(false);
      this.tabPageStatus.ResumeLayout(false);
      this.splitContainerRight.Panel1.ResumeLayout(false);
      this.splitContainerRight.Panel2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.splitContainerRight)).EndInit();
      this.splitContainerRight.ResumeLayout(false);
      this.tabControlMap.ResumeLayout(false);
      this.tabPageMap.ResumeLayout(false);
      this.tabControlGroups.ResumeLayout(false);
      this.tabPageGroups.ResumeLayout(false);
      this.ResumeLayout(false);

    }

    /// <summary>
    /// Designer container released in Dispose when disposing is true.
    /// </summary>
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.SplitContainer splitContainerMain;
    private TelvotecControls.UserControls.TelvotecUserControlToolsAudioPresets telvotecUserControlToolsAudioPresets;
    private System.Windows.Forms.SplitContainer splitContainerLeft;
    private System.Windows.Forms.SplitContainer splitContainerRight;
    private TelvotecControls.UserControls.TelvotecDeviceNavigatorMap telvotecDeviceNavigatorMap;
    private TelvotecControls.UserControls.MulticastStreamViewTreeGroups multicastStreamViewTreeGroups;
    private RalriTec.MenuStrips.RalriTecMenuStripBasicMode ralriTecMenuStripBasicMode;
    private System.Windows.Forms.TabControl tabControlStatus;
    private System.Windows.Forms.TabPage tabPageStatus;
    private System.Windows.Forms.TabControl tabControlMap;
    private System.Windows.Forms.TabPage tabPageMap;
    private System.Windows.Forms.TabControl tabControlGroups;
    private System.Windows.Forms.TabPage tabPageGroups;
    private TelvotecControls.UserControls.DeviceManagerUserControlStatus deviceManagerUserControlStatus;
    private System.Windows.Forms.TabControl tabControlPresets;
    private System.Windows.Forms.TabPage tabPagePresets;

    #endregion
  }
}
