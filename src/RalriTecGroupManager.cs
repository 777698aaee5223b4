/*
 * Group-manager counterpart of the device manager. It builds a Telvotec device object of the
 * matching class from each discovery response and refreshes the discovered-device collection after
 * a discovery run. New device objects take the Guid of a known device with the same MAC address,
 * remote IP and type. The collection is replaced, and "DiscoveredDevices" is announced, only when
 * its count or its membership has changed.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;

using RouterLibrary.Protocol.MikroTik;

using AudioStreamerLibrary.Protocol.Barix;

using MassNotificationLibrary.Protocol.Telvotec;

using CommonLibrary;
using CommonLibrary.Devices;
using CommonLibrary.Protocol;

using TelvotecLibrary.Devices;

namespace RalriTec
{
  public class RalriTecGroupManager : TelvotecGroupManager
  {
    #region Construction
    private const String className = "RalriTecGroupManager";

    /// <summary>
    /// RalriTecGroupManager
    /// </summary>
    public RalriTecGroupManager()
      : base()
    {
      String routine = "::RalriTecGroupManager";
      Debugging.TRACE_EVENT(TraceEventType.Verbose, (int)Debugging.TraceId.TRACE_FUNCTION_START, className + routine);
    }
    #endregion Construction

    /// <summary>
    /// The detected type chooses the device class, with TelvotecMnsDevice as the fallback for any
    /// type not listed.
    /// </summary>
    public override void AddDevice(IDiscoveryResponse discoveryResponse)
    {
      String routine = "::AddDevice";
      Debugging.TRACE_EVENT(TraceEventType.Verbose, (int)Debugging.TraceId.TRACE_FUNCTION_START, className + routine);

      // determine the device type
      ITelvotecBase device = null;
      TelvotecDeviceTypes telvotecType = TelvotecNxtDevice.GetTelvotecDeviceType(discoveryResponse);

      // create appropriate device object according to model
      if (telvotecType == TelvotecDeviceTypes.TelvotecNXT)
      {
        device = new TelvotecNxtDevice(discoveryResponse);
      }
      else if (telvotecType == TelvotecDeviceTypes.Telvotec5500SeriesII)
      {
        device = new TelvotecMnsDeviceGen2(discoveryResponse);
      }
      else if (telvotecType == TelvotecDeviceTypes.TelvotecRelay)
      {
        device = new TelvotecRxDevice(discoveryResponse);
      }
      else if (telvotecType == TelvotecDeviceTypes.TelvotecInputOutput)
      {
        device = new TelvotecIoDevice(discoveryResponse);
      }
      else
      {
        device = new TelvotecMnsDevice(discoveryResponse);
      }

      base.AddDevice(device);
    }

    /// <summary>
    /// Cancellation and worker errors are traced only, and no device list is touched.
    /// </summary>
    protected override void HandleDiscoveryCompleted(RunWorkerCompletedEventArgs e)
    {
      string routine = "::HandleDiscoveryCompleted";
      Debugging.TRACE_EVENT(TraceEventType.Verbose, (int)Debugging.TraceId.TRACE_FUNCTION_START, className + routine);

      if (e.Cancelled)
      {
        Debugging.TRACE_EVENT(TraceEventType.Information, (int)Debugging.TraceId.TRACE_INFORMATION,
          className + routine + ": Background worker cancelled by user.");
      }
      else if (e.Error != null)
      {
        Debugging.TRACE_EVENT(TraceEventType.Error, (int)Debugging.TraceId.TRACE_ERROR,
            className + routine + ": An error occurred in the background worker.");
      }
      else
      {
        // Clears only when the new response list is empty and devices were shown before. When both
        // are empty, the counts match at 0 later on and nothing is announced.
        if ((base.Discovery.DiscoveryResponseList.Count <= 0) && (base.DiscoveredDevices.Count > 0))
        {
          base.ClearDiscoveredDevices();
          OnPropertyChanged("DiscoveredDevices");
          return;
        }

        // create a list of discovery responses
        System.Collections.Generic.List<ICommunicationsDevice> tmpDiscoveryResponseList =
          new System.Collections.Generic.List<ICommunicationsDevice>();

        // Null entries, and entries that are not one of the three response types, never reach the
        // new list.
        foreach (IDiscoveryResponse discoveryResponse in base.DiscoveryResponseList)
        {
          if (discoveryResponse == null)
          {
            Debugging.TRACE_EVENT(TraceEventType.Warning, (int)Debugging.TraceId.TRACE_WARNING,
              className + routine + ":discoveryResponse == null");
            continue;
          }
          else if ((discoveryResponse is MikroTikDiscoveryResponse) ||
            (discoveryResponse is BarixDiscoveryResponse) ||
            (discoveryResponse is DiscoveryResponse))
          {
            ITelvotecBase telvotecDevice = null;
            TelvotecDeviceTypes telvotecType = TelvotecNxtDevice.GetTelvotecDeviceType(discoveryResponse);

            // This mapping differs from AddDevice: NXT becomes TelvotecMnsDeviceGen2, and relay
            // types fall to TelvotecMnsDevice.
            if ((telvotecType == TelvotecDeviceTypes.TelvotecNXT) || (telvotecType == TelvotecDeviceTypes.Telvotec5500SeriesII))
            {
              telvotecDevice = new TelvotecMnsDeviceGen2(discoveryResponse);
            }
            else if (telvotecType == TelvotecDeviceTypes.TelvotecInputOutput)
            {
              telvotecDevice = new TelvotecIoDevice(discoveryResponse);
            }
            else
            {
              telvotecDevice = new TelvotecMnsDevice(discoveryResponse);
            }
            // The Guid comes from the first added device with the same MAC address, remote IP and
            // type, so a rediscovered device keeps its identity.
            for (Int32 index = 0; index < base.DeviceCount; index++)
            {
              ITelvotecBase device = base.DeviceList[index] as ITelvotecBase;
              if ((device != null) && (device.MacAddress == telvotecDevice.MacAddress) &&
                (device.RemoteIpAddress == telvotecDevice.RemoteIpAddress) && (device.TelvotecType == telvotecDevice.TelvotecType))
              {
                telvotecDevice.Guid = device.Guid;
                break;
              }
            }
            tmpDiscoveryResponseList.Add(telvotecDevice);
          }
        }

        // if number of devices are different, then clear the device collection
        if (tmpDiscoveryResponseList.Count != base.DiscoveredDevices.Count)
        {
          base.ClearDiscoveredDevices();
          foreach (ICommunicationsDevice device in tmpDiscoveryResponseList)
          {
            base.AddDiscoveredDevice(device);
          }
          OnPropertyChanged("DiscoveredDevices");
          return;
        }

        // iterate through the device list and discovery response list
        // looking for a difference
        bool difference = false;
        // Search every discovered device for each new one, ignoring order. A match copies the
        // discovered Guid onto the new object.
        for (Int32 i = 0; i < tmpDiscoveryResponseList.Count; i++)
        {
          ITelvotecBase telvotecDevice1 = tmpDiscoveryResponseList[i] as ITelvotecBase;
          if (telvotecDevice1 == null)
          {
            difference = true;
            break;
          }
          bool subDifference = false;
          for (Int32 j = 0; j < base.DiscoveredDevices.Count; j++)
          {
            ITelvotecBase telvotecDevice2 = base.DiscoveredDevices[j] as ITelvotecBase;
            if (telvotecDevice2 == null)
            {
              difference = true;
              // Forces the outer loop to stop after this inner break.
              i = tmpDiscoveryResponseList.Count;
              break;
            }
            if ((telvotecDevice2.MacAddress == telvotecDevice1.MacAddress) &&
              (telvotecDevice2.RemoteIpAddress == telvotecDevice1.RemoteIpAddress) &&
              (telvotecDevice2.TelvotecType == telvotecDevice1.TelvotecType))
            {
              telvotecDevice1.Guid = telvotecDevice2.Guid;
              subDifference = true;
              break;
            }
          }
          // Any new device without a counterpart marks the sets as different.
          if (subDifference == false)
          {
            difference = true;
            break;
          }
        }
        // When the sets match, the current collection is kept and the new objects are discarded.
        if (difference == false) return;


        base.ClearDiscoveredDevices();
        foreach (ICommunicationsDevice device in tmpDiscoveryResponseList)
        {
          base.AddDiscoveredDevice(device);
        }
        OnPropertyChanged("DiscoveredDevices");
      }
    }
  }
}
