// Stand-in for the maker's CameraControllerLibrary and CameraControllerControls settings (not the maker's code); the program only
// upgrades them.
namespace CameraControllerLibrary
{
    public sealed class DataManager : CommonLibrary.StandInSettings
    {
        public static DataManager Instance { get; } = (DataManager)Synchronized(new DataManager());
    }
}

namespace CameraControllerControls.Properties
{
    public sealed class Settings : CommonLibrary.StandInSettings
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());
    }
}
