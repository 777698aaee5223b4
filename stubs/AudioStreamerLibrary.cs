// Stand-in for the maker's AudioStreamerLibrary (not the maker's code): its settings, the Barix audio streamer
// (a part of a device on the stand-in network: playback and stop change its own state, nothing is streamed),
// the multicast groups and the Barix discovery response.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Globalization;
using System.Linq;
using AudioStreamerLibrary.AudioIo;
using CommonLibrary.Devices;
using CommonLibrary.IO;
using Newtonsoft.Json.Linq;

namespace AudioStreamerLibrary
{
    public sealed class DataManager : CommonLibrary.StandInSettings
    {
        public static DataManager Instance { get; } = (DataManager)Synchronized(new DataManager());

        [UserScopedSetting, DefaultSettingValue("TELVOTEC")]
        public string SettingDefaultDeviceDescription { get { return (string)this["SettingDefaultDeviceDescription"]; } set { this["SettingDefaultDeviceDescription"] = value; } }

        [UserScopedSetting, DefaultSettingValue("85")]
        public int SettingDefaultVolumePercentageLimit { get { return (int)this["SettingDefaultVolumePercentageLimit"]; } set { this["SettingDefaultVolumePercentageLimit"] = value; } }

        [UserScopedSetting, DefaultSettingValue("<?xml version=\"1.0\" encoding=\"utf-16\"?><ArrayOfString xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" />")]
        public StringCollection SettingAudioPresets { get { return (StringCollection)this["SettingAudioPresets"]; } set { this["SettingAudioPresets"] = value; } }

        [UserScopedSetting, DefaultSettingValue("<?xml version=\"1.0\" encoding=\"utf-16\"?><ArrayOfString xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" />")]
        public StringCollection SettingAudioFiles { get { return (StringCollection)this["SettingAudioFiles"]; } set { this["SettingAudioFiles"] = value; } }

        [UserScopedSetting, DefaultSettingValue("<?xml version=\"1.0\" encoding=\"utf-16\"?><ArrayOfString xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" />")]
        public StringCollection SettingMulticastList { get { return (StringCollection)this["SettingMulticastList"]; } set { this["SettingMulticastList"] = value; } }

        [UserScopedSetting, DefaultSettingValue("True")]
        public bool SettingDefaultBarixDiscoveryEnabled { get { return (bool)this["SettingDefaultBarixDiscoveryEnabled"]; } set { this["SettingDefaultBarixDiscoveryEnabled"] = value; } }

        [UserScopedSetting, DefaultSettingValue("30718")]
        public int SettingDefaultBarixDiscoveryPort { get { return (int)this["SettingDefaultBarixDiscoveryPort"]; } set { this["SettingDefaultBarixDiscoveryPort"] = value; } }

        [UserScopedSetting, DefaultSettingValue("12302")]
        public int SettingDefaultControlPort { get { return (int)this["SettingDefaultControlPort"]; } set { this["SettingDefaultControlPort"] = value; } }

        [UserScopedSetting, DefaultSettingValue("4040")]
        public int SettingDefaultStreamPort { get { return (int)this["SettingDefaultStreamPort"]; } set { this["SettingDefaultStreamPort"] = value; } }
    }
}

namespace AudioStreamerLibrary.AudioIo
{
    public enum AudioStateType { Stopped, Playback, PlayingPlaylist, NullCaptureInput }

    public enum RtpPayloadType { PCMU, PCMA, L16 }

    /// <summary>A saved audio preset: "name|file|hotkey" in SettingAudioPresets.</summary>
    public class AudioPreset
    {
        public AudioPreset(string name, string fileName, string hotkey)
        {
            Name = name;
            FileName = fileName;
            Hotkey = hotkey;
        }

        public string Name { get; set; }
        public string FileName { get; set; }
        public string Hotkey { get; set; }

        public static AudioPreset Parse(string line)
        {
            string[] parts = (line ?? string.Empty).Split('|');
            return new AudioPreset(parts[0], parts.Length > 1 ? parts[1] : string.Empty, parts.Length > 2 ? parts[2] : string.Empty);
        }

        public override string ToString() { return Name + "|" + FileName + "|" + Hotkey; }
    }
}

namespace AudioStreamerLibrary.Protocol.Barix
{
    public class BarixDiscoveryResponse : CommonLibrary.Protocol.DiscoveryResponse
    {
        public BarixDiscoveryResponse(JObject device) : base(device)
        {
            Firmware = (string)device["firmware"] ?? string.Empty;
        }

        public string Firmware { get; }
    }
}

namespace AudioStreamerLibrary.Devices
{
    public enum ExstreamerFirmwareType { None, NWHAI, Custom, Streaming }

    public interface IAudioStreamerDevice : INetworkDevice
    {
        AudioStateType AudioStreamState { get; }
        RtpPayloadType AudioFileType { get; }
        float AggregateMaxSample { get; }
        int PlaybackDelay { get; }
        int StreamPort { get; }
        ExstreamerFirmwareType ExstreamerFirmware { get; }
        void Play(AudioPreset preset);
        void PlayAlertTone();
        void PlayMicrophone();
        void Stop();
    }

    public interface IAudioCompositeDevice : IAudioStreamerDevice
    {
    }

    public interface IAudioControllerDevice
    {
        AudioController AudioController { get; }
    }

    public interface INetworkStreamControlDevice : INetworkDevice
    {
    }

    public class AudioController
    {
        public int Volume { get; set; } = 50;
    }

    /// <summary>The Barix streamer of a device: connected while its device is, plays by changing its own state.</summary>
    public class BarixStreamingDevice : NetworkDevice, IAudioCompositeDevice, IAudioControllerDevice, INetworkStreamControlDevice
    {
        private AudioStateType audioStreamState = AudioStateType.Stopped;

        public BarixStreamingDevice()
        {
            ControlPort = DataManager.Instance.SettingDefaultControlPort;
            RtpStreamPort = DataManager.Instance.SettingDefaultStreamPort;
            RemotePort = RtpStreamPort;
        }

        public int ControlPort { get; set; }
        public int RtpStreamPort { get; set; }
        public int StreamPort { get { return RtpStreamPort; } }
        public NetworkProtocolType ControlNetworkProtocol { get; set; } = NetworkProtocolType.UDP;
        public ExstreamerFirmwareType ExstreamerFirmware { get; private set; } = ExstreamerFirmwareType.None;
        public AudioController AudioController { get; } = new AudioController();
        public RtpPayloadType AudioFileType { get; private set; } = RtpPayloadType.L16;
        public float AggregateMaxSample { get { return audioStreamState == AudioStateType.Stopped ? 0.0f : AudioController.Volume / 100.0f; } }
        public int PlaybackDelay { get; set; }
        public AudioPreset PlayingPreset { get; private set; }
        public AudioStateType AudioStreamState { get { return audioStreamState; } }

        internal void ApplyFirmware(string firmware)
        {
            ExstreamerFirmwareType value;
            if (Enum.TryParse(firmware ?? string.Empty, true, out value) && value != ExstreamerFirmware)
            {
                ExstreamerFirmware = value;
                OnPropertyChanged("ExstreamerFirmware");
            }
        }

        private void setState(AudioStateType state, RtpPayloadType fileType, AudioPreset preset)
        {
            if (NotConnected)
            {
                return;
            }
            audioStreamState = state;
            AudioFileType = fileType;
            PlayingPreset = preset;
            OnPropertyChanged("AudioStreamState");
        }

        public void Play(AudioPreset preset) { setState(AudioStateType.Playback, RtpPayloadType.L16, preset); }

        public void PlayAlertTone() { setState(AudioStateType.PlayingPlaylist, RtpPayloadType.PCMU, null); }

        public void PlayMicrophone() { setState(AudioStateType.NullCaptureInput, RtpPayloadType.L16, null); }

        public void Stop() { setState(AudioStateType.Stopped, AudioFileType, null); }

        protected internal override void SetConnectionState(ConnectionStateType state)
        {
            if (state != ConnectionStateType.Connected)
            {
                audioStreamState = AudioStateType.Stopped;
            }
            base.SetConnectionState(state);
        }
    }

    /// <summary>The multicast groups audio is streamed to: "address", "port", "enabled" triples in SettingMulticastList.</summary>
    public class MulticastAudioStreamDevice : NetworkDevice
    {
        private readonly Func<IEnumerable<IAudioStreamerDevice>> streamers;

        public MulticastAudioStreamDevice() : this(Enumerable.Empty<IAudioStreamerDevice>)
        {
        }

        /// <param name="streamers">The streamers of the group whose audio is streamed to the groups.</param>
        internal MulticastAudioStreamDevice(Func<IEnumerable<IAudioStreamerDevice>> streamers)
        {
            this.streamers = streamers;
        }

        public List<MulticastEndPoint> MulticastEndPoints { get; } = new List<MulticastEndPoint>();

        public int InitializeProperties(StringCollection list, int index)
        {
            int start = index;
            MulticastEndPoints.Clear();
            while (index + 2 < list.Count)
            {
                string address = System.Net.IPAddress.Parse(list[index]).ToString();
                int port = int.Parse(list[index + 1], CultureInfo.InvariantCulture);
                MulticastEndPoints.Add(new MulticastEndPoint(address, port, bool.Parse(list[index + 2])));
                index += 3;
            }
            return index - start;
        }

        public void LoadMulticastList()
        {
            InitializeProperties(DataManager.Instance.SettingMulticastList ?? new StringCollection(), 0);
            OnPropertyChanged("MulticastSocketList");
        }

        public void SaveMulticastList()
        {
            StringCollection list = new StringCollection();
            foreach (MulticastEndPoint endPoint in MulticastEndPoints)
            {
                list.AddRange(new[] { endPoint.Address, endPoint.Port.ToString(CultureInfo.InvariantCulture), endPoint.Enabled.ToString() });
            }
            DataManager.Instance.SettingMulticastList = list;
            DataManager.Instance.Save();
        }

        public void SetEndPointEnableState(int index, bool enabled)
        {
            MulticastEndPoints[index].Enabled = enabled;
            OnPropertyChanged("MulticastSocketList");
        }

        /// <summary>Reports that the audio streamed to the groups (what the group's streamers play) started or stopped.</summary>
        internal void OnStreamStateChanged()
        {
            OnPropertyChanged("AudioStreamState");
        }

        /// <summary>Stops the audio streamed to the groups: the group's streamers stop playing.</summary>
        public void Stop()
        {
            foreach (IAudioStreamerDevice streamer in streamers())
            {
                streamer.Stop();
            }
            OnPropertyChanged("AudioStreamState");
        }

        public override bool Equals(object obj)
        {
            MulticastAudioStreamDevice other = obj as MulticastAudioStreamDevice;
            return other != null && MulticastEndPoints.Select(e => e.ToString() + e.Enabled)
                .SequenceEqual(other.MulticastEndPoints.Select(e => e.ToString() + e.Enabled));
        }

        public override int GetHashCode() { return MulticastEndPoints.Count; }
    }
}
