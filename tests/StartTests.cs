using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CommonLibrary;
using CommonLibrary.Devices;
using RalriTec.Forms;
using TelvotecLibrary.Devices;
using Xunit;

namespace RalriTec.Tests
{
    /// <summary>Part A: start and shell.</summary>
    public class StartTests
    {
        private static bool mainRan;

        internal const string GateNetwork = "{ 'devices': [ { 'kind': 'barix', 'ip': '127.0.0.11', 'mac': '00:08:E1:00:00:11', 'name': 'Gate', 'type': 'RalriTec', 'firmware': 'Custom' } ] }";

        /// <summary>Saves a device list of one MNS device at the address (stream port 4040).</summary>
        internal static TelvotecMnsDevice SaveDeviceList(string ipAddress, string name)
        {
            TelvotecMnsDevice device = new TelvotecMnsDevice { RemoteIpAddress = ipAddress, DeviceName = name };
            CommonControls.Properties.Settings.Default.SettingNetworkDeviceList = new StringCollection { device.TelvotecType.ToString(), device.Stringify() };
            CommonControls.Properties.Settings.Default.Save();
            return device;
        }

        /// <summary>
        /// Runs the selector as Program.Main does, with Program.Main itself the first time (a second Main in one process
        /// meets Main's own single-instance mutex); the step runs on a timer until it returns true.
        /// </summary>
        internal static void RunProgram(Func<bool> step)
        {
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                timer.Stop();
                if (!step())
                {
                    timer.Start();
                }
            };
            timer.Start();
            if (!mainRan)
            {
                mainRan = true;
                typeof(RalriTecFormSelector).Assembly.GetType("RalriTec.Program")
                    .GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { new string[0] });
            }
            else
            {
                Application.Run(new RalriTecFormSelector());
            }
            timer.Dispose();
        }

        [Fact]
        public void AdvancedStartLoadsTheListConnectsAndOpensTheSixTabs()
        {
            Properties.Settings.Default.SettingBasicMode = false;
            SaveDeviceList("127.0.0.11", "Gate");
            int tabs = 0;
            ConnectionStateType state = ConnectionStateType.Disconnected;
            using (new Network(GateNetwork))
            using (new DialogAnswers("Yes"))
            {
                RunProgram(() =>
                {
                    RalriTecFormMainOld main = Ui.OpenForm<RalriTecFormMainOld>();
                    if (main == null || !main.Visible)
                    {
                        return false;
                    }
                    tabs = Ui.Field<TabControl>(main, "tabControl").TabPages.Count;
                    state = main.DeviceManager.DeviceList.Single().ConnectionState;
                    main.Close();
                    return true;
                });
            }
            Assert.Equal(6, tabs);
            Assert.Equal(ConnectionStateType.Connected, state);
            Assert.Contains("Splash: Creating Connections... Gate", File.ReadAllText(Path.Combine(Debugging.GET_TRACE_LOGFILE_PATH(), "Trace.txt")));
            Assert.Null(Ui.OpenForm<RalriTecFormSelector>());
        }

        [Fact]
        public void BasicModeStartsTheBasicWindowAndSwitchesBothWays()
        {
            Properties.Settings.Default.SettingBasicMode = true;
            Properties.Settings.Default.Save();
            bool basicMenuShown = false;
            bool advancedOpened = false;
            int step = 0;
            using (new DialogAnswers("Yes"))
            {
                RunProgram(() =>
                {
                    if (step == 0)
                    {
                        RalriTecFormBasicMode basic = Ui.OpenForm<RalriTecFormBasicMode>();
                        if (basic == null || !basic.Visible)
                        {
                            return false;
                        }
                        basicMenuShown = basic.MainMenuStrip.Visible;
                        basic.MainMenuStrip.Items["toolStripMenuItemMode"].PerformClick();
                        step = 1;
                        return false;
                    }
                    RalriTecFormMainOld main = Ui.OpenForm<RalriTecFormMainOld>();
                    if (main == null || !main.Visible)
                    {
                        return false;
                    }
                    advancedOpened = Ui.OpenForm<RalriTecFormBasicMode>() == null;
                    main.Close();
                    return true;
                });
            }
            Assert.True(basicMenuShown);
            Assert.True(advancedOpened);
            Properties.Settings.Default.Reload();
            Assert.False(Properties.Settings.Default.SettingBasicMode);
        }

        [Fact]
        public void SchedulerSelectsTheDeviceAtTheEndPoint()
        {
            TelvotecMnsDevice saved = SaveDeviceList("127.0.0.21", "Pole");
            using (RalriTecFormScheduler form = new RalriTecFormScheduler())
            {
                form.SetCommandLineArguments(new[] { "127.0.0.21", "4040" });
                UserControls.RalriTecManagerScheduler scheduler = Ui.Find<UserControls.RalriTecManagerScheduler>(form);
                Assert.Equal(saved.Guid, scheduler.DeviceManager.SelectedDevice.Guid);
                form.Show();
                Assert.StartsWith("Pole", Ui.Find<Label>(scheduler, l => l.Name == "labelState").Text);
            }
        }

        [Fact]
        public void SchedulerLeavesNoneSelectedForAnUnknownEndPointAndReportsBadArguments()
        {
            SaveDeviceList("127.0.0.21", "Pole");
            using (RalriTecFormScheduler form = new RalriTecFormScheduler())
            using (DialogAnswers answers = new DialogAnswers("OK"))
            {
                form.SetCommandLineArguments(new[] { "127.0.0.21", "4041" });
                Assert.Null(Ui.Find<UserControls.RalriTecManagerScheduler>(form).DeviceManager.SelectedDevice);
                Assert.Contains("could not find IP address", File.ReadAllText(Path.Combine(Debugging.GET_TRACE_LOGFILE_PATH(), "Trace.txt")));

                form.SetCommandLineArguments(new[] { "not-an-address" });
                Assert.Contains(answers.Messages, m => m.Contains("Usage: RalriTec <ip-address> <stream-port>"));
            }
        }
    }
}
