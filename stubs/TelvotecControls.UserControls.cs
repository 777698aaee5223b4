// Stand-in for the maker's TelvotecControls (not the maker's code), part 2 of 2: the device controls (audio tools,
// presets strip, map, status, groups), the device properties, the main menu strip and the information server page.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AudioStreamerControls.UserControls;
using AudioStreamerLibrary.AudioIo;
using AudioStreamerLibrary.Devices;
using CommonControls;
using CommonControls.UserControls;
using CommonControls.UserControls.DeviceManagers;
using CommonControls.UserControls.DeviceNavigators;
using CommonLibrary.Devices;
using CommonLibrary.Utilities;
using NAudio.Telvotec.Devices;
using TelvotecLibrary.Devices;

namespace TelvotecControls.UserControls
{
    public interface ITelvotecUserControl
    {
        ITelvotecBase Telvotec { get; set; }
    }

    /// <summary>A control showing one TELVOTEC device: enabled while the device is connected.</summary>
    public class TelvotecUserControl : UserControlBase, ITelvotecUserControl, IDeviceUserControl
    {
        private ICommunicationsDevice device;

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ICommunicationsDevice Device
        {
            get { return device; }
            set
            {
                if (device == value)
                {
                    return;
                }
                if (device != null)
                {
                    device.PropertyChanged -= device_PropertyChanged;
                }
                device = value;
                if (device != null)
                {
                    device.PropertyChanged += device_PropertyChanged;
                }
                HandleDeviceChanged();
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ITelvotecBase Telvotec
        {
            get { return device as ITelvotecBase; }
            set { Device = value; }
        }

        protected ITelvotecDevice TelvotecDevice { get { return device as ITelvotecDevice; } }

        protected virtual void HandleDeviceChanged()
        {
            HandleDevicePropertyChanged(string.Empty);
        }

        protected virtual void HandleDevicePropertyChanged(string propertyName)
        {
            if (device != null && !device.NotConnected)
            {
                Enable();
            }
            else
            {
                Disable();
            }
        }

        private void device_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!IsDisposed)
            {
                HandleDevicePropertyChanged(e.PropertyName);
            }
        }
    }

    public class TelvotecDeviceProperties : NetworkDeviceProperties
    {
        private string telvotecType = string.Empty;

        public string TelvotecType
        {
            get { return telvotecType; }
            set
            {
                telvotecType = value ?? string.Empty;
                UpdateText();
            }
        }

        protected override string Details { get { return telvotecType; } }
    }

    /// <summary>How long an audio stream may play before it is stopped (0: never).</summary>
    public class UserControlTerminateAudioStreamOptions : UserControlBase
    {
        private readonly CommonControls.Components.TextBoxNumericInput textBoxNumericInputTimeout = new CommonControls.Components.TextBoxNumericInput
        {
            Name = "textBoxNumericInputTimeout", Location = new Point(200, 3), Size = new Size(60, 20), Minimum = 0, Maximum = 86400
        };

        public UserControlTerminateAudioStreamOptions()
        {
            PanelMain.Controls.Add(new Label { Text = "Stop audio streams after (s, 0: never)", Location = new Point(0, 6), AutoSize = true });
            PanelMain.Controls.Add(textBoxNumericInputTimeout);
        }

        public void LoadSettings() { textBoxNumericInputTimeout.Value = Properties.Settings.Default.SettingTerminateAudioStreamTimeout; }

        public void SaveSettings()
        {
            Properties.Settings.Default.SettingTerminateAudioStreamTimeout = (int)textBoxNumericInputTimeout.Value;
            Properties.Settings.Default.Save();
        }

        public void RestoreDefaultOptionSettings()
        {
            Properties.Settings.Default.SettingTerminateAudioStreamTimeout = 0;
            LoadSettings();
        }
    }

    /// <summary>Plays an audio file of the list on the device's streamer.</summary>
    public class TelvotecUserControlToolsAudio : TelvotecUserControl, IAudioStreamerUserControl
    {
        private readonly ComboBox comboBoxAudioFiles = new ComboBox { Name = "comboBoxAudioFiles", DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(3, 3), Width = 300 };

        public event EventHandler AudioFileListChanged;
        public event EventHandler PlayAudio;
        public event EventHandler SelectedAudioFileChanged;

        public TelvotecUserControlToolsAudio()
        {
            Button buttonPlay = new Button { Name = "buttonPlay", Text = "Play", Location = new Point(3, 30) };
            Button buttonStop = new Button { Name = "buttonStop", Text = "Stop", Location = new Point(84, 30) };
            buttonPlay.Click += (sender, e) =>
            {
                PlayAudio?.Invoke(this, new PlayAudioEventArgs(true));
                AudioStreamer?.Play(new AudioPreset(System.IO.Path.GetFileNameWithoutExtension(SelectedAudioFile), SelectedAudioFile, string.Empty));
            };
            buttonStop.Click += (sender, e) => AudioStreamer?.Stop();
            comboBoxAudioFiles.SelectedIndexChanged += (sender, e) => SelectedAudioFileChanged?.Invoke(this, e);
            PanelMain.Controls.AddRange(new Control[] { comboBoxAudioFiles, buttonPlay, buttonStop });
            LoadAudioFileList();
        }

        public IAudioStreamerDevice AudioStreamer { get; set; }

        public IRemoteAudioPlayer RemotePlayer { get; set; }

        public bool BarixUsbDisabled { get; set; }

        public string SelectedAudioFile
        {
            get { return comboBoxAudioFiles.SelectedItem as string ?? string.Empty; }
            set { comboBoxAudioFiles.SelectedItem = value; }
        }

        public void SetNativeEnabled(bool enabled) { SetControlEnableState(PanelMain, enabled); }

        public void LoadAudioFileList()
        {
            string selected = SelectedAudioFile;
            int count = comboBoxAudioFiles.Items.Count;
            comboBoxAudioFiles.Items.Clear();
            foreach (string file in AudioStreamerLibrary.DataManager.Instance.SettingAudioFiles ?? new StringCollection())
            {
                comboBoxAudioFiles.Items.Add(file);
            }
            comboBoxAudioFiles.SelectedItem = selected;
            if (count != comboBoxAudioFiles.Items.Count)
            {
                AudioFileListChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>One button a preset; a click raises PlayAudio and then plays the preset on the selected device.</summary>
    public class TelvotecUserControlToolsAudioPresets : UserControlBase, IDeviceManagerUserControl, ITelvotecUserControl
    {
        private readonly FlowLayoutPanel flowLayoutPanelPresets = new FlowLayoutPanel { Name = "flowLayoutPanelPresets", Dock = DockStyle.Fill };

        public event EventHandler PlayAudio;

        public TelvotecUserControlToolsAudioPresets()
        {
            PanelMain.Controls.Add(flowLayoutPanelPresets);
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IDeviceManager DeviceManager { get; set; }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ITelvotecBase Telvotec { get; set; }

        public void LoadAudioPresets()
        {
            flowLayoutPanelPresets.Controls.Clear();
            foreach (AudioPreset preset in AudioStreamerControls.ApplicationDataManager.Instance.AudioPresets)
            {
                Button button = new Button { Name = "buttonPreset" + preset.Name, Text = preset.Name, AutoSize = true, Tag = preset };
                button.Click += buttonPreset_Click;
                flowLayoutPanelPresets.Controls.Add(button);
            }
        }

        private void buttonPreset_Click(object sender, EventArgs e)
        {
            AudioPreset preset = (AudioPreset)((Button)sender).Tag;
            PlayAudio?.Invoke(this, new PlayAudioEventArgs(true));
            ITelvotecDevice device = (Telvotec ?? DeviceManager?.SelectedDevice) as ITelvotecDevice;
            if (device != null && device.AudioStreamerConnected)
            {
                device.AudioStreamer.Play(preset);
            }
        }
    }

    /// <summary>The devices drawn on circles round the centre; click selects, double click shows the status.</summary>
    public class TelvotecDeviceNavigatorMap : UserControlBase, IDeviceNavigator
    {
        private const int DEVICE_SIZE = 12;
        private readonly Panel panelMap = new Panel { Name = "panelMap", Dock = DockStyle.Fill, BackColor = Color.White };
        private IDeviceManager deviceManager;

        public event EventHandler ShowStatus;
        public event EventHandler ShowTools;
        public event EventHandler PowerToggle;
        public event EventHandler ManageDeviceList;
        public event EventHandler ChangeMulticastGroupSubscription;

        public TelvotecDeviceNavigatorMap()
        {
            PanelMain.Controls.Add(panelMap);
            panelMap.Paint += panelMap_Paint;
            panelMap.MouseClick += (sender, e) => selectAt(e.Location);
            panelMap.MouseDoubleClick += (sender, e) => ShowStatus?.Invoke(this, e);
            ContextMenuStrip menu = new ContextMenuStrip();
            menu.Items.Add(StringResourceManager.Instance.Status, null, (sender, e) => ShowStatus?.Invoke(this, e));
            menu.Items.Add(StringResourceManager.Instance.Tools, null, (sender, e) => ShowTools?.Invoke(this, e));
            menu.Items.Add("Power", null, (sender, e) => PowerToggle?.Invoke(this, e));
            menu.Items.Add(StringResourceManager.Instance.Groups, null, (sender, e) => ChangeMulticastGroupSubscription?.Invoke(this, e));
            menu.Items.Add(StringResourceManager.Instance.ManageStreamerList, null, (sender, e) => ManageDeviceList?.Invoke(this, e));
            panelMap.ContextMenuStrip = menu;
        }

        public bool ReadOnly { get; set; }

        public int NumberOfCircles { get; set; }

        public int Zoom { get; set; } = 100;

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IDeviceManager DeviceManager
        {
            get { return deviceManager; }
            set
            {
                if (deviceManager != null)
                {
                    deviceManager.DevicePropertyChanged -= deviceManager_Changed;
                    deviceManager.DeviceListChanged -= deviceManager_Changed;
                    deviceManager.SelectedDeviceChanged -= deviceManager_Changed;
                }
                deviceManager = value;
                if (deviceManager != null)
                {
                    deviceManager.DevicePropertyChanged += deviceManager_Changed;
                    deviceManager.DeviceListChanged += deviceManager_Changed;
                    deviceManager.SelectedDeviceChanged += deviceManager_Changed;
                }
                panelMap.Invalidate();
            }
        }

        public void LoadOptionSettings()
        {
            NumberOfCircles = Properties.Settings.Default.SettingMapNumberOfCircles;
            Zoom = Properties.Settings.Default.SettingMapZoom;
            panelMap.Invalidate();
        }

        public void SaveMapSettings()
        {
            Properties.Settings.Default.SettingMapNumberOfCircles = NumberOfCircles;
            Properties.Settings.Default.SettingMapZoom = Zoom;
            Properties.Settings.Default.Save();
        }

        private Point positionOf(int index, int count)
        {
            Size size = panelMap.ClientSize;
            double radius = Math.Min(size.Width, size.Height) * 0.4 * Zoom / 100.0;
            double angle = 2 * Math.PI * index / Math.Max(1, count);
            return new Point(size.Width / 2 + (int)(radius * Math.Cos(angle)), size.Height / 2 + (int)(radius * Math.Sin(angle)));
        }

        private void panelMap_Paint(object sender, PaintEventArgs e)
        {
            Size size = panelMap.ClientSize;
            for (int circle = 1; circle <= NumberOfCircles; circle++)
            {
                int radius = (int)(Math.Min(size.Width, size.Height) * 0.4 * Zoom / 100.0 * circle / NumberOfCircles);
                e.Graphics.DrawEllipse(Pens.LightGray, size.Width / 2 - radius, size.Height / 2 - radius, 2 * radius, 2 * radius);
            }
            if (deviceManager == null)
            {
                return;
            }
            for (int index = 0; index < deviceManager.DeviceCount; index++)
            {
                ICommunicationsDevice device = deviceManager.DeviceList[index];
                Point position = positionOf(index, deviceManager.DeviceCount);
                Brush brush = device.ConnectionState == ConnectionStateType.Connected ? Brushes.Green : Brushes.Gray;
                e.Graphics.FillEllipse(brush, position.X - DEVICE_SIZE / 2, position.Y - DEVICE_SIZE / 2, DEVICE_SIZE, DEVICE_SIZE);
                if (index == deviceManager.SelectedDeviceIndex)
                {
                    e.Graphics.DrawEllipse(Pens.Blue, position.X - DEVICE_SIZE, position.Y - DEVICE_SIZE, 2 * DEVICE_SIZE, 2 * DEVICE_SIZE);
                }
                e.Graphics.DrawString(device.ToString(), Font, Brushes.Black, position.X + DEVICE_SIZE, position.Y - DEVICE_SIZE / 2);
            }
        }

        private void selectAt(Point location)
        {
            if (deviceManager == null)
            {
                return;
            }
            for (int index = 0; index < deviceManager.DeviceCount; index++)
            {
                Point position = positionOf(index, deviceManager.DeviceCount);
                if (Math.Abs(position.X - location.X) <= DEVICE_SIZE && Math.Abs(position.Y - location.Y) <= DEVICE_SIZE)
                {
                    deviceManager.SelectedDeviceIndex = index;
                    return;
                }
            }
        }

        private void deviceManager_Changed(object sender, EventArgs e)
        {
            panelMap.Invalidate();
        }
    }

    /// <summary>Each device of the manager and its connection state.</summary>
    public class DeviceManagerUserControlStatus : DeviceManagerUserControl
    {
        private readonly ListBox listBoxDevices = new ListBox { Name = "listBoxDevices", Dock = DockStyle.Bottom, Height = 120 };

        public DeviceManagerUserControlStatus()
        {
            PanelMain.Controls.Add(listBoxDevices);
        }

        protected override void HandleStateChanged()
        {
            base.HandleStateChanged();
            if (InvokeRequired && IsHandleCreated)
            {
                BeginInvoke((Action)HandleStateChanged);
                return;
            }
            listBoxDevices.Items.Clear();
            foreach (ICommunicationsDevice device in DeviceManager?.DeviceList ?? new List<ICommunicationsDevice>())
            {
                listBoxDevices.Items.Add(device + ": " + StringResourceManager.Instance.GetConnectionStateString(device.ConnectionState));
            }
        }
    }

    /// <summary>The multicast groups of the device manager and whether each is enabled.</summary>
    public class MulticastStreamViewTreeGroups : UserControlBase, IDeviceManagerUserControl
    {
        private readonly TreeView treeViewGroups = new TreeView { Name = "treeViewGroups", Dock = DockStyle.Fill, CheckBoxes = true };
        private IDeviceManager deviceManager;

        public MulticastStreamViewTreeGroups()
        {
            PanelMain.Controls.Add(treeViewGroups);
            treeViewGroups.AfterCheck += (sender, e) =>
            {
                if (e.Action != TreeViewAction.Unknown)
                {
                    multicaster?.SetEndPointEnableState(e.Node.Index, e.Node.Checked);
                }
            };
        }

        private MulticastAudioStreamDevice multicaster { get { return (deviceManager as IRoutingSchemeManager)?.Multicaster as MulticastAudioStreamDevice; } }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IDeviceManager DeviceManager
        {
            get { return deviceManager; }
            set
            {
                if (multicaster != null)
                {
                    multicaster.PropertyChanged -= multicaster_PropertyChanged;
                }
                deviceManager = value;
                if (multicaster != null)
                {
                    multicaster.PropertyChanged += multicaster_PropertyChanged;
                }
                showGroups();
            }
        }

        private void showGroups()
        {
            treeViewGroups.Nodes.Clear();
            foreach (MulticastEndPoint endPoint in multicaster?.MulticastEndPoints ?? new List<MulticastEndPoint>())
            {
                treeViewGroups.Nodes.Add(new TreeNode(endPoint.ToString()) { Checked = endPoint.Enabled });
            }
        }

        private void multicaster_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            showGroups();
        }
    }
}

namespace TelvotecControls.UserControls.Options
{
    public class OptionDetailsInformationServerUserControl : CommonControls.UserControls.Options.OptionDetailsInformationServerUserControl
    {
        public IInputEventManager GlobalInputEventManager { get; set; }
    }
}

namespace TelvotecControls.MenuStrips
{
    /// <summary>The main menu of a relay device, with its power item.</summary>
    public class TelvotecMenuStripMain : CommonControls.MenuStrips.DeviceMenuStrip
    {
        private readonly ToolStripMenuItem toolStripMenuItemPower = new ToolStripMenuItem("Power") { Name = "toolStripMenuItemPower", CheckOnClick = false };

        public TelvotecMenuStripMain()
        {
            Items.Add(toolStripMenuItemPower);
            toolStripMenuItemPower.Click += (sender, e) =>
            {
                if (TelvotecRx != null)
                {
                    TelvotecRx.PowerState = !TelvotecRx.PowerState;
                }
            };
        }

        protected ITelvotecRxDevice TelvotecRx { get { return Device as ITelvotecRxDevice; } }

        public bool ToolStripMenuItemPowerEnabled
        {
            get { return toolStripMenuItemPower.Enabled; }
            set { SetControlEnableState(toolStripMenuItemPower, value); }
        }

        public bool ToolStripMenuItemPowerState
        {
            get { return toolStripMenuItemPower.Checked; }
            set { toolStripMenuItemPower.Checked = value; }
        }
    }
}
