// Stand-in for the maker's IoDeviceLibrary (not the maker's code): its settings and the discrete I/O devices
// (Barionet, WebRelay) that a TELVOTEC I/O device holds.
using CommonLibrary.Devices;

namespace IoDeviceLibrary
{
    public sealed class DataManager : CommonLibrary.StandInSettings
    {
        public static DataManager Instance { get; } = (DataManager)Synchronized(new DataManager());
    }
}

namespace IoDeviceLibrary.Devices
{
    public interface IDiscreteIoDevice : INetworkDevice
    {
    }

    /// <summary>A Barionet or WebRelay I/O device, connected while its TELVOTEC I/O device is.</summary>
    public class DiscreteIoDevice : NetworkDevice, IDiscreteIoDevice
    {
        private readonly string description;

        public DiscreteIoDevice(string description)
        {
            this.description = description;
        }

        public override string DeviceDescription { get { return description; } }
    }
}
