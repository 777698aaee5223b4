// Stand-in for the maker's PanTiltLibrary and PanTiltControls (not the maker's code): their settings, which the
// program only upgrades, and the pan-tilt head whose position the basic window shows.
namespace PanTiltLibrary
{
    public sealed class DataManager : CommonLibrary.StandInSettings
    {
        public static DataManager Instance { get; } = (DataManager)Synchronized(new DataManager());
    }
}

namespace PanTiltControls.Properties
{
    public sealed class Settings : CommonLibrary.StandInSettings
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());
    }
}

namespace PanTiltLibrary.Devices
{
    /// <summary>The pan-tilt head of a device: its position relative to the home position, in degrees.</summary>
    public class PanTiltController
    {
        public System.Drawing.PointF OffsetCoordinates { get; set; }
    }
}
