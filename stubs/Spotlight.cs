// Stand-in for the maker's SpotlightLibrary and SpotlightControls settings (not the maker's code); the program only
// upgrades them.
namespace SpotlightLibrary
{
    public sealed class DataManager : CommonLibrary.StandInSettings
    {
        public static DataManager Instance { get; } = (DataManager)Synchronized(new DataManager());
    }
}

namespace SpotlightControls.Properties
{
    public sealed class Settings : CommonLibrary.StandInSettings
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());
    }
}
