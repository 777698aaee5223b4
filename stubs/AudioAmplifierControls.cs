// Stand-in for the maker's AudioAmplifierControls (not the maker's code): its settings and the amplifier panels
// of the debug page.
namespace AudioAmplifierControls.Properties
{
    public sealed class Settings : CommonLibrary.StandInSettings
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());
    }
}

namespace AudioAmplifierControls.UserControls
{
    public class AudioAmplifierUserControlSpeakerArray : CommonControls.UserControls.UserControlBase
    {
    }

    public class AudioAmplifierUserControlRegisters : CommonControls.UserControls.UserControlBase
    {
        public AudioAmplifierLibrary.Devices.AudioAmplifierNumberType AmplifierNumber { get; set; }
    }

    public class AudioAmplifierUserControlVolumeControlUpDown : CommonControls.UserControls.UserControlBase
    {
        public bool AudioLevelLimitVisible { get; set; }
        public bool SplLevelVisible { get; set; }
    }
}
