// Stand-in for the maker's AudioAmplifierLibrary (not the maker's code): the amplifier settings.
using System.Configuration;

namespace AudioAmplifierLibrary
{
    public sealed class DataManager : CommonLibrary.StandInSettings
    {
        public static DataManager Instance { get; } = (DataManager)Synchronized(new DataManager());

        [UserScopedSetting, DefaultSettingValue("85")]
        public int SettingDefaultVolumePercentageLimit { get { return (int)this["SettingDefaultVolumePercentageLimit"]; } set { this["SettingDefaultVolumePercentageLimit"] = value; } }
    }
}

namespace AudioAmplifierLibrary.Devices
{
    public enum AudioAmplifierNumberType { Amplifier0, Amplifier1 }
}
