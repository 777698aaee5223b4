// Stand-in for the maker's TelvotecLibrary (not the maker's code): the TELVOTEC device types, the devices (stand-ins
// on the stand-in network, see README.md), the device and group managers with discovery, the device list kept in
// the settings, the automation actions and the device event logger.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Threading;
using AudioStreamerLibrary.Devices;
using AudioStreamerLibrary.Protocol.Barix;
using CommonLibrary;
using CommonLibrary.Automation;
using CommonLibrary.Devices;
using CommonLibrary.IO;
using CommonLibrary.Protocol;
using CommonLibrary.Protocol.JSON;
using CommonLibrary.Utilities;
using IoDeviceLibrary.Devices;
using MassNotificationLibrary.Devices;
using Newtonsoft.Json.Linq;
using RouterLibrary.Devices;
using RouterLibrary.Protocol.MikroTik;
using TelvotecLibrary.Automation;

namespace TelvotecLibrary
{
    public sealed class DataManager : StandInSettings
    {
        public static DataManager Instance { get; } = (DataManager)Synchronized(new DataManager());

        [UserScopedSetting, DefaultSettingValue(",")]
        public string SettingEventLogDelimiter { get { return (string)this["SettingEventLogDelimiter"]; } set { this["SettingEventLogDelimiter"] = value; } }

        [UserScopedSetting, DefaultSettingValue("500")]
        public long SettingEventLogFolderSizeLimit { get { return (long)this["SettingEventLogFolderSizeLimit"]; } set { this["SettingEventLogFolderSizeLimit"] = value; } }
    }
}

namespace TelvotecLibrary.Resources
{
    internal static class ResourcesNamespace { }
}

namespace TelvotecLibrary.Tunings
{
    internal static class TuningsNamespace { }
}

namespace TelvotecLibrary.Automation
{
    public class AudioPlaybackAction : AutomationAction
    {
    }

    public class PowerControlAction : AutomationAction
    {
    }
}

namespace TelvotecLibrary.Utilities
{
    /// <summary>Writes device and application events, one delimited line each, to EventLog.csv in the trace log folder.</summary>
    public sealed class TelvotecEventLogger : IDeviceEventLogger
    {
        private static TelvotecEventLogger instance;
        private readonly object fileLock = new object();
        private bool started;

        public static object Instance { get { return instance ?? (instance = new TelvotecEventLogger()); } }

        public char Delimiter { get; private set; } = ',';

        /// <summary>Size limit of the log folder, in MB.</summary>
        public long FolderSizeLimit { get; private set; } = 500;

        public string FileName { get { return Path.Combine(Debugging.GET_TRACE_LOGFILE_PATH(), "EventLog.csv"); } }

        public void LoadOptionSettings()
        {
            string delimiter = DataManager.Instance.SettingEventLogDelimiter;
            Delimiter = string.IsNullOrEmpty(delimiter) ? ',' : delimiter[0];
            FolderSizeLimit = DataManager.Instance.SettingEventLogFolderSizeLimit;
        }

        public void Start() { started = true; }

        public void Stop() { started = false; }

        public void WriteLine(string line)
        {
            if (!started)
            {
                return;
            }
            lock (fileLock)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(FileName));
                File.AppendAllText(FileName, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + Delimiter + line + Environment.NewLine);
            }
        }

        public void SubscribeDeviceEvents(NetworkInterfaceManager networkInterfaceManager)
        {
            networkInterfaceManager.NetworkAddressChanged += (sender, e) => WriteLine("Network" + Delimiter + "AddressChanged");
        }

        public void Dispose()
        {
            started = false;
            instance = null;
        }
    }
}

namespace TelvotecLibrary.Devices
{
    /// <summary>
    /// The TELVOTEC device types. Where the project's files name one type differently, the names share a value:
    /// I/O (RalriTecGroupManager, RalriTecDeviceManager: TelvotecInputOutput; RalriTecListManager: IO_DEVICE;
    /// FormAddNewRalriTec: IO_Device; FormAddNewRalriTecRange: TELVOTEC_IO), relay/pan-tilt (managers: TelvotecRelay;
    /// RalriTecListManager: PAN_TILT), series II (managers: Telvotec5500SeriesII; RalriTecListManager: SOUT_SRC) and
    /// NXT (managers: TelvotecNXT; RalriTecListManager: LRADx_Wave).
    /// </summary>
    public enum TelvotecDeviceTypes
    {
        DeviceTypeNotSpecified,
        TELVOTEC_DEVICE,
        RalriTec,
        TelvotecInputOutput,
        IO_DEVICE = TelvotecInputOutput,
        IO_Device = TelvotecInputOutput,
        TELVOTEC_IO = TelvotecInputOutput,
        TelvotecRelay,
        PAN_TILT = TelvotecRelay,
        Telvotec5500SeriesII,
        SOUT_SRC = Telvotec5500SeriesII,
        TelvotecNXT,
        LRADx_Wave = TelvotecNXT,
        AUDIO_STREAMER,
        MNS_DEVICE,
        TelvotecPa,
        TelvotecMiniMnsPa,
        TelvotecLrsPa,
        Mac,
        Titus,
        Serrano,
        Bruin,
        StreamerPack,
        Type_MassiveSoundNoiseCabinetFullSize,
        Type_MassiveSoundNoiseCabinetMidSize,
        Type_MassiveSoundNoiseCabinetPortable,
        TELVOTEC_5000RX,
        TELVOTEC_1000RX,
        TELVOTEC_450RX,
        TELVOTEC_Device_2,
        TELVOTEC_360X,
        TELVOTEC_420X,
        TELVOTEC_500X,
        TELVOTEC_1000X,
        TELVOTEC_RX
    }

    /// <summary>
    /// Speaker types. FormSelectSpeakerType and FormSelectDeviceType (Speaker_...), FormAddNewRalriTec (_360X_...)
    /// and FormAddNewRalriTecRange (SpeakerType360X_...) list the same speakers under different names with the
    /// same display text; each set of names shares a value.
    /// </summary>
    public enum SpeakerTypes
    {
        SpeakerNotSpecified,
        Unknown = SpeakerNotSpecified,
        Speaker_360Series_Single,
        _360X_SingleStack = Speaker_360Series_Single,
        SpeakerType360X_SingleStack = Speaker_360Series_Single,
        Speaker_360Series_Double,
        _360X_DoubleStack = Speaker_360Series_Double,
        SpeakerType360X_DoubleStack = Speaker_360Series_Double,
        Speaker_360Series_Quad,
        _360X_QuadStack = Speaker_360Series_Quad,
        SpeakerType360X_QuadStack = Speaker_360Series_Quad,
        Speaker_360Series_Eight,
        _360X_EightStack = Speaker_360Series_Eight,
        SpeakerType360X_EightStack = Speaker_360Series_Eight,
        Speaker_360XM_Single,
        _360Xm_SingleStack = Speaker_360XM_Single,
        SpeakerType360Xm_SingleStack = Speaker_360XM_Single,
        Speaker_360XM_Double,
        _360Xm_DoubleStack = Speaker_360XM_Double,
        SpeakerType360Xm_DoubleStack = Speaker_360XM_Double,
        Speaker_60DegreeHorn_Single,
        _60DegHorn = Speaker_60DegreeHorn_Single,
        SpeakerType60degreeHorn = Speaker_60DegreeHorn_Single,
        Speaker_60DegreeHorn_Double,
        _60DegHornDoubleStack = Speaker_60DegreeHorn_Double,
        SpeakerType60degreeHornDoubleStack = Speaker_60DegreeHorn_Double,
        Speaker_1000RX,
        _1000RX = Speaker_1000RX,
        TELVOTEC_1000RX = Speaker_1000RX,
        Speaker_500RX,
        _500RX = Speaker_500RX,
        TELVOTEC_500RX = Speaker_500RX,
        Speaker_RXL,
        RXL = Speaker_RXL,
        TELVOTEC_RXL = Speaker_RXL
    }

    /// <summary>The I/O devices a TELVOTEC I/O device can hold; Undefined and Unknown (both used by the project) are one.</summary>
    public enum DeviceTypes
    {
        Undefined,
        Unknown = Undefined,
        Barionet,
        WebRelay
    }

    public interface ITelvotecBase : INetworkDevice
    {
        TelvotecDeviceTypes TelvotecType { get; }
        SpeakerTypes SpeakerType { get; set; }
        void AddDevice(DeviceTypes deviceType);
    }

    public interface ITelvotecDevice : ITelvotecBase
    {
        bool HasAudioStreamer { get; }
        bool HasAudioAmplifier { get; }
        bool HasPowerControl { get; }
        IAudioCompositeDevice AudioStreamer { get; }
        bool AudioStreamerConnected { get; }
        bool PanTiltControllerConnected { get; }
        PanTiltLibrary.Devices.PanTiltController PanTiltController { get; }
        bool PowerState { get; set; }
        int PowerOnConnectDelay { get; }
        double DeviceResetTimerInterval { get; }
        int InitializeProperties(StringCollection list, int index);
    }

    public interface ITelvotecMnsDevice : ITelvotecDevice
    {
        bool HasMassNotifier { get; }
        bool MassNotifierConnected { get; }
        ITelvotecMassNotificationNetworkDevice MassNotifier { get; }
        MikroTikRouterDevice Router { get; }
        bool Mute { get; set; }
    }

    public interface ITelvotecRxDevice : ITelvotecDevice
    {
        bool HasPanTilt { get; }
        bool HasCameraController { get; }
    }

    /// <summary>An I/O device; it is one of the devices of a device list (RalriTecManagerDataGridView binds them all as ITelvotecDevice).</summary>
    public interface ITelvotecIoDevice : ITelvotecDevice
    {
    }

    public interface ITelvotecGroupManager : IDeviceManager
    {
        void PlaybackInitiating(bool setVolume);
    }

    /// <summary>A TELVOTEC device on the stand-in network and the parts (streamer, notifier, ...) at its address.</summary>
    public abstract class TelvotecNetworkDevice : NetworkDevice, ITelvotecBase, IJsonSerializable
    {
        private string remoteIpAddress = string.Empty;

        protected TelvotecNetworkDevice(TelvotecDeviceTypes telvotecType)
        {
            TelvotecType = telvotecType;
        }

        protected TelvotecNetworkDevice(TelvotecDeviceTypes telvotecType, IDiscoveryResponse discoveryResponse) : this(telvotecType)
        {
            TelvotecDeviceTypes discovered = TelvotecNxtDevice.GetTelvotecDeviceType(discoveryResponse);
            if (discovered != TelvotecDeviceTypes.DeviceTypeNotSpecified && telvotecType == DefaultType)
            {
                TelvotecType = discovered;
            }
            RemoteIpAddress = discoveryResponse.IpAddress;
            MacAddress = discoveryResponse.MacAddress;
            DeviceName = discoveryResponse.DeviceName;
        }

        protected abstract TelvotecDeviceTypes DefaultType { get; }

        protected virtual IEnumerable<NetworkDevice> Parts { get { return Enumerable.Empty<NetworkDevice>(); } }

        public TelvotecDeviceTypes TelvotecType { get; private set; }

        public SpeakerTypes SpeakerType { get; set; }

        public override string DeviceDescription { get { return TelvotecType.ToString().Replace('_', ' '); } }

        public override string RemoteIpAddress
        {
            get { return remoteIpAddress; }
            set
            {
                remoteIpAddress = value ?? string.Empty;
                foreach (NetworkDevice part in Parts)
                {
                    part.RemoteIpAddress = remoteIpAddress;
                }
            }
        }

        /// <summary>Reports a part's change of the property as the device's own, as a device reports its parts' status.</summary>
        protected void ReportPartChanges(INotifyPropertyChanged part, string propertyName)
        {
            part.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == propertyName)
                {
                    OnPropertyChanged(propertyName);
                }
            };
        }

        public virtual void AddDevice(DeviceTypes deviceType)
        {
            throw new NotSupportedException(DeviceDescription + " holds no " + deviceType + " device.");
        }

        public override void LoadOptionSettings()
        {
            foreach (NetworkDevice part in Parts)
            {
                part.LoadOptionSettings();
            }
        }

        protected internal override void SetConnectionState(ConnectionStateType state)
        {
            foreach (NetworkDevice part in Parts)
            {
                part.SetConnectionState(state);
            }
            base.SetConnectionState(state);
        }

        public virtual string Stringify()
        {
            return ToJson().ToString(Newtonsoft.Json.Formatting.None);
        }

        protected virtual JObject ToJson()
        {
            return new JObject
            {
                ["Class"] = GetType().Name,
                ["TelvotecType"] = TelvotecType.ToString(),
                ["Guid"] = Guid.ToString(),
                ["DeviceName"] = DeviceName,
                ["RemoteIpAddress"] = RemoteIpAddress,
                ["RemotePort"] = RemotePort,
                ["WebPagePort"] = WebPagePort,
                ["MacAddress"] = MacAddress,
                ["SpeakerType"] = SpeakerType.ToString()
            };
        }

        public virtual void ParseJson(string json)
        {
            FromJson(JObject.Parse(json));
        }

        protected virtual void FromJson(JObject json)
        {
            TelvotecType = (TelvotecDeviceTypes)Enum.Parse(typeof(TelvotecDeviceTypes), (string)json["TelvotecType"]);
            Guid = Guid.Parse((string)json["Guid"]);
            DeviceName = (string)json["DeviceName"] ?? string.Empty;
            RemoteIpAddress = (string)json["RemoteIpAddress"];
            RemotePort = (int)json["RemotePort"];
            WebPagePort = (int)json["WebPagePort"];
            MacAddress = (string)json["MacAddress"] ?? string.Empty;
            SpeakerType = (SpeakerTypes)Enum.Parse(typeof(SpeakerTypes), (string)json["SpeakerType"]);
        }

        /// <summary>Reads one device of a saved device list (its JSON line) at the index; returns the entries read.</summary>
        public int InitializeProperties(StringCollection list, int index)
        {
            ParseJson(list[index]);
            return 1;
        }

        /// <summary>Creates the device a JSON line names by its class.</summary>
        public static TelvotecNetworkDevice FromJsonLine(string json)
        {
            string className = (string)JObject.Parse(json)["Class"];
            TelvotecNetworkDevice device;
            switch (className)
            {
                case "TelvotecNxtDevice": device = new TelvotecNxtDevice(); break;
                case "TelvotecMnsDeviceGen2": device = new TelvotecMnsDeviceGen2(); break;
                case "TelvotecMnsDevice": device = new TelvotecMnsDevice(); break;
                case "TelvotecRxDevice": device = new TelvotecRxDevice(); break;
                case "TelvotecIoDevice": device = new TelvotecIoDevice(); break;
                default: throw new NotSupportedException("Unknown device class: " + className);
            }
            device.ParseJson(json);
            return device;
        }
    }

    /// <summary>A TELVOTEC device with audio, power control and (optionally) a Barix streamer.</summary>
    public abstract class TelvotecNetworkAudioDevice : TelvotecNetworkDevice, ITelvotecDevice
    {
        private bool powerState;
        private bool? networkPower;

        protected TelvotecNetworkAudioDevice(TelvotecDeviceTypes telvotecType) : base(telvotecType)
        {
            ReportPartChanges(AudioStreamer, "AudioStreamState");
        }

        protected TelvotecNetworkAudioDevice(TelvotecDeviceTypes telvotecType, IDiscoveryResponse discoveryResponse) : base(telvotecType, discoveryResponse)
        {
            ReportPartChanges(AudioStreamer, "AudioStreamState");
        }

        protected override IEnumerable<NetworkDevice> Parts
        {
            get { return new NetworkDevice[] { (BarixStreamingDevice)AudioStreamer }; }
        }

        public IAudioCompositeDevice AudioStreamer { get; } = new BarixStreamingDevice();
        public virtual bool HasAudioStreamer { get { return true; } }
        public virtual bool HasAudioAmplifier { get { return true; } }
        public virtual bool HasPowerControl { get { return true; } }
        public bool AudioStreamerConnected { get { return HasAudioStreamer && !AudioStreamer.NotConnected; } }
        public virtual bool PanTiltControllerConnected { get { return false; } }
        public PanTiltLibrary.Devices.PanTiltController PanTiltController { get; } = new PanTiltLibrary.Devices.PanTiltController();

        /// <summary>Seconds the device takes to come up after power on.</summary>
        public virtual int PowerOnConnectDelay { get { return 20; } }

        /// <summary>Milliseconds the device takes to reset (power off).</summary>
        public virtual double DeviceResetTimerInterval { get { return 5000.0; } }

        public bool PowerState
        {
            get { return powerState; }
            set
            {
                if (powerState != value)
                {
                    powerState = value;
                    OnPropertyChanged("PowerState");
                }
            }
        }

        protected override void ApplyNetworkEntry(JObject entry, bool connecting)
        {
            base.ApplyNetworkEntry(entry, connecting);
            ((BarixStreamingDevice)AudioStreamer).ApplyFirmware((string)entry["firmware"]);
            bool power = (bool?)entry["power"] ?? true;
            if (connecting || networkPower != power)
            {
                networkPower = power;
                PowerState = power;
            }
        }

        /// <summary>A device that does not answer reports no power.</summary>
        protected internal override void SetConnectionState(ConnectionStateType state)
        {
            base.SetConnectionState(state);
            if (state == ConnectionStateType.Disconnected)
            {
                PowerState = false;
            }
        }

        protected override JObject ToJson()
        {
            JObject json = base.ToJson();
            BarixStreamingDevice streamer = (BarixStreamingDevice)AudioStreamer;
            json["StreamerRemotePort"] = streamer.RemotePort;
            json["StreamerWebPagePort"] = streamer.WebPagePort;
            json["ControlPort"] = streamer.ControlPort;
            json["RtpStreamPort"] = streamer.RtpStreamPort;
            json["ControlNetworkProtocol"] = streamer.ControlNetworkProtocol.ToString();
            return json;
        }

        protected override void FromJson(JObject json)
        {
            base.FromJson(json);
            BarixStreamingDevice streamer = (BarixStreamingDevice)AudioStreamer;
            streamer.RemotePort = (int?)json["StreamerRemotePort"] ?? streamer.RemotePort;
            streamer.WebPagePort = (int?)json["StreamerWebPagePort"] ?? streamer.WebPagePort;
            streamer.ControlPort = (int?)json["ControlPort"] ?? streamer.ControlPort;
            streamer.RtpStreamPort = (int?)json["RtpStreamPort"] ?? streamer.RtpStreamPort;
            streamer.ControlNetworkProtocol = (NetworkProtocolType)Enum.Parse(typeof(NetworkProtocolType), (string)json["ControlNetworkProtocol"] ?? "UDP");
        }
    }

    /// <summary>A mass-notification (MNS) device: streamer, mass notifier and router at one address.</summary>
    public class TelvotecMnsDevice : TelvotecNetworkAudioDevice, ITelvotecMnsDevice
    {
        private bool mute;

        public TelvotecMnsDevice() : this(TelvotecDeviceTypes.RalriTec)
        {
        }

        public TelvotecMnsDevice(TelvotecDeviceTypes telvotecType) : base(telvotecType)
        {
            ReportPartChanges(MassNotifier, "StatusDetails");
        }

        public TelvotecMnsDevice(IDiscoveryResponse discoveryResponse) : this(TelvotecDeviceTypes.RalriTec, discoveryResponse)
        {
        }

        public TelvotecMnsDevice(TelvotecDeviceTypes telvotecType, IDiscoveryResponse discoveryResponse) : base(telvotecType, discoveryResponse)
        {
            ReportPartChanges(MassNotifier, "StatusDetails");
        }

        protected override TelvotecDeviceTypes DefaultType { get { return TelvotecDeviceTypes.RalriTec; } }

        protected override IEnumerable<NetworkDevice> Parts
        {
            get { return base.Parts.Concat(new NetworkDevice[] { MassNotifier, Router }); }
        }

        public TelvotecMassNotificationNetworkDevice MassNotifier { get; } = new TelvotecMassNotificationNetworkDevice();
        ITelvotecMassNotificationNetworkDevice ITelvotecMnsDevice.MassNotifier { get { return MassNotifier; } }
        public MikroTikRouterDevice Router { get; } = new MikroTikRouterDevice();
        public bool HasMassNotifier { get { return true; } }
        public bool MassNotifierConnected { get { return !MassNotifier.NotConnected; } }

        public bool Mute
        {
            get { return mute; }
            set
            {
                if (mute != value)
                {
                    mute = value;
                    OnPropertyChanged("Mute");
                }
            }
        }

        public override double DeviceResetTimerInterval
        {
            get { return TelvotecType == TelvotecDeviceTypes.TELVOTEC_5000RX ? 8000.0 : base.DeviceResetTimerInterval; }
        }

        protected override void ApplyNetworkEntry(JObject entry, bool connecting)
        {
            base.ApplyNetworkEntry(entry, connecting);
            MassNotifier.Apply(entry, connecting);
        }
    }

    /// <summary>A second-generation MNS device.</summary>
    public class TelvotecMnsDeviceGen2 : TelvotecMnsDevice
    {
        public TelvotecMnsDeviceGen2() : base(TelvotecDeviceTypes.TELVOTEC_Device_2)
        {
        }

        public TelvotecMnsDeviceGen2(IDiscoveryResponse discoveryResponse) : base(TelvotecDeviceTypes.TELVOTEC_Device_2, discoveryResponse)
        {
        }

        protected override TelvotecDeviceTypes DefaultType { get { return TelvotecDeviceTypes.TELVOTEC_Device_2; } }
    }

    public class TelvotecNxtDevice : TelvotecMnsDeviceGen2
    {
        public TelvotecNxtDevice()
        {
        }

        public TelvotecNxtDevice(IDiscoveryResponse discoveryResponse) : base(discoveryResponse)
        {
        }

        /// <summary>The type a discovery response reports ("type" in the network file); not specified when none.</summary>
        public static TelvotecDeviceTypes GetTelvotecDeviceType(IDiscoveryResponse discoveryResponse)
        {
            TelvotecDeviceTypes type;
            if (discoveryResponse != null && Enum.TryParse(discoveryResponse.DeviceType, true, out type) && Enum.IsDefined(typeof(TelvotecDeviceTypes), type))
            {
                return type;
            }
            return TelvotecDeviceTypes.DeviceTypeNotSpecified;
        }
    }

    /// <summary>A relay (pan-tilt) device with power control and no streamer.</summary>
    public class TelvotecRxDevice : TelvotecNetworkAudioDevice, ITelvotecRxDevice
    {
        public TelvotecRxDevice() : this(TelvotecDeviceTypes.TelvotecRelay)
        {
        }

        public TelvotecRxDevice(TelvotecDeviceTypes telvotecType) : base(telvotecType)
        {
        }

        public TelvotecRxDevice(IDiscoveryResponse discoveryResponse) : base(TelvotecDeviceTypes.TelvotecRelay, discoveryResponse)
        {
        }

        protected override TelvotecDeviceTypes DefaultType { get { return TelvotecDeviceTypes.TelvotecRelay; } }

        public override bool HasAudioStreamer { get { return false; } }
        public override bool HasAudioAmplifier { get { return false; } }
        public bool HasPanTilt { get { return TelvotecType == TelvotecDeviceTypes.PAN_TILT; } }
        public bool HasCameraController { get { return false; } }
        public override bool PanTiltControllerConnected { get { return HasPanTilt && !NotConnected; } }
    }

    /// <summary>A TELVOTEC I/O device holding Barionet or WebRelay devices; it has no audio and no power control.</summary>
    public class TelvotecIoDevice : TelvotecNetworkAudioDevice, ITelvotecIoDevice
    {
        private readonly List<DiscreteIoDevice> ioDevices = new List<DiscreteIoDevice>();

        public TelvotecIoDevice() : base(TelvotecDeviceTypes.TelvotecInputOutput)
        {
        }

        public TelvotecIoDevice(IDiscoveryResponse discoveryResponse) : base(TelvotecDeviceTypes.TelvotecInputOutput, discoveryResponse)
        {
        }

        protected override TelvotecDeviceTypes DefaultType { get { return TelvotecDeviceTypes.TelvotecInputOutput; } }

        protected override IEnumerable<NetworkDevice> Parts { get { return base.Parts.Concat(ioDevices); } }

        public override bool HasAudioStreamer { get { return false; } }
        public override bool HasAudioAmplifier { get { return false; } }
        public override bool HasPowerControl { get { return false; } }

        public override void AddDevice(DeviceTypes deviceType)
        {
            if (deviceType != DeviceTypes.Barionet && deviceType != DeviceTypes.WebRelay)
            {
                base.AddDevice(deviceType);
            }
            ioDevices.Add(new DiscreteIoDevice(deviceType.ToString()) { RemoteIpAddress = RemoteIpAddress });
        }

        protected override JObject ToJson()
        {
            JObject json = base.ToJson();
            json["IoDevices"] = new JArray(ioDevices.Select(d => d.DeviceDescription));
            return json;
        }

        protected override void FromJson(JObject json)
        {
            base.FromJson(json);
            ioDevices.Clear();
            foreach (JToken ioDevice in json["IoDevices"] as JArray ?? new JArray())
            {
                AddDevice((DeviceTypes)Enum.Parse(typeof(DeviceTypes), (string)ioDevice));
            }
        }
    }

    /// <summary>
    /// Keeps the device list (saved as a type name and a JSON line per device in CommonControls' SettingNetworkDeviceList),
    /// the selection, the connection state and discovery of the devices in the stand-in network file.
    /// </summary>
    public class TelvotecDeviceManager : IDeviceManager, INotifyPropertyChanged
    {
        private readonly SynchronizationContext context = SynchronizationContext.Current;
        private readonly List<ICommunicationsDevice> devices = new List<ICommunicationsDevice>();
        private readonly List<ICommunicationsDevice> discoveredDevices = new List<ICommunicationsDevice>();
        private int selectedDeviceIndex = -1;
        private DeviceManagerStateType state = DeviceManagerStateType.Closed;

        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler<DevicePropertyChangedEventArgs> DevicePropertyChanged;
        public event EventHandler<DeviceCommunicationTimeoutEventArgs> DeviceCommunicationTimeout;
        public event EventHandler SelectedDeviceChanged;
        public event EventHandler DeviceListChanged;
        public event EventHandler StateChanged;
        public event RunWorkerCompletedEventHandler DiscoveryCompleted;

        public IList<ICommunicationsDevice> DeviceList { get { return devices; } }
        public int DeviceCount { get { return devices.Count; } }
        public IDeviceEventLogger DeviceEventLogger { get; set; }
        public virtual AutomationManager AutomationManager { get { return null; } }
        public Discovery Discovery { get; } = new Discovery();
        public IList<IDiscoveryResponse> DiscoveryResponseList { get { return Discovery.DiscoveryResponseList; } }
        public IList<ICommunicationsDevice> DiscoveredDevices { get { return discoveredDevices; } }

        public ICommunicationsDevice SelectedDevice
        {
            get { return selectedDeviceIndex >= 0 && selectedDeviceIndex < devices.Count ? devices[selectedDeviceIndex] : null; }
        }

        public int SelectedDeviceIndex
        {
            get { return selectedDeviceIndex; }
            set
            {
                int index = value < devices.Count ? value : devices.Count - 1;
                if (selectedDeviceIndex != index)
                {
                    selectedDeviceIndex = index;
                    SelectedDeviceChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public DeviceManagerStateType State
        {
            get { return state; }
            protected set
            {
                if (state != value)
                {
                    state = value;
                    StateChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public bool Connected { get { return state == DeviceManagerStateType.Open; } }

        public void AddDevice(ICommunicationsDevice device)
        {
            if (device == null)
            {
                return;
            }
            devices.Add(device);
            device.PropertyChanged += device_PropertyChanged;
            device.CommunicationTimeout += device_CommunicationTimeout;
            if (Connected)
            {
                device.Connect();
            }
            DeviceListChanged?.Invoke(this, EventArgs.Empty);
        }

        public virtual void AddDevice(IDiscoveryResponse discoveryResponse)
        {
            AddDevice(new TelvotecMnsDevice(discoveryResponse));
        }

        public void RemoveDevice(ICommunicationsDevice device)
        {
            int index = devices.IndexOf(device);
            if (index < 0)
            {
                return;
            }
            device.PropertyChanged -= device_PropertyChanged;
            device.CommunicationTimeout -= device_CommunicationTimeout;
            device.Disconnect();
            devices.RemoveAt(index);
            DeviceListChanged?.Invoke(this, EventArgs.Empty);
            if (selectedDeviceIndex >= devices.Count || index == selectedDeviceIndex)
            {
                selectedDeviceIndex = -1;
                SelectedDeviceIndex = devices.Count > 0 ? Math.Min(index, devices.Count - 1) : -1;
                SelectedDeviceChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        private void clearDevices()
        {
            foreach (ICommunicationsDevice device in devices)
            {
                device.PropertyChanged -= device_PropertyChanged;
                device.CommunicationTimeout -= device_CommunicationTimeout;
                device.Dispose();
            }
            devices.Clear();
            selectedDeviceIndex = -1;
        }

        public void LoadDeviceList()
        {
            clearDevices();
            StringCollection list = CommonControls.Properties.Settings.Default.SettingNetworkDeviceList ?? new StringCollection();
            for (int index = 0; index + 1 < list.Count; index += 2)
            {
                AddDevice(TelvotecNetworkDevice.FromJsonLine(list[index + 1]));
            }
            DeviceListChanged?.Invoke(this, EventArgs.Empty);
            SelectedDeviceChanged?.Invoke(this, EventArgs.Empty);
        }

        public void SaveDeviceList()
        {
            StringCollection list = new StringCollection();
            foreach (TelvotecNetworkDevice device in devices.OfType<TelvotecNetworkDevice>())
            {
                list.Add(device.TelvotecType.ToString());
                list.Add(device.Stringify());
            }
            CommonControls.Properties.Settings.Default.SettingNetworkDeviceList = list;
            CommonControls.Properties.Settings.Default.Save();
        }

        public void LoadOptionSettings()
        {
            foreach (ICommunicationsDevice device in devices)
            {
                device.LoadOptionSettings();
            }
        }

        /// <summary>The web information server is a server the program would start; the stand-in starts none.</summary>
        public void StartWebInformationServer()
        {
        }

        public virtual void Connect()
        {
            State = DeviceManagerStateType.Open;
            foreach (ICommunicationsDevice device in devices.ToList())
            {
                device.Connect();
            }
        }

        public virtual void Close()
        {
            State = DeviceManagerStateType.Closing;
            foreach (ICommunicationsDevice device in devices.ToList())
            {
                device.Disconnect();
            }
            State = DeviceManagerStateType.Closed;
        }

        /// <summary>Reads the stand-in network file in the background: one response per device, by kind.</summary>
        public void StartDiscovery()
        {
            DeviceManagerStateType stateBefore = state == DeviceManagerStateType.Open ? state : DeviceManagerStateType.Closed;
            State = DeviceManagerStateType.DISCOVERY_PENDING;
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += (sender, e) =>
            {
                post(() => State = DeviceManagerStateType.DISCOVERY);
                List<IDiscoveryResponse> responses = new List<IDiscoveryResponse>();
                foreach (JObject device in StandInNetwork.Devices)
                {
                    string kind = (string)device["kind"];
                    if (kind == "barix")
                    {
                        if (AudioStreamerLibrary.DataManager.Instance.SettingDefaultBarixDiscoveryEnabled)
                        {
                            responses.Add(new BarixDiscoveryResponse(device));
                        }
                    }
                    else if (kind == "mikrotik")
                    {
                        if (RouterLibrary.DataManager.Instance.SettingDefaultMikroTikDiscoveryEnabled)
                        {
                            responses.Add(new MikroTikDiscoveryResponse(device));
                        }
                    }
                    else
                    {
                        responses.Add(new DiscoveryResponse(device));
                    }
                }
                e.Result = responses;
            };
            worker.RunWorkerCompleted += (sender, e) =>
            {
                if (e.Error == null && !e.Cancelled)
                {
                    Discovery.DiscoveryResponseList.Clear();
                    Discovery.DiscoveryResponseList.AddRange((List<IDiscoveryResponse>)e.Result);
                }
                HandleDiscoveryCompleted(e);
                State = stateBefore;
                DiscoveryCompleted?.Invoke(this, e);
                worker.Dispose();
            };
            worker.RunWorkerAsync();
        }

        /// <summary>Turns the discovery responses into discovered devices.</summary>
        protected virtual void HandleDiscoveryCompleted(RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null || e.Cancelled)
            {
                return;
            }
            ClearDiscoveredDevices();
            foreach (IDiscoveryResponse response in DiscoveryResponseList)
            {
                AddDiscoveredDevice(new TelvotecMnsDevice(response));
            }
            OnPropertyChanged("DiscoveredDevices");
        }

        protected void ClearDiscoveredDevices()
        {
            discoveredDevices.Clear();
        }

        protected void AddDiscoveredDevice(ICommunicationsDevice device)
        {
            discoveredDevices.Add(device);
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void post(Action action)
        {
            if (context != null)
            {
                context.Post(_ => action(), null);
            }
            else
            {
                action();
            }
        }

        private void device_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            DevicePropertyChanged?.Invoke(this, new DevicePropertyChangedEventArgs(devices.IndexOf((ICommunicationsDevice)sender), e.PropertyName));
        }

        private void device_CommunicationTimeout(object sender, DeviceCommunicationTimeoutEventArgs e)
        {
            DeviceCommunicationTimeout?.Invoke(sender, e);
        }

        public virtual void Dispose()
        {
            clearDevices();
        }
    }

    /// <summary>The device manager of a group of devices: multicast groups, playback and automation.</summary>
    public class TelvotecGroupManager : TelvotecDeviceManager, ITelvotecGroupManager, IRoutingSchemeManager
    {
        private readonly AutomationManager automationManager;

        public TelvotecGroupManager()
        {
            automationManager = new AutomationManager(createAction, execute, action => streamerOf(action)?.Stop());
            Multicaster = new MulticastAudioStreamDevice(() => DeviceList.OfType<ITelvotecDevice>().Where(d => d.HasAudioStreamer).Select(d => d.AudioStreamer));
            DevicePropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == "AudioStreamState")
                {
                    Multicaster.OnStreamStateChanged();
                }
            };
        }

        public MulticastAudioStreamDevice Multicaster { get; }
        ICommunicationsDevice IRoutingSchemeManager.Multicaster { get { return Multicaster; } }
        public override AutomationManager AutomationManager { get { return automationManager; } }

        public void LoadMulticastList() { Multicaster.LoadMulticastList(); }

        public void SaveMulticastList() { Multicaster.SaveMulticastList(); }

        /// <summary>Enables the first multicast group when streamers are present and none is enabled.</summary>
        public void UpdateMulticastList()
        {
            if (Multicaster.MulticastEndPoints.Count > 0 && !Multicaster.MulticastEndPoints.Any(e => e.Enabled)
                && DeviceList.OfType<ITelvotecDevice>().Any(d => d.AudioStreamerConnected))
            {
                Multicaster.SetEndPointEnableState(0, true);
            }
        }

        /// <summary>Prepares every connected device for playback: powered on, and unmuted when the volume is set.</summary>
        public void PlaybackInitiating(bool setVolume)
        {
            foreach (ITelvotecDevice device in DeviceList.OfType<ITelvotecDevice>().Where(d => !d.NotConnected))
            {
                if (device.HasPowerControl && !device.PowerState)
                {
                    device.PowerState = true;
                }
                ITelvotecMnsDevice mnsDevice = device as ITelvotecMnsDevice;
                if (setVolume && mnsDevice != null)
                {
                    mnsDevice.Mute = false;
                }
            }
        }

        public override void Connect()
        {
            base.Connect();
            automationManager.Load();
            automationManager.Start();
        }

        public override void Close()
        {
            automationManager.Stop();
            base.Close();
        }

        private static AutomationAction createAction(string kind, Guid device)
        {
            if (kind == "PowerControl")
            {
                return new PowerControlAction { DeviceGuid = device };
            }
            return new AudioPlaybackAction { DeviceGuid = device };
        }

        private void execute(AutomationAction action)
        {
            ITelvotecDevice device = DeviceList.OfType<ITelvotecDevice>().FirstOrDefault(d => d.Guid == action.DeviceGuid);
            if (device == null || device.NotConnected)
            {
                return;
            }
            if (action is PowerControlAction)
            {
                device.PowerState = !device.PowerState;
            }
            else if (device.HasAudioStreamer)
            {
                device.AudioStreamer.PlayAlertTone();
            }
        }

        /// <summary>The streamer that an audio-playback action plays on (when its event is aborted), if its device has one.</summary>
        private IAudioCompositeDevice streamerOf(AutomationAction action)
        {
            ITelvotecDevice device = DeviceList.OfType<ITelvotecDevice>().FirstOrDefault(d => d.Guid == action.DeviceGuid);
            return action is AudioPlaybackAction && device != null && device.HasAudioStreamer ? device.AudioStreamer : null;
        }

        public override void Dispose()
        {
            automationManager.Dispose();
            Multicaster.Dispose();
            base.Dispose();
        }
    }
}
