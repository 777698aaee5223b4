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
            System.Diagnostics.Stopwatch watch = System.Diagnostics.Stopwatch.StartNew();
            bool timedOut = false;
            timer.Tick += (sender, e) =>
            {
                timer.Stop();
                if (watch.ElapsedMilliseconds > 30000)
                {
                    timedOut = true;
                    Application.ExitThread();
                }
                else if (!step())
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
            Assert.False(timedOut, "The program did not reach the expected state.");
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
        public void BasicModeStartsTheBasicWindowWithItsMenuForAnAdmin()
        {
            Properties.Settings.Default.SettingBasicMode = true;
            Properties.Settings.Default.Save();
            bool menuShown = false;
            using (new DialogAnswers("Yes"))
            {
                RunProgram(() =>
                {
                    RalriTecFormBasicMode basic = Ui.OpenForm<RalriTecFormBasicMode>();
                    if (basic == null || !basic.Visible)
                    {
                        return false;
                    }
                    menuShown = basic.MainMenuStrip.Visible && Ui.OpenForm<RalriTecFormMainOld>() == null;
                    basic.Close();
                    return true;
                });
            }
            Assert.True(menuShown);
        }

        [Fact]
        public void SwitchModeGoesToBasicAndBackAndTheModeIsSavedOnExit()
        {
            Properties.Settings.Default.SettingBasicMode = false;
            Properties.Settings.Default.Save();
            bool basicOpened = false;
            bool basicSaved = false;
            bool advancedOpened = false;
            using (new DialogAnswers("Yes"))
            {
                RunProgram(() =>
                {
                    RalriTecFormMainOld main = Ui.OpenForm<RalriTecFormMainOld>();
                    RalriTecFormBasicMode basic = Ui.OpenForm<RalriTecFormBasicMode>();
                    if (!basicOpened && main != null && main.Visible)
                    {
                        ToolStrip statusStrip = Ui.Field<StatusStrip>(main, "StatusStripFormMain");
                        statusStrip.Items["toolStripButtonSwitchMode"].PerformClick();
                    }
                    else if (!basicOpened && basic != null && basic.Visible)
                    {
                        basicOpened = main == null;
                        Properties.Settings.Default.Reload();
                        basicSaved = Properties.Settings.Default.SettingBasicMode;
                        basic.MainMenuStrip.Items["toolStripMenuItemMode"].PerformClick();
                    }
                    else if (basicOpened && main != null && main.Visible)
                    {
                        advancedOpened = basic == null;
                        main.Close();
                        return true;
                    }
                    return false;
                });
            }
            Assert.True(basicOpened);
            Assert.True(advancedOpened);
            Assert.False(basicSaved);
            Properties.Settings.Default.Reload();
            Assert.False(Properties.Settings.Default.SettingBasicMode);
        }

        [Fact]
        public void TraceLogTimerDeletesTheOldestTraceFilesDownToTheLimit()
        {
            Properties.Settings.Default.SettingBasicMode = false;
            string folder = Debugging.GET_TRACE_LOGFILE_PATH();
            TelvotecLibrary.DataManager.Instance.SettingEventLogFolderSizeLimit = 1;
            TelvotecLibrary.DataManager.Instance.Save();
            string changeLog = writeFile(folder, "ChangeLog.txt", 700000, 3);
            string oldest = writeFile(folder, "Trace_old.txt", 700000, 2);
            string newer = writeFile(folder, "Trace_newer.txt", 700000, 1);
            using (new DialogAnswers("Yes"))
            {
                RunProgram(() =>
                {
                    RalriTecFormMainOld main = Ui.OpenForm<RalriTecFormMainOld>();
                    if (main == null || !main.Visible)
                    {
                        return false;
                    }
                    Ui.Call(Application.OpenForms.OfType<RalriTecFormSelector>().Single(), "timerTraceLog_Elapsed", null, null);
                    main.Close();
                    return true;
                });
            }
            Assert.False(File.Exists(oldest));
            Assert.True(File.Exists(newer));
            Assert.True(File.Exists(changeLog));
            string events = File.ReadAllText(Path.Combine(folder, "EventLog.csv"));
            Assert.Contains("RalriTecFormSelector,RalriTecFormSelector,Directory size exceeded (MB): 2 > 1", events);
            Assert.Contains("RalriTecFormSelector,RalriTecFormSelector,New directory size (MB): 1", events);
            File.Delete(changeLog);
            File.Delete(newer);
        }

        [Fact]
        public void DirectorySizeRulesKeepChangeLogAndFilesUnderTheLimit()
        {
            Properties.Settings.Default.SettingBasicMode = false;
            string folder = Path.Combine(Path.GetTempPath(), "ralritec-logs-" + Guid.NewGuid().ToString("N"));
            string changeLog = writeFile(folder, "ChangeLog.txt", 2500000, 3);
            string other = writeFile(folder, "Capture.csv", 10, 4);
            string small = writeFile(folder, "Trace_small.txt", 10, 5);
            using (new DialogAnswers("Yes"))
            {
                RunProgram(() =>
                {
                    RalriTecFormMainOld main = Ui.OpenForm<RalriTecFormMainOld>();
                    if (main == null || !main.Visible)
                    {
                        return false;
                    }
                    RalriTecFormSelector selector = Application.OpenForms.OfType<RalriTecFormSelector>().Single();
                    Ui.Call(selector, "reduceDirectorySize", folder, 3L, ".txt");
                    Assert.True(File.Exists(small));
                    Ui.Call(selector, "reduceDirectorySize", folder, 1L, ".txt");
                    main.Close();
                    return true;
                });
            }
            Assert.True(File.Exists(changeLog));
            Assert.True(File.Exists(other));
            Assert.False(File.Exists(small));
            Directory.Delete(folder, true);
        }

        [Fact]
        public void EventLogGetsStartUserAndCloseLinesWithItsDelimiter()
        {
            Properties.Settings.Default.SettingBasicMode = false;
            string eventLog = Path.Combine(Debugging.GET_TRACE_LOGFILE_PATH(), "EventLog.csv");
            File.Delete(eventLog);
            TelvotecLibrary.DataManager.Instance.SettingEventLogDelimiter = ";";
            TelvotecLibrary.DataManager.Instance.Save();
            using (new DialogAnswers("Yes"))
            {
                RunProgram(() =>
                {
                    RalriTecFormMainOld main = Ui.OpenForm<RalriTecFormMainOld>();
                    if (main != null && main.Visible)
                    {
                        main.Close();
                        return true;
                    }
                    return false;
                });
            }
            TelvotecLibrary.DataManager.Instance.SettingEventLogDelimiter = ",";
            TelvotecLibrary.DataManager.Instance.Save();
            string[] lines = File.ReadAllLines(eventLog);
            Assert.Contains(lines, l => l.EndsWith(";Application;;State;Start;RalriTec"));
            Assert.Contains(lines, l => l.EndsWith(";Application;;User;CurrentUser;" + Environment.UserName + ";IsAdmin;True"));
            Assert.EndsWith(";Application;;State;Close;RalriTec", lines.Last());
        }

        private static string writeFile(string folder, string name, int size, int daysOld)
        {
            string file = Path.Combine(folder, name);
            Directory.CreateDirectory(folder);
            File.WriteAllBytes(file, new byte[size]);
            File.SetLastWriteTime(file, DateTime.Now.AddDays(-daysOld));
            return file;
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
