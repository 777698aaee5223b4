/*
 * Tests the start-up and shell of both windows. Each test saves the device list and settings it
 * needs, then runs a window or the whole program with a callback that inspects forms and calls
 * private methods. The tests cover the connection at start, switching modes, trimming trace files
 * to a size limit, event log lines and the scheduler's command-line device selection. Trace and
 * event log results are read from files after the window closes.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.Windows.Forms;
using CommonLibrary;
using CommonLibrary.Devices;
using Microsoft.Win32;
using RalriTec.Forms;
using TelvotecLibrary.Devices;
using Xunit;

namespace RalriTec.Tests
{
    /// <summary>Part A: start and shell.</summary>
    public class StartTests
    {
        internal const string GateNetwork = "{ 'devices': [ { 'kind': 'barix', 'ip': '127.0.0.11', 'mac': '00:08:E1:00:00:11', 'name': 'Gate', 'type': 'RalriTec', 'firmware': 'Custom' } ] }";

        /// <summary>Saves a device list of one MNS device at the address (stream port 4040).</summary>
        internal static TelvotecMnsDevice SaveDeviceList(string ipAddress, string name)
        {
            TelvotecMnsDevice device = new TelvotecMnsDevice { RemoteIpAddress = ipAddress, DeviceName = name };
            // Replaces any earlier list with one device stored as two strings, type then
            // Stringify, which is the layout the other tests copy.
            CommonControls.Properties.Settings.Default.SettingNetworkDeviceList = new StringCollection { device.TelvotecType.ToString(), device.Stringify() };
            CommonControls.Properties.Settings.Default.Save();
            return device;
        }

        /// <summary>
        /// Starts the advanced window against the Gate network. It expects six tabs, the single
        /// saved device Connected, and a splash trace line that names the device.
        /// </summary>
        [Fact]
        public void AdvancedStartLoadsTheListConnectsAndOpensTheSixTabs()
        {
            SaveDeviceList("127.0.0.11", "Gate");
            // The trace is created before the window starts, so it captures the splash text.
            TraceLog trace = new TraceLog();
            int tabs = 0;
            ConnectionStateType state = ConnectionStateType.Disconnected;
            using (new Network(GateNetwork))
            {
                Start.Window<RalriTecFormMainOld>(true, main =>
                {
                    tabs = Ui.Field<TabControl>(main, "tabControl").TabPages.Count;
                    state = main.DeviceManager.DeviceList.Single().ConnectionState;
                });
            }
            Assert.Equal(6, tabs);
            Assert.Equal(ConnectionStateType.Connected, state);
            Assert.Contains("Splash: Creating Connections... Gate", trace.Text);
        }

        [Fact]
        public void BasicModeStartsTheBasicWindowWithItsMenuForAnAdmin()
        {
            bool menuShown = false;
            bool admin = false;
            Start.Window<RalriTecFormBasicMode>(false, basic =>
            {
                // The basic window's menu must be visible while no advanced main window is open.
                menuShown = basic.MainMenuStrip.Visible && Ui.OpenForm<RalriTecFormMainOld>() == null;
                // The assert on this field requires that the selector sees the user running the
                // tests as an admin.
                admin = Ui.Field<bool>(Ui.OpenForm<RalriTecFormSelector>(), "isAdmin");
            });
            Assert.True(admin);
            Assert.True(menuShown);
        }

        /// <summary>
        /// Starts in advanced mode and walks three stages in one callback that the program calls
        /// until it returns true. Stage one clicks Switch mode in the advanced window. Stage two
        /// checks the advanced window is gone, reloads settings and switches back. Stage three
        /// checks the basic window is gone and closes the program. The saved mode must be advanced
        /// both during the switch and after exit.
        /// </summary>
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
                Start.Program(() =>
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
                        // Reloading here reads what was saved while in basic mode; the assert
                        // expects false, so a mode switch alone does not save it.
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

        /// <summary>
        /// With a 1 MB limit, three 700000-byte files make 2,100,000 bytes, which the event log
        /// reports as 2 &gt; 1. The oldest Trace file, two days old, is deleted, leaving 1,400,000
        /// bytes, reported as 1. ChangeLog is older still but is kept, and the newer Trace file
        /// survives.
        /// </summary>
        [Fact]
        public void TraceLogTimerDeletesTheOldestTraceFilesDownToTheLimit()
        {
            string folder = Debugging.GET_TRACE_LOGFILE_PATH();
            TelvotecLibrary.DataManager.Instance.SettingEventLogFolderSizeLimit = 1;
            TelvotecLibrary.DataManager.Instance.Save();
            string changeLog = writeFile(folder, "ChangeLog.txt", 700000, 3);
            string oldest = writeFile(folder, "Trace_old.txt", 700000, 2);
            string newer = writeFile(folder, "Trace_newer.txt", 700000, 1);
            Start.Window<RalriTecFormMainOld>(false, main => Ui.Call(Ui.OpenForm<RalriTecFormSelector>(), "timerTraceLog_Elapsed", null, null));
            Assert.False(File.Exists(oldest));
            Assert.True(File.Exists(newer));
            Assert.True(File.Exists(changeLog));
            string events = File.ReadAllText(Path.Combine(folder, "EventLog.csv"));
            Assert.Contains("RalriTecFormSelector,RalriTecFormSelector,Directory size exceeded (MB): 2 > 1", events);
            Assert.Contains("RalriTecFormSelector,RalriTecFormSelector,New directory size (MB): 1", events);
            // These two files are in the shared trace folder, so they are removed by hand.
            File.Delete(changeLog);
            File.Delete(newer);
        }

        /// <summary>
        /// In a new temporary folder, at a 3 MB limit the 2.5 MB ChangeLog plus two 10-byte files
        /// fit, so nothing is deleted. At 1 MB, ChangeLog alone exceeds the limit but is never
        /// deleted, so the small .txt file goes. The .csv file is kept because only the .txt
        /// extension is passed.
        /// </summary>
        [Fact]
        public void DirectorySizeRulesKeepChangeLogAndFilesUnderTheLimit()
        {
            string folder = Path.Combine(Path.GetTempPath(), "ralritec-logs-" + Guid.NewGuid().ToString("N"));
            string changeLog = writeFile(folder, "ChangeLog.txt", 2500000, 3);
            string other = writeFile(folder, "Capture.csv", 10, 4);
            string small = writeFile(folder, "Trace_small.txt", 10, 5);
            bool smallKeptUnderTheLimit = false;
            Start.Window<RalriTecFormMainOld>(false, main =>
            {
                RalriTecFormSelector selector = Ui.OpenForm<RalriTecFormSelector>();
                Ui.Call(selector, "reduceDirectorySize", folder, 3L, ".txt");
                smallKeptUnderTheLimit = File.Exists(small);
                Ui.Call(selector, "reduceDirectorySize", folder, 1L, ".txt");
            });
            Assert.True(smallKeptUnderTheLimit);
            Assert.True(File.Exists(changeLog));
            Assert.True(File.Exists(other));
            Assert.False(File.Exists(small));
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Sets the event log delimiter to a semicolon and drives the selector's user,
        /// session-switch and session-end handlers. It then expects a start line, a user line with
        /// the admin flag and, last, a close line, all joined by that delimiter.
        /// </summary>
        [Fact]
        public void EventLogGetsStartUserAndCloseLinesWithItsDelimiter()
        {
            string eventLog = Path.Combine(Debugging.GET_TRACE_LOGFILE_PATH(), "EventLog.csv");
            File.Delete(eventLog);
            TelvotecLibrary.DataManager.Instance.SettingEventLogDelimiter = ";";
            TelvotecLibrary.DataManager.Instance.Save();
            RalriTecFormSelector selector = null;
            Start.Window<RalriTecFormMainOld>(false, main =>
            {
                selector = Ui.OpenForm<RalriTecFormSelector>();
                System.Reflection.FieldInfo logger = typeof(RalriTecFormSelector).GetField("deviceEventLogger", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                object deviceEventLogger = logger.GetValue(selector);
                // The logger field is held aside for these calls and put back afterwards.
                logger.SetValue(selector, null);
                Ui.Call(selector, "updateCurrentUser", "User");
                foreach (SessionSwitchReason reason in new[] { SessionSwitchReason.ConsoleDisconnect, SessionSwitchReason.SessionLock, SessionSwitchReason.SessionRemoteControl })
                {
                    Ui.Call(selector, "systemEvents_SessionSwitch", selector, new SessionSwitchEventArgs(reason));
                }
                Ui.Call(selector, "systemEvents_SessionEnded", selector, new SessionEndedEventArgs(SessionEndReasons.Logoff));
                logger.SetValue(selector, deviceEventLogger);
            });
            // The comma is restored before the asserts, since the trace-limit test matches
            // comma-separated lines in the same file.
            TelvotecLibrary.DataManager.Instance.SettingEventLogDelimiter = ",";
            TelvotecLibrary.DataManager.Instance.Save();
            string[] lines = File.ReadAllLines(eventLog);
            // The expected flag comes from the selector's own method for the current identity, so
            // the user line matches whoever runs the test.
            object isAdmin = Ui.Call(selector, "isUserAdmin", WindowsIdentity.GetCurrent());
            Assert.Contains(lines, l => l.EndsWith(";Application;;State;Start;RalriTec"));
            Assert.Contains(lines, l => l.EndsWith(";Application;;User;CurrentUser;" + Environment.UserName + ";IsAdmin;" + isAdmin));
            Assert.EndsWith(";Application;;State;Close;RalriTec", lines.Last());
        }

        /// <summary>
        /// Writes size zero bytes and backdates the write time by daysOld days, which fixes the age
        /// order the size rules go by.
        /// </summary>
        private static string writeFile(string folder, string name, int size, int daysOld)
        {
            string file = Path.Combine(folder, name);
            Directory.CreateDirectory(folder);
            File.WriteAllBytes(file, new byte[size]);
            File.SetLastWriteTime(file, DateTime.Now.AddDays(-daysOld));
            return file;
        }

        /// <summary>
        /// Passes an address and port that match the saved device; the selected device must have
        /// the saved Guid, and the scheduler's audio streamer must be that device's own instance.
        /// </summary>
        [Fact]
        public void SchedulerSelectsTheDeviceAtTheEndPoint()
        {
            TelvotecMnsDevice saved = SaveDeviceList("127.0.0.21", "Pole");
            using (RalriTecFormScheduler form = new RalriTecFormScheduler())
            {
                form.SetCommandLineArguments(new[] { "127.0.0.21", "4040" });
                UserControls.RalriTecManagerScheduler scheduler = Ui.Find<UserControls.RalriTecManagerScheduler>(form);
                Assert.Equal(saved.Guid, scheduler.DeviceManager.SelectedDevice.Guid);
                Assert.Same(((ITelvotecDevice)scheduler.DeviceManager.SelectedDevice).AudioStreamer, scheduler.SelectedAudioStreamerDevice);
            }
        }

        /// <summary>
        /// Port 4041 matches no saved device, so nothing is selected and the trace reports the
        /// address as not found. A single argument that is not an address gives the usage message
        /// in a dialog.
        /// </summary>
        [Fact]
        public void SchedulerLeavesNoneSelectedForAnUnknownEndPointAndReportsBadArguments()
        {
            SaveDeviceList("127.0.0.21", "Pole");
            TraceLog trace = new TraceLog();
            using (RalriTecFormScheduler form = new RalriTecFormScheduler())
            using (DialogAnswers answers = new DialogAnswers("OK"))
            {
                form.SetCommandLineArguments(new[] { "127.0.0.21", "4041" });
                Assert.Null(Ui.Find<UserControls.RalriTecManagerScheduler>(form).DeviceManager.SelectedDevice);
                Assert.Contains("could not find IP address", trace.Text);

                form.SetCommandLineArguments(new[] { "not-an-address" });
                Assert.Contains(answers.Messages, m => m.Contains("Usage: RalriTec <ip-address> <stream-port>"));
            }
        }
    }
}
