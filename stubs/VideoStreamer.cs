// Stand-in for the maker's VideoStreamerLibrary and VideoStreamerControls (not the maker's code): their settings,
// which the program only upgrades, and the Axis discovery response the device grid recognises.
using Newtonsoft.Json.Linq;

namespace VideoStreamerLibrary
{
    public sealed class DataManager : CommonLibrary.StandInSettings
    {
        public static DataManager Instance { get; } = (DataManager)Synchronized(new DataManager());
    }
}

namespace VideoStreamerLibrary.Protocol.Axis
{
    public class AxisDiscoveryResponse : CommonLibrary.Protocol.DiscoveryResponse
    {
        public AxisDiscoveryResponse(JObject device) : base(device)
        {
        }
    }
}

namespace VideoStreamerControls.Onvif.Properties
{
    public sealed class Settings : CommonLibrary.StandInSettings
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());
    }
}
