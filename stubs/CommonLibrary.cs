// Stand-in for the maker's CommonLibrary (not the maker's code): tracing, the common settings, the device and
// device-manager contracts, discovery responses, JSON serialization, the automation events and the stand-in
// network of devices (the JSON file named by RALRITEC_NETWORK, see README.md).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace CommonLibrary
{
    /// <summary>
    /// Beyond what the header says, NetworkDevice and AutomationManager reread that file about once
    /// a second. A device stays Connected while its address is listed there and disconnects once it
    /// is gone. An event becomes active when its name appears under "activeEvents", which runs its
    /// action, and an aborted event stays inactive until its name leaves that list and returns.
    /// </summary>
    public static class Debugging
    {
        public const int TRACE_TAG_METHOD_START = 16;
        public const int TRACE_TAG_INFORMATION = 8;
        public const int TRACE_TAG_WARNING = 4;
        public const int TRACE_TAG_ERROR_HANDLED = 2;
        public const int INFO_LOW = 16;
        public const int ERROR_MEDIUM = 4;
        public const int ERROR_HIGH = 2;
        public const long TRACE_FILE_SIZE_LIMIT = 10 * 1000 * 1000;

        public enum TraceId { TRACE_CRITICAL = 1, TRACE_ERROR = 2, TRACE_WARNING = 4, TRACE_INFORMATION = 8, TRACE_FUNCTION_START = 16, TRACE_START = 32, TRACE_STOP = 64 }
        public enum EventType { Failure = 2, ControlConstructor = 16, ControlMethod = 17, InitializeMethod = 18 }
        public enum FbDebugFlags { FBDEBUG_LEVEL_METHOD_ENTRY = 16 }

        public static class TraceEventId
        {
            public const int Exception = 2;
            public const int Warning = 4;
            public const int UserAction = 8;
            public const int ProgramFlow = 16;
        }

        public static class TraceSwitches
        {
            public const int UserControlClasses = 16;
        }

        private static readonly object traceLock = new object();

        public static string GET_TRACE_LOGFILE_PATH()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TELVOTEC", "Logs");
        }

        private static string traceFile
        {
            get { return Path.Combine(GET_TRACE_LOGFILE_PATH(), "Trace.txt"); }
        }

        /// <summary>Appends a line to the trace log; verbose method-entry events are not written.</summary>
        public static void TRACE_EVENT(TraceEventType type, int id, string message)
        {
            if (type == TraceEventType.Verbose)
            {
                return;
            }
            lock (traceLock)
            {
                try
                {
                    Directory.CreateDirectory(GET_TRACE_LOGFILE_PATH());
                    File.AppendAllText(traceFile, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + type + " " + id + " " + message + Environment.NewLine);
                }
                catch (IOException)
                {
                }
            }
        }

        /// <summary>Starts a new trace log file when the current one has grown past its size limit (or always when forced).</summary>
        public static void CHECK_SIZE(bool force)
        {
            lock (traceLock)
            {
                FileInfo file = new FileInfo(traceFile);
                if (file.Exists && (force || file.Length > TRACE_FILE_SIZE_LIMIT))
                {
                    file.MoveTo(Path.Combine(file.DirectoryName, "Trace_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".txt"));
                }
            }
        }
    }

    public enum TraceEventId { Method_Called = 16 }

    public sealed class DataManager : StandInSettings
    {
        public static DataManager Instance { get; } = (DataManager)Synchronized(new DataManager());

        [UserScopedSetting, DefaultSettingValue("True")]
        public bool SettingUpgrade { get { return (bool)this["SettingUpgrade"]; } set { this["SettingUpgrade"] = value; } }

        [UserScopedSetting, DefaultSettingValue("86400000")]
        public double SettingEventLogFileSizeTimerInterval { get { return (double)this["SettingEventLogFileSizeTimerInterval"]; } set { this["SettingEventLogFileSizeTimerInterval"] = value; } }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool SettingLoginEnabled { get { return (bool)this["SettingLoginEnabled"]; } set { this["SettingLoginEnabled"] = value; } }

        [UserScopedSetting]
        public StringCollection SettingAutomationEvents { get { return (StringCollection)this["SettingAutomationEvents"]; } set { this["SettingAutomationEvents"] = value; } }

        [UserScopedSetting, DefaultSettingValue("32")]
        public int SettingMulticastTimeToLive { get { return (int)this["SettingMulticastTimeToLive"]; } set { this["SettingMulticastTimeToLive"] = value; } }

        [UserScopedSetting, DefaultSettingValue("")]
        public string SettingDefaultDocumentDirectory { get { return (string)this["SettingDefaultDocumentDirectory"]; } set { this["SettingDefaultDocumentDirectory"] = value; } }

        /// <summary>Carries the previous version's settings over; afterwards no upgrade is pending.</summary>
        public new void Upgrade()
        {
            base.Upgrade();
            SettingUpgrade = false;
            Save();
        }
    }
}

namespace CommonLibrary.Expressions
{
    internal static class ExpressionsNamespace { }
}

namespace CommonLibrary.Extensions
{
    internal static class ExtensionsNamespace { }
}

namespace CommonLibrary.IO
{
    public enum NetworkProtocolType { UDP, TCP, Tcp = TCP }
}

namespace CommonLibrary.BaseTypes
{
    public struct BitFlag16
    {
        private readonly ushort value;

        public BitFlag16(ushort value) { this.value = value; }

        public static explicit operator BitFlag16(int value) { return new BitFlag16((ushort)value); }
    }

    public class NetworkDeviceEndPoint
    {
        public NetworkDeviceEndPoint(string address, int port)
        {
            AddressString = System.Net.IPAddress.Parse(address).ToString();
            Port = port;
        }

        public string AddressString { get; }

        public int Port { get; }

        public override string ToString() { return AddressString + ":" + Port; }
    }
}

namespace CommonLibrary.Protocol
{
    public interface IDiscoveryResponse
    {
        string IpAddress { get; }
        string MacAddress { get; }
        string DeviceName { get; }
        string DeviceType { get; }
    }

    /// <summary>A device's answer to discovery, read from the stand-in network file.</summary>
    public class DiscoveryResponse : IDiscoveryResponse
    {
        public DiscoveryResponse(JObject device)
        {
            IpAddress = (string)device["ip"] ?? string.Empty;
            MacAddress = (string)device["mac"] ?? string.Empty;
            DeviceName = (string)device["name"] ?? string.Empty;
            DeviceType = (string)device["type"] ?? string.Empty;
        }

        public string IpAddress { get; }
        public string MacAddress { get; }
        public string DeviceName { get; }
        public string DeviceType { get; }

        public override string ToString()
        {
            return string.IsNullOrEmpty(DeviceName) ? IpAddress : DeviceName + " (" + IpAddress + ")";
        }
    }

    public class Discovery
    {
        public List<IDiscoveryResponse> DiscoveryResponseList { get; } = new List<IDiscoveryResponse>();
    }
}

namespace CommonLibrary.Protocol.JSON
{
    public interface IJsonSerializable
    {
        string Stringify();
        void ParseJson(string json);
    }
}

namespace CommonLibrary.Utilities
{
    public interface IInputEventManager : IDisposable
    {
        void UpdateModuleHandle(Assembly assembly);
    }

    /// <summary>Network interfaces of this machine, whose changes a device event logger records.</summary>
    public class NetworkInterfaceManager
    {
        public event EventHandler NetworkAddressChanged
        {
            add { System.Net.NetworkInformation.NetworkChange.NetworkAddressChanged += (s, e) => value(s, e); }
            remove { }
        }
    }

    /// <summary>Global hot keys come from Windows hooks; here it only keeps the module that owns them.</summary>
    public sealed class InputEventManager : IInputEventManager
    {
        private static InputEventManager instance;

        public static IInputEventManager Instance { get { return instance ?? (instance = new InputEventManager()); } }

        public NetworkInterfaceManager NetworkInterfaceManager { get; } = new NetworkInterfaceManager();

        public Assembly ModuleAssembly { get; private set; }

        public void UpdateModuleHandle(Assembly assembly) { ModuleAssembly = assembly; }

        public void Dispose() { instance = null; }
    }

    public interface IDeviceEventLogger : IDisposable
    {
        char Delimiter { get; }
        long FolderSizeLimit { get; }
        void LoadOptionSettings();
        void Start();
        void Stop();
        void WriteLine(string line);
        void SubscribeDeviceEvents(NetworkInterfaceManager networkInterfaceManager);
    }
}

namespace CommonLibrary.Devices
{
    public enum ConnectionStateType { Disconnected, Connecting, Connected, Disconnecting }

    public enum DeviceManagerStateType { Closed, Opening, Open, Closing, DISCOVERY_PENDING, DISCOVERY }

    public enum RoutingSchemeType { None, Broadcast, Multicast, Unicast }

    public interface ICommunicationsDevice : INotifyPropertyChanged, IDisposable
    {
        Guid Guid { get; set; }
        string DeviceName { get; set; }
        string DeviceDescription { get; }
        ConnectionStateType ConnectionState { get; }
        bool NotConnected { get; }
        bool IsConfigurable { get; }
        void Connect();
        void Disconnect();
        void LoadOptionSettings();
        event EventHandler<DeviceCommunicationTimeoutEventArgs> CommunicationTimeout;
    }

    public interface INetworkDevice : ICommunicationsDevice
    {
        string RemoteIpAddress { get; set; }
        int RemotePort { get; set; }
        int WebPagePort { get; set; }
        string MacAddress { get; set; }
    }

    public interface IDeviceManager : IDisposable
    {
        IList<ICommunicationsDevice> DeviceList { get; }
        int DeviceCount { get; }
        ICommunicationsDevice SelectedDevice { get; }
        int SelectedDeviceIndex { get; set; }
        DeviceManagerStateType State { get; }
        bool Connected { get; }
        Utilities.IDeviceEventLogger DeviceEventLogger { get; set; }
        IList<Protocol.IDiscoveryResponse> DiscoveryResponseList { get; }
        Automation.AutomationManager AutomationManager { get; }
        void AddDevice(ICommunicationsDevice device);
        void AddDevice(Protocol.IDiscoveryResponse discoveryResponse);
        void RemoveDevice(ICommunicationsDevice device);
        void LoadDeviceList();
        void SaveDeviceList();
        void LoadOptionSettings();
        void StartWebInformationServer();
        void StartDiscovery();
        void Connect();
        void Close();
        event EventHandler<DevicePropertyChangedEventArgs> DevicePropertyChanged;
        event EventHandler<DeviceCommunicationTimeoutEventArgs> DeviceCommunicationTimeout;
        event EventHandler SelectedDeviceChanged;
        event EventHandler DeviceListChanged;
        event EventHandler StateChanged;
        event RunWorkerCompletedEventHandler DiscoveryCompleted;
    }

    public interface IRoutingSchemeManager
    {
        ICommunicationsDevice Multicaster { get; }
        void LoadMulticastList();
        void SaveMulticastList();
        void UpdateMulticastList();
    }

    public class DevicePropertyChangedEventArgs : PropertyChangedEventArgs
    {
        public DevicePropertyChangedEventArgs(int deviceIndex, string propertyName) : base(propertyName)
        {
            DeviceIndex = deviceIndex;
        }

        public int DeviceIndex { get; }
    }

    public class DeviceCommunicationTimeoutEventArgs : EventArgs
    {
        public DeviceCommunicationTimeoutEventArgs(string endPoint) { EndPoint = endPoint; }

        public string EndPoint { get; }
    }

    public class MulticastEndPoint
    {
        public MulticastEndPoint(string address, int port, bool enabled)
        {
            Address = address;
            Port = port;
            Enabled = enabled;
        }

        public string Address { get; }
        public int Port { get; }
        public bool Enabled { get; set; }

        public override string ToString() { return Address + ":" + Port; }
    }

    /// <summary>The stand-in network of devices: the JSON file named by the environment variable RALRITEC_NETWORK.</summary>
    internal static class StandInNetwork
    {
        private static JObject read()
        {
            string file = Environment.GetEnvironmentVariable("RALRITEC_NETWORK");
            if (string.IsNullOrEmpty(file) || !File.Exists(file))
            {
                return new JObject();
            }
            for (int attempt = 0; ; attempt++)
            {
                try
                {
                    return JObject.Parse(File.ReadAllText(file));
                }
                catch (Exception) when (attempt < 3)
                {
                    Thread.Sleep(50); // the file may be being rewritten
                }
            }
        }

        public static IEnumerable<JObject> Devices
        {
            get { return (read()["devices"] as JArray ?? new JArray()).OfType<JObject>(); }
        }

        public static JObject Find(string ipAddress)
        {
            return Devices.FirstOrDefault(d => (string)d["ip"] == ipAddress);
        }

        public static IEnumerable<string> ActiveEvents
        {
            get { return (read()["activeEvents"] as JArray ?? new JArray()).Select(e => (string)e); }
        }
    }

    /// <summary>
    /// A device on the stand-in network. Connecting looks the address up in the network file: a listed device
    /// becomes Connected and is then polled about once a second; an unlisted one times out.
    /// </summary>
    public abstract class NetworkDevice : INetworkDevice
    {
        private const int POLL_INTERVAL = 1000;
        private readonly SynchronizationContext context = SynchronizationContext.Current;
        private Timer pollTimer;
        private ConnectionStateType connectionState = ConnectionStateType.Disconnected;

        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler<DeviceCommunicationTimeoutEventArgs> CommunicationTimeout;

        public Guid Guid { get; set; } = Guid.NewGuid();
        public virtual string DeviceName { get; set; } = string.Empty;
        public virtual string DeviceDescription { get { return GetType().Name; } }
        public virtual string RemoteIpAddress { get; set; } = string.Empty;
        public virtual int RemotePort { get; set; }
        public virtual int WebPagePort { get; set; } = 80;
        public string MacAddress { get; set; } = string.Empty;
        public virtual bool IsConfigurable { get { return WebPagePort > 0; } }
        public string RemoteEndPoint { get { return RemoteIpAddress + ":" + RemotePort; } }
        public ConnectionStateType ConnectionState { get { return connectionState; } }
        public bool NotConnected { get { return connectionState != ConnectionStateType.Connected; } }

        public override string ToString()
        {
            return string.IsNullOrEmpty(DeviceName) ? RemoteIpAddress : DeviceName + " (" + RemoteIpAddress + ")";
        }

        public virtual void LoadOptionSettings() { }

        public void Connect()
        {
            if (connectionState != ConnectionStateType.Disconnected)
            {
                return;
            }
            SetConnectionState(ConnectionStateType.Connecting);
            ThreadPool.QueueUserWorkItem(_ =>
            {
                Thread.Sleep(100);
                JObject entry = StandInNetwork.Find(RemoteIpAddress);
                if (entry == null)
                {
                    Thread.Sleep(400);
                    SetConnectionState(ConnectionStateType.Disconnected);
                    post(() => CommunicationTimeout?.Invoke(this, new DeviceCommunicationTimeoutEventArgs(RemoteIpAddress + ":" + RemotePort)));
                    return;
                }
                ApplyNetworkEntry(entry, true);
                SetConnectionState(ConnectionStateType.Connected);
                pollTimer = new Timer(poll, null, POLL_INTERVAL, POLL_INTERVAL);
            });
        }

        public void Disconnect()
        {
            pollTimer?.Dispose();
            pollTimer = null;
            if (connectionState != ConnectionStateType.Disconnected)
            {
                SetConnectionState(ConnectionStateType.Disconnected);
            }
        }

        private void poll(object state)
        {
            if (connectionState != ConnectionStateType.Connected)
            {
                return;
            }
            JObject entry = StandInNetwork.Find(RemoteIpAddress);
            if (entry == null)
            {
                Disconnect();
                return;
            }
            ApplyNetworkEntry(entry, false);
        }

        /// <summary>Takes over what the network file says of this device; raises the changes a device would report.</summary>
        protected virtual void ApplyNetworkEntry(JObject entry, bool connecting)
        {
            if (connecting && string.IsNullOrEmpty(MacAddress))
            {
                MacAddress = (string)entry["mac"] ?? string.Empty;
            }
        }

        protected internal virtual void SetConnectionState(ConnectionStateType state)
        {
            connectionState = state;
            OnPropertyChanged("ConnectionState");
        }

        protected void OnPropertyChanged(string propertyName)
        {
            post(() => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName)));
        }

        private void post(Action action)
        {
            if (context != null && SynchronizationContext.Current != context)
            {
                context.Post(_ => action(), null);
            }
            else
            {
                action();
            }
        }

        public virtual void Dispose()
        {
            pollTimer?.Dispose();
            pollTimer = null;
        }
    }
}

namespace CommonLibrary.Automation
{
    /// <summary>What an automation event does when it becomes active.</summary>
    public abstract class AutomationAction
    {
        public Guid DeviceGuid { get; set; }
    }

    public class Event
    {
        public Event(string name, AutomationAction action)
        {
            Name = name;
            Action = action;
        }

        public string Name { get; }
        public AutomationAction Action { get; }
        public bool IsActive { get; internal set; }

        public override string ToString() { return Name; }
    }

    public class AutomationEventArgs : EventArgs
    {
        public AutomationEventArgs(AutomationAction automation) { Automation = automation; }

        public AutomationAction Automation { get; }
    }

    /// <summary>
    /// Holds the automation events saved in SettingAutomationEvents (one JSON object a line:
    /// {"name": ..., "action": kind, "device": guid}); an event named in the network file's "activeEvents" is active.
    /// </summary>
    public class AutomationManager : IDisposable
    {
        private readonly SynchronizationContext context = SynchronizationContext.Current;
        private readonly Func<string, Guid, AutomationAction> createAction;
        private readonly Action<AutomationAction> execute;
        private readonly Action<AutomationAction> abort;
        private readonly List<Event> events = new List<Event>();
        private readonly HashSet<string> aborted = new HashSet<string>();
        private Timer pollTimer;

        public event EventHandler EventsChanged;
        public event EventHandler EventActiveStateChanged;
        public event EventHandler<AutomationEventArgs> AutomationExecuted;

        /// <param name="createAction">Makes the action of a saved event from its kind and device.</param>
        /// <param name="execute">Carries an action out when its event becomes active.</param>
        /// <param name="abort">Stops what an action started when its event is aborted.</param>
        public AutomationManager(Func<string, Guid, AutomationAction> createAction, Action<AutomationAction> execute, Action<AutomationAction> abort)
        {
            this.createAction = createAction;
            this.execute = execute;
            this.abort = abort;
            Load();
        }

        public IList<Event> Events { get { return events; } }

        public int EventCount { get { return events.Count; } }

        public void Load()
        {
            events.Clear();
            StringCollection saved = DataManager.Instance.SettingAutomationEvents ?? new StringCollection();
            foreach (string line in saved)
            {
                if (string.IsNullOrEmpty(line))
                {
                    continue;
                }
                JObject json = JObject.Parse(line);
                Guid device;
                Guid.TryParse((string)json["device"] ?? string.Empty, out device);
                events.Add(new Event((string)json["name"], createAction((string)json["action"], device)));
            }
        }

        /// <summary>Polls the triggers about once a second, the first time a second after the start (once the devices answer).</summary>
        public void Start()
        {
            if (pollTimer == null)
            {
                pollTimer = new Timer(_ => post(Poll), null, 1000, 1000);
            }
        }

        public void Stop()
        {
            pollTimer?.Dispose();
            pollTimer = null;
        }

        /// <summary>Compares each event with the network file's active events and raises what changed.</summary>
        public void Poll()
        {
            List<string> active = Devices.StandInNetwork.ActiveEvents.ToList();
            aborted.IntersectWith(active);
            bool changed = false;
            foreach (Event automationEvent in events)
            {
                bool isActive = active.Contains(automationEvent.Name) && !aborted.Contains(automationEvent.Name);
                if (isActive == automationEvent.IsActive)
                {
                    continue;
                }
                automationEvent.IsActive = isActive;
                changed = true;
                EventActiveStateChanged?.Invoke(automationEvent, EventArgs.Empty);
                if (isActive)
                {
                    AutomationExecuted?.Invoke(this, new AutomationEventArgs(automationEvent.Action));
                    execute(automationEvent.Action);
                }
            }
            if (changed)
            {
                EventsChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>Stops every active event and what its action started; it stays stopped until its trigger goes and comes again.</summary>
        public void Abort()
        {
            foreach (Event automationEvent in events.Where(e => e.IsActive).ToList())
            {
                automationEvent.IsActive = false;
                aborted.Add(automationEvent.Name);
                abort(automationEvent.Action);
                EventActiveStateChanged?.Invoke(automationEvent, EventArgs.Empty);
            }
            EventsChanged?.Invoke(this, EventArgs.Empty);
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

        public void Dispose() { Stop(); }
    }
}
