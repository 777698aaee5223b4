// Stand-in for the maker's NAudio.DataManager and NAudio.Telvotec (not the public NAudio package, not the maker's
// code): its settings, the microphone manager and the remote player contract. The microphone is a device and is
// not rebuilt: the stand-in manager has no microphone acquired.
using System;

namespace NAudio
{
    public sealed class DataManager : CommonLibrary.StandInSettings
    {
        public static DataManager Instance { get; } = (DataManager)Synchronized(new DataManager());
    }
}

namespace NAudio.Telvotec.AudioIo
{
    public class MaxSampleEventArgs : EventArgs
    {
        public MaxSampleEventArgs(float maxSample, float minSample)
        {
            MaxSample = maxSample;
            MinSample = minSample;
        }

        public float MaxSample { get; }
        public float MinSample { get; }
    }

    public sealed class MicrophoneDeviceManager : IDisposable
    {
        private static MicrophoneDeviceManager instance;

        public static MicrophoneDeviceManager Instance { get { return instance ?? (instance = new MicrophoneDeviceManager()); } }

        /// <summary>The microphone in use; none here.</summary>
        public object MicrophoneAcquired { get { return null; } }

        public event EventHandler<MaxSampleEventArgs> MaximumCalculated;
        public event EventHandler PropertyChanged;

        public void Dispose() { instance = null; }
    }
}

namespace NAudio.Telvotec.Devices
{
    public interface IRemoteAudioPlayer
    {
    }
}
