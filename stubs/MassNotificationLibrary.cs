// Stand-in for the maker's MassNotificationLibrary (not the maker's code): its settings and the mass notifier of a
// device on the stand-in network, whose alarm switches and remote playback come from the network file.
using System.Configuration;
using CommonLibrary.BaseTypes;
using CommonLibrary.Devices;
using MassNotificationLibrary.Protocol.Telvotec;
using Newtonsoft.Json.Linq;

namespace MassNotificationLibrary
{
    public sealed class DataManager : CommonLibrary.StandInSettings
    {
        public static DataManager Instance { get; } = (DataManager)Synchronized(new DataManager());

        [UserScopedSetting, DefaultSettingValue("85")]
        public int SettingDefaultVolumePercentageLimit { get { return (int)this["SettingDefaultVolumePercentageLimit"]; } set { this["SettingDefaultVolumePercentageLimit"] = value; } }

        [UserScopedSetting, DefaultSettingValue("telvotec")]
        public string SettingDefaultUserName { get { return (string)this["SettingDefaultUserName"]; } set { this["SettingDefaultUserName"] = value; } }

        [UserScopedSetting, DefaultSettingValue("")]
        public string SettingDefaultPassword { get { return (string)this["SettingDefaultPassword"]; } set { this["SettingDefaultPassword"] = value; } }
    }
}

namespace MassNotificationLibrary.Protocol.Telvotec
{
    public class DioAlerts
    {
        public bool AlarmSwitch1Active { get; internal set; }
        public bool AlarmSwitch2Active { get; internal set; }
    }

    public class StatusDetails
    {
        public DioAlerts DioAlerts { get; } = new DioAlerts();
    }
}

namespace MassNotificationLibrary.Devices
{
    public interface IMassNotificationDevice : ICommunicationsDevice
    {
        string Username { get; }
        string Password { get; }
        StatusDetails StatusDetails { get; }
        bool RemotePlaybackActive { get; }
        BitFlag16 DevicePower { get; }
        void SetDevicePower(BitFlag16 power);
        void Stop();
    }

    public interface ITelvotecMassNotificationNetworkDevice : IMassNotificationDevice, INetworkDevice
    {
    }

    /// <summary>The mass notifier of a device: connected while its device is; its status is read from the network file.</summary>
    public class TelvotecMassNotificationNetworkDevice : NetworkDevice, ITelvotecMassNotificationNetworkDevice
    {
        public string Username { get; private set; } = DataManager.Instance.SettingDefaultUserName;
        public string Password { get; private set; } = DataManager.Instance.SettingDefaultPassword;
        public StatusDetails StatusDetails { get; } = new StatusDetails();
        public bool RemotePlaybackActive { get; private set; }
        public BitFlag16 DevicePower { get; private set; }

        public override void LoadOptionSettings()
        {
            Username = DataManager.Instance.SettingDefaultUserName;
            Password = DataManager.Instance.SettingDefaultPassword;
        }

        public void SetDevicePower(BitFlag16 power)
        {
            DevicePower = power;
            OnPropertyChanged("DevicePower");
        }

        /// <summary>Stops the alarm playback (the alarm may trigger it again).</summary>
        public void Stop()
        {
            if (RemotePlaybackActive)
            {
                RemotePlaybackActive = false;
                OnPropertyChanged("StatusDetails");
            }
        }

        protected override void ApplyNetworkEntry(JObject entry, bool connecting)
        {
            base.ApplyNetworkEntry(entry, connecting);
            Username = (string)entry["username"] ?? Username;
            Password = (string)entry["password"] ?? Password;
            bool alarm1 = (bool?)entry["alarm1"] ?? false;
            bool alarm2 = (bool?)entry["alarm2"] ?? false;
            bool remotePlayback = (bool?)entry["remotePlayback"] ?? false;
            if (alarm1 != StatusDetails.DioAlerts.AlarmSwitch1Active || alarm2 != StatusDetails.DioAlerts.AlarmSwitch2Active
                || remotePlayback != RemotePlaybackActive)
            {
                StatusDetails.DioAlerts.AlarmSwitch1Active = alarm1;
                StatusDetails.DioAlerts.AlarmSwitch2Active = alarm2;
                RemotePlaybackActive = remotePlayback;
                OnPropertyChanged("StatusDetails");
            }
        }

        internal void Apply(JObject entry, bool connecting) { ApplyNetworkEntry(entry, connecting); }
    }
}
