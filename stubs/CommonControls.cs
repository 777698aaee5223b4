// Stand-in for the maker's CommonControls (not the maker's code), part 1 of 5: its settings, its English strings,
// the numeric input box and the helpers that change controls from any thread. The other parts are
// CommonControls.Forms.cs, CommonControls.UserControls.cs, CommonControls.Options.cs and CommonControls.Strips.cs.
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Drawing;
using System.Windows.Forms;
using CommonLibrary.Devices;

namespace CommonControls.Properties
{
    public sealed class Settings : CommonLibrary.StandInSettings
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        [UserScopedSetting, DefaultSettingValue("0, 0")]
        public Point SettingFormMainPosition { get { return (Point)this["SettingFormMainPosition"]; } set { this["SettingFormMainPosition"] = value; } }

        [UserScopedSetting, DefaultSettingValue("0, 0")]
        public Size SettingFormMainSize { get { return (Size)this["SettingFormMainSize"]; } set { this["SettingFormMainSize"] = value; } }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool SettingFormMainMaximized { get { return (bool)this["SettingFormMainMaximized"]; } set { this["SettingFormMainMaximized"] = value; } }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool SettingTestMode { get { return (bool)this["SettingTestMode"]; } set { this["SettingTestMode"] = value; } }

        [UserScopedSetting]
        public StringCollection SettingNetworkDeviceList { get { return (StringCollection)this["SettingNetworkDeviceList"]; } set { this["SettingNetworkDeviceList"] = value; } }

        [UserScopedSetting, DefaultSettingValue("True")]
        public bool SettingShowPowerOffWarning { get { return (bool)this["SettingShowPowerOffWarning"]; } set { this["SettingShowPowerOffWarning"] = value; } }

        [UserScopedSetting, DefaultSettingValue("True")]
        public bool SettingShowDeviceCommunicationErrors { get { return (bool)this["SettingShowDeviceCommunicationErrors"]; } set { this["SettingShowDeviceCommunicationErrors"] = value; } }

        [UserScopedSetting, DefaultSettingValue("True")]
        public bool SettingShowDisconnectWarning { get { return (bool)this["SettingShowDisconnectWarning"]; } set { this["SettingShowDisconnectWarning"] = value; } }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool SettingReconnectLostConnection { get { return (bool)this["SettingReconnectLostConnection"]; } set { this["SettingReconnectLostConnection"] = value; } }

        [UserScopedSetting, DefaultSettingValue("10")]
        public int SettingReconnectLostConnectionDelay { get { return (int)this["SettingReconnectLostConnectionDelay"]; } set { this["SettingReconnectLostConnectionDelay"] = value; } }

        [UserScopedSetting, DefaultSettingValue("0")]
        public int SettingDelayBetweenDeviceConnections { get { return (int)this["SettingDelayBetweenDeviceConnections"]; } set { this["SettingDelayBetweenDeviceConnections"] = value; } }

        [UserScopedSetting, DefaultSettingValue("True")]
        public bool SettingAvailability { get { return (bool)this["SettingAvailability"]; } set { this["SettingAvailability"] = value; } }

        [UserScopedSetting, DefaultSettingValue("30")]
        public int SettingPingRate { get { return (int)this["SettingPingRate"]; } set { this["SettingPingRate"] = value; } }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool SettingLogNetworkTrafficStatistics { get { return (bool)this["SettingLogNetworkTrafficStatistics"]; } set { this["SettingLogNetworkTrafficStatistics"] = value; } }

        [UserScopedSetting, DefaultSettingValue("4000")]
        public int SettingDiscoveryResponseWaitTime { get { return (int)this["SettingDiscoveryResponseWaitTime"]; } set { this["SettingDiscoveryResponseWaitTime"] = value; } }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool SettingInformationServerEnabled { get { return (bool)this["SettingInformationServerEnabled"]; } set { this["SettingInformationServerEnabled"] = value; } }

        [UserScopedSetting, DefaultSettingValue("8080")]
        public int SettingInformationServerPort { get { return (int)this["SettingInformationServerPort"]; } set { this["SettingInformationServerPort"] = value; } }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool SettingDiscoverOnStartup { get { return (bool)this["SettingDiscoverOnStartup"]; } set { this["SettingDiscoverOnStartup"] = value; } }
    }
}

namespace CommonControls
{
    /// <summary>The plain English text of each string the program shows.</summary>
    public sealed class StringResourceManager
    {
        public static StringResourceManager Instance { get; } = new StringResourceManager();

        public string Abort { get { return "Abort"; } }
        public string About { get { return "About"; } }
        public string AboutRalriTec { get { return "About RalriTec"; } }
        public string AddNewTELVOTEC { get { return "Add New TELVOTEC"; } }
        public string AddNewTELVOTECRange { get { return "Add TELVOTEC Range"; } }
        public string AdvancedMode { get { return "Advanced Mode"; } }
        public string AlarmDialog { get { return "Alarm"; } }
        public string Audio { get { return "Audio"; } }
        public string Cancel { get { return "Cancel"; } }
        public string ConnectionStatus { get { return "Connection Status"; } }
        public string ControlPort { get { return "Control Port"; } }
        public string Debug { get { return "Debug"; } }
        public string Device { get { return "Device"; } }
        public string DeviceName { get { return "Device Name"; } }
        public string DeviceType { get { return "Device Type"; } }
        public string Devices { get { return "Devices"; } }
        public string Discovery { get { return "Discovery"; } }
        public string DropDownAddDeviceRange { get { return "Add device range"; } }
        public string DropDownAdvanced { get { return "Advanced"; } }
        public string EndIPAddress { get { return "End IP Address"; } }
        public string Error { get { return "Error"; } }
        public string ExportDevices { get { return "Export devices"; } }
        public string Groups { get { return "Groups"; } }
        public string ImportDevices { get { return "Import devices"; } }
        public string IoType { get { return "I/O Type"; } }
        public string IpAddress { get { return "IP Address"; } }
        public string MACAddress { get { return "MAC Address"; } }
        public string MainMenuStrip { get { return "Main Menu"; } }
        public string ManageGroups { get { return "Manage Groups"; } }
        public string ManageStreamerList { get { return "Manage Device List"; } }
        public string Map { get { return "Map"; } }
        public string Microphone { get { return "Microphone"; } }
        public string MicrophoneSettingsDirections { get { return "Adjust the Mic Volume slider so that the Clip indicator does not light while speaking into the Mic"; } }
        public string Mode { get { return "Mode"; } }
        public string Multicast { get { return "Multicast"; } }
        public string Network { get { return "Network"; } }
        public string OK { get { return "OK"; } }
        public string Options { get { return "Options"; } }
        public string Playback { get { return "Playback"; } }
        public string Presets { get { return "Presets"; } }
        public string Protocol { get { return "Protocol"; } }
        public string RalriTec { get { return "RalriTec"; } }
        public string RalriTecOld { get { return "RalriTec (Advanced)"; } }
        public string SelectSpeakerType { get { return "Select Speaker Type"; } }
        public string Speaker { get { return "Speaker"; } }
        public string SpeakerType { get { return "Speaker Type"; } }
        public string StartIPAddress { get { return "Start IP Address"; } }
        public string Status { get { return "Status"; } }
        public string StreamPort { get { return "Stream Port"; } }
        public string TELVOTECType { get { return "TELVOTEC Type"; } }
        public string Tools { get { return "Tools"; } }
        public string Type { get { return "Type"; } }
        public string Warning { get { return "Warning"; } }

        /// <summary>The connection state in words ("Connected", "Connecting", ...).</summary>
        public string GetConnectionStateString(ConnectionStateType state)
        {
            return state.ToString();
        }
    }

    /// <summary>Changes controls and tool strip items from any thread.</summary>
    internal static class ControlState
    {
        private static void run(object target, Action action)
        {
            Control control = target as Control ?? (target as ToolStripItem)?.Owner;
            if (control != null && control.IsHandleCreated && control.InvokeRequired)
            {
                control.BeginInvoke(action);
            }
            else
            {
                action();
            }
        }

        public static void Enable(object target, bool state)
        {
            if (target is Control)
            {
                run(target, () => ((Control)target).Enabled = state);
            }
            else if (target is ToolStripItem)
            {
                run(target, () => ((ToolStripItem)target).Enabled = state);
            }
        }

        public static void Visible(object target, bool state)
        {
            if (target is Control)
            {
                run(target, () => ((Control)target).Visible = state);
            }
            else if (target is ToolStripItem)
            {
                run(target, () => ((ToolStripItem)target).Visible = state);
            }
        }

        public static void Text(object target, string text)
        {
            if (target is Control)
            {
                run(target, () => ((Control)target).Text = text);
            }
            else if (target is ToolStripItem)
            {
                run(target, () => ((ToolStripItem)target).Text = text);
            }
        }
    }
}

namespace CommonControls.Components
{
    /// <summary>A numeric input box with units; values outside its range are held at the nearest limit.</summary>
    public class TextBoxNumericInput : NumericUpDown
    {
        public TextBoxNumericInput()
        {
            // Without this line, Maximum would stay at NumericUpDown's default of 100, and the
            // clamp in Value would cut any larger value down to 100.
            Maximum = decimal.MaxValue;
        }

        public string Units { get; set; } = string.Empty;

        public new decimal Value
        {
            get { return base.Value; }
            // Only this hiding setter clamps. A caller holding the box as a NumericUpDown reaches
            // NumericUpDown's own Value setter, which throws ArgumentOutOfRangeException for a
            // value outside Minimum..Maximum. For example, with Minimum 0 and Maximum 10, setting
            // 15 here stores 10.
            set { base.Value = Math.Max(Minimum, Math.Min(Maximum, value)); }
        }

        /// <summary>While read-only, neither the arrows, the keys nor the mouse wheel step the value.</summary>
        public override void UpButton()
        {
            // In NumericUpDown, ReadOnly only locks the typed text, and the up and down buttons
            // and arrow keys still step the value. That is why both button overrides check
            // ReadOnly before stepping.
            if (!ReadOnly)
            {
                base.UpButton();
            }
        }

        public override void DownButton()
        {
            if (!ReadOnly)
            {
                base.DownButton();
            }
        }
    }
}
