// Stand-in for the maker's RouterLibrary (not the maker's code): its settings, the MikroTik router of a device on
// the stand-in network and the MikroTik discovery response.
using System.Configuration;
using CommonLibrary.Devices;
using Newtonsoft.Json.Linq;

namespace RouterLibrary
{
    public sealed class DataManager : CommonLibrary.StandInSettings
    {
        public static DataManager Instance { get; } = (DataManager)Synchronized(new DataManager());

        [UserScopedSetting, DefaultSettingValue("True")]
        public bool SettingDefaultMikroTikDiscoveryEnabled { get { return (bool)this["SettingDefaultMikroTikDiscoveryEnabled"]; } set { this["SettingDefaultMikroTikDiscoveryEnabled"] = value; } }

        [UserScopedSetting, DefaultSettingValue("5678")]
        public int SettingDefaultMikroTikDiscoveryPort { get { return (int)this["SettingDefaultMikroTikDiscoveryPort"]; } set { this["SettingDefaultMikroTikDiscoveryPort"] = value; } }
    }
}

namespace RouterLibrary.Protocol.MikroTik
{
    public class MikroTikDiscoveryResponse : CommonLibrary.Protocol.DiscoveryResponse
    {
        public MikroTikDiscoveryResponse(JObject device) : base(device)
        {
        }
    }
}

namespace RouterLibrary.Devices
{
    /// <summary>The router of a device: connected while its device is.</summary>
    public class MikroTikRouterDevice : NetworkDevice
    {
    }
}
