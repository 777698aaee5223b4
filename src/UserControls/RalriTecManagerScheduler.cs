/*
 * A device-manager user control that exposes the selected device's audio streamer and mass
 * notifier. Assigning RemoteEndPoint searches the manager's device list for a device whose audio
 * streamer has that IP address and stream port, then selects that device by index.
 * LoadOptionSettings asks each listed device to load its option settings.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;

using CommonLibrary;
using CommonLibrary.BaseTypes;
using CommonLibrary.Devices;

using AudioStreamerLibrary.Devices;

using TelvotecLibrary.Devices;
using MassNotificationLibrary.Devices;

namespace RalriTec.UserControls
{
  public class RalriTecManagerScheduler : CommonControls.UserControls.DeviceManagers.DeviceManagerUserControl
  {
    #region Properties
    private const string className = "RalriTecManagerScheduler";

    private NetworkDeviceEndPoint remoteEndPoint;

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    public NetworkDeviceEndPoint RemoteEndPoint
    {
      get { return remoteEndPoint; }
      // The search runs only when != reports a change, so assigning the same endpoint again does
      // not reselect.
      set { if (remoteEndPoint != value) { setRemoteEndPoint(value); } }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    public IAudioCompositeDevice SelectedAudioStreamerDevice
    {
      get 
      {
        if (DeviceManager == null) return null;
        // Null when no manager is attached, nothing is selected, or the selection is not an
        // ITelvotecDevice.
        ITelvotecDevice telvotecDevice = DeviceManager.SelectedDevice as ITelvotecDevice;
        if (telvotecDevice == null) return null;
        return telvotecDevice.AudioStreamer;
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    public ITelvotecMassNotificationNetworkDevice SelectedMassNotifier
    {
      get
      {
        if (DeviceManager == null) return null;
        // Null unless the selected device is an ITelvotecMnsDevice.
        ITelvotecMnsDevice mnsDevice = DeviceManager.SelectedDevice as ITelvotecMnsDevice;
        if (mnsDevice == null) return null;
        return mnsDevice.MassNotifier;
      }
    }
    #endregion Properties

    #region Construction
    public RalriTecManagerScheduler()
    {
      string routine = "::" + className;
      Debugging.TRACE_EVENT(TraceEventType.Verbose, (int)Debugging.TraceId.TRACE_FUNCTION_START, className + routine);

      InitializeComponent();
      initializeProperties();
    }
    #endregion Construction

    #region Services
    public void LoadOptionSettings()
    {
      string routine = "::LoadOptionSettings";
      Debugging.TRACE_EVENT(TraceEventType.Verbose, (int)Debugging.TraceId.TRACE_FUNCTION_START, className + routine);

      if ((DeviceManager == null) || (DeviceManager.DeviceCount < 0))
      {
        return;
      }
      // The foreach casts each list entry to INetworkDevice before calling it.
      foreach (INetworkDevice device in DeviceManager.DeviceList)
      {
        device.LoadOptionSettings();
      }
    }

    protected override void HandleStateChanged()
    {
      string routine = "::HandleStateChanged";
      Debugging.TRACE_EVENT(TraceEventType.Verbose, (int)Debugging.TraceId.TRACE_FUNCTION_START, className + routine);

      base.HandleStateChanged();
    }
    #endregion Services

    #region Helpers
    private void initializeProperties()
    {
      string routine = "::initializeProperties";
      Debugging.TRACE_EVENT(TraceEventType.Verbose, (int)Debugging.TraceId.TRACE_FUNCTION_START, className + routine);

      remoteEndPoint = null;
    }

    private void setRemoteEndPoint(NetworkDeviceEndPoint value)
    {
      string routine = "::setRemoteEndPoint";
      Debugging.TRACE_EVENT(TraceEventType.Verbose, (int)Debugging.TraceId.TRACE_FUNCTION_START, className + routine);

      // The endpoint is stored before the manager check, so it is kept even when no manager is
      // attached and nothing is selected.
      remoteEndPoint = value;
      if (DeviceManager == null)
      {
        return;
      }

      for (Int32 i = 0; i < DeviceManager.DeviceCount; i++)
      {
        ITelvotecDevice device = DeviceManager.DeviceList[i] as ITelvotecDevice;
        if (device == null)
        {
          continue;
        }
        // A device matches when it has a streamer whose IP string and stream port equal the
        // endpoint's. The first match is selected and the search stops.
        if ((device.HasAudioStreamer == true) && 
          (device.AudioStreamer.RemoteIpAddress == remoteEndPoint.AddressString) &&
          (device.AudioStreamer.StreamPort == remoteEndPoint.Port))
        {
          DeviceManager.SelectedDeviceIndex = i;
          return;
        }
      }
      // Reached when no device matches, and the current selection is left unchanged.
      Debugging.TRACE_EVENT(TraceEventType.Warning, (int)Debugging.TraceId.TRACE_WARNING, 
        className + routine + ": could not find IP address in network device list.");
    }
    #endregion Helpers
    #region Components
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Sizes the control and PanelMain to 288 by 43 and keeps PanelMain at child index 0.
    /// </summary>
    void InitializeComponent()
    {
      SuspendLayout();
      // 
      // PanelMain
      // 
      PanelMain.Size = new System.Drawing.Size(288, 43);
      // 
      // AudioStreamerManagerScheduler
      // 
      AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      Name = "AudioStreamerManagerScheduler";
      Size = new System.Drawing.Size(288, 43);
      Controls.SetChildIndex(PanelMain, 0);
      ResumeLayout(false);
    }
    #endregion Components
  }
}
