/*
 * Lets UI tests drive the program from the test thread: polling with the message loop pumped,
 * reaching non-public members by reflection, answering modal dialogs from Windows Forms timers,
 * starting the program through its entry point, reading what the trace log gained, and publishing
 * a network description file through an environment variable. The timers tick only on their
 * creating thread and only while a message loop runs there, whether a modal loop, Application.Run
 * or the DoEvents in Ui.WaitFor. Exceptions caught inside ticks are kept and rethrown later with
 * their original stack. Test parallelization is disabled for the assembly, and these helpers share
 * process-wide state.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using CommonControls.Forms;
using CommonLibrary;
using RalriTec.Forms;
using TelvotecControls.Forms;
using Xunit;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace RalriTec.Tests
{
    /// <summary>Runs the message loop while a test waits, and reaches the forms' private parts.</summary>
    internal static class Ui
    {
        /// <summary>
        /// Checks the condition before the clock, so a condition already true returns at once
        /// without pumping. Otherwise it returns false once more than the given time has passed,
        /// else pumps pending messages so timers and UI handlers can change the condition, then
        /// sleeps 10 ms.
        /// </summary>
        public static bool WaitFor(Func<bool> condition, int milliseconds = 5000)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.ElapsedMilliseconds > milliseconds)
                {
                    return false;
                }
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return true;
        }

        public static void Pump(int milliseconds)
        {
            WaitFor(() => false, milliseconds);
        }

        /// <summary>
        /// Walks up from the runtime type because a private field declared on a base class isn't
        /// found through the derived type. At each level a field wins over a property, and the
        /// property lookup covers only that level's own declarations. Throws MissingMemberException
        /// when no level has the member.
        /// </summary>
        public static T Field<T>(object target, string name)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (field != null)
                {
                    return (T)field.GetValue(target);
                }
                PropertyInfo property = type.GetProperty(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
                if (property != null)
                {
                    return (T)property.GetValue(target);
                }
            }
            throw new MissingMemberException(target.GetType().Name, name);
        }

        /// <summary>
        /// Takes the first method, most derived level first, that matches the name and the
        /// parameter count only, so overloads with equal counts aren't told apart; the unwrap below
        /// lets callers see the invoked method's own exception.
        /// </summary>
        public static object Call(object target, string name, params object[] arguments)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                MethodInfo method = type.GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == arguments.Length);
                if (method != null)
                {
                    try
                    {
                        return method.Invoke(target, arguments);
                    }
                    catch (TargetInvocationException exception)
                    {
                        throw exception.InnerException;
                    }
                }
            }
            throw new MissingMethodException(target.GetType().Name, name);
        }

        /// <summary>
        /// Depth-first and pre-order, with children in Controls order, so a control is tested
        /// before its descendants and the first hit in that walk wins; returns null when nothing
        /// matches, and a null match accepts any T.
        /// </summary>
        public static T Find<T>(Control parent, Func<T, bool> match = null) where T : Control
        {
            foreach (Control child in parent.Controls)
            {
                if (child is T && (match == null || match((T)child)))
                {
                    return (T)child;
                }
                T found = Find(child, match);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public static T OpenForm<T>() where T : Form
        {
            return OpenForms().OfType<T>().LastOrDefault(f => !f.IsDisposed);
        }

        /// <summary>The open forms now; the splash screen's own thread may open or close its form meanwhile.</summary>
        public static List<Form> OpenForms()
        {
            // Enumerating the collection while another thread opens or closes a form throws
            // InvalidOperationException; attempts 0 to 4 swallow it and wait 10 ms, and the filter
            // lets the sixth failure through.
            for (int attempt = 0; ; attempt++)
            {
                try
                {
                    return Application.OpenForms.Cast<Form>().ToList();
                }
                catch (InvalidOperationException) when (attempt < 5)
                {
                    Thread.Sleep(10);
                }
            }
        }
    }

    /// <summary>
    /// Answers the modal dialogs that open from now on, in turn: a button text presses that button, an action acts on the
    /// dialog, and with no answer left the dialog is cancelled. Records "caption: message" of each.
    /// </summary>
    internal sealed class DialogAnswers : IDisposable
    {
        private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
        private readonly Queue<object> answers;
        /// <summary>
        /// Holds the forms open at construction and the dialogs already answered, so each dialog is
        /// answered once and earlier windows are never touched.
        /// </summary>
        private readonly HashSet<Form> answered = new HashSet<Form>();
        private Exception failure;

        public DialogAnswers(params object[] answers)
        {
            this.answers = new Queue<object>(answers);
            answered.UnionWith(Ui.OpenForms());
            timer.Tick += timer_Tick;
            timer.Start();
        }

        public List<string> Messages { get; } = new List<string>();

        private void timer_Tick(object sender, EventArgs e)
        {
            foreach (Form form in Ui.OpenForms())
            {
                // A hidden or non-modal form is skipped without being marked, so it is checked
                // again on later ticks.
                if (!form.Modal || !form.Visible || answered.Contains(form))
                {
                    continue;
                }
                answered.Add(form);
                MessageDialog message = form as MessageDialog;
                Messages.Add(form.Text + ": " + (message != null ? message.Message : string.Empty));
                object answer = answers.Count > 0 ? answers.Dequeue() : null;
                // A string must match a visible button's text exactly; a string matching no
                // button, or an answer that is neither a string nor an action, cancels the dialog,
                // and that answer is still used up.
                Button button = answer is string ? Ui.Find<Button>(form, b => b.Visible && b.Text == (string)answer) : null;
                try
                {
                    if (answer is Action<Form>)
                    {
                        ((Action<Form>)answer)(form);
                    }
                    else if (button != null)
                    {
                        button.PerformClick();
                    }
                    else
                    {
                        form.DialogResult = DialogResult.Cancel;
                    }
                }
                catch (Exception exception)
                {
                    // Cancelling keeps a failed answer from leaving the test blocked in
                    // ShowDialog; only the first exception is kept for Dispose.
                    failure = failure ?? exception;
                    form.DialogResult = DialogResult.Cancel;
                }
            }
        }

        /// <summary>
        /// The timer stops before the first failure, if any, is rethrown with its original stack.
        /// </summary>
        public void Dispose()
        {
            timer.Dispose();
            if (failure != null)
            {
                ExceptionDispatchInfo.Capture(failure).Throw();
            }
        }
    }

    /// <summary>While alive, acts once on the first visible form of the type that opens; a failure closes it and is thrown on Dispose.</summary>
    internal sealed class When<T> : IDisposable where T : Form
    {
        private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
        private Exception failure;

        /// <summary>
        /// Stops the timer before acting, so the action runs at most once even if it pumps messages
        /// or opens dialogs during which the timer could tick again.
        /// </summary>
        public When(Action<T> act)
        {
            timer.Tick += (sender, e) =>
            {
                T form = Ui.OpenForm<T>();
                if (form == null || !form.Visible)
                {
                    return;
                }
                timer.Stop();
                try
                {
                    act(form);
                }
                catch (Exception exception)
                {
                    // Closing the form lets whatever waits on it return; the exception surfaces on
                    // Dispose.
                    failure = exception;
                    form.Close();
                }
            };
            timer.Start();
        }

        public void Dispose()
        {
            timer.Dispose();
            if (failure != null)
            {
                ExceptionDispatchInfo.Capture(failure).Throw();
            }
        }
    }

    /// <summary>Starts the program as its users do and reaches the window that the selector opens.</summary>
    internal static class Start
    {
        /// <summary>
        /// Set before Main is invoked, so every later call in the process runs the selector
        /// directly, even if Main threw.
        /// </summary>
        private static bool mainRan;

        /// <summary>
        /// Runs the selector as Program.Main does, with Program.Main itself the first time (a second Main in one process
        /// meets Main's own single-instance mutex); the step runs on a timer until it returns true.
        /// </summary>
        internal static void Program(Func<bool> step)
        {
            // Restored after the loop, which may install its own synchronization context on this
            // thread.
            SynchronizationContext context = SynchronizationContext.Current;
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
            Stopwatch watch = Stopwatch.StartNew();
            Exception failure = null;
            timer.Tick += (sender, e) =>
            {
                // The timer is stopped before each step so a step that pumps messages or runs long
                // can't re-enter, and it restarts only when the step returns false. The 30 s limit
                // counts from this call, program startup included.
                timer.Stop();
                try
                {
                    if (watch.ElapsedMilliseconds > 30000)
                    {
                        throw new TimeoutException("The program did not reach the expected state.");
                    }
                    if (!step())
                    {
                        timer.Start();
                    }
                }
                catch (Exception exception)
                {
                    failure = exception;
                    // Ending this thread's message loop lets Main or Run return, so the failure
                    // can be rethrown below.
                    Application.ExitThread();
                }
            };
            timer.Start();
            if (!mainRan)
            {
                mainRan = true;
                // Main is static and non-public, so it is found by reflection and given an empty
                // argument array.
                typeof(RalriTecFormSelector).Assembly.GetType("RalriTec.Program")
                    .GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { new string[0] });
            }
            else
            {
                Application.Run(new RalriTecFormSelector());
            }
            timer.Dispose();
            SynchronizationContext.SetSynchronizationContext(context);
            if (failure != null)
            {
                ExceptionDispatchInfo.Capture(failure).Throw();
            }
        }

        /// <summary>
        /// Starts the program in the mode of the window (basic or advanced) with connect-on-startup as given, runs the test
        /// on the window that the selector opened once no device is still connecting, then closes it, which ends the program.
        /// </summary>
        internal static void Window<T>(bool connect, Action<T> test) where T : TelvotecDeviceFormMain
        {
            // Saved before the program starts so it reads them: basic mode only when T is the
            // basic-mode window.
            Properties.Settings.Default.SettingBasicMode = typeof(T) == typeof(RalriTecFormBasicMode);
            Properties.Settings.Default.Save();
            TelvotecControls.Properties.Settings.Default.SettingConnectOnStartup = connect;
            TelvotecControls.Properties.Settings.Default.Save();
            Program(() =>
            {
                T window = Ui.OpenForm<T>();
                if (window == null || !window.Visible)
                {
                    return false;
                }
                // Waits up to the default 5 s for every device to leave Connecting; the result is
                // ignored, so the test still runs after a timeout.
                Ui.WaitFor(() => window.DeviceManager.DeviceList.All(d => d.ConnectionState != CommonLibrary.Devices.ConnectionStateType.Connecting));
                test(window);
                if (!window.IsDisposed)
                {
                    // Turning the closing warning off lets Close end the window without asking
                    // first.
                    window.WarningOnFormClosingEnabled = false;
                    window.Close();
                }
                return true;
            });
            Assert.Null(Ui.OpenForm<RalriTecFormSelector>());
        }
    }

    /// <summary>What the program writes to the trace log from the moment this is made.</summary>
    internal sealed class TraceLog
    {
        private static readonly string file = Path.Combine(Debugging.GET_TRACE_LOGFILE_PATH(), "Trace.txt");
        /// <summary>
        /// Log length at construction, or 0 with no file, in which case Text returns the whole log.
        /// Example: a 1200-byte log gives start 1200, so Text returns only the bytes written
        /// afterwards.
        /// </summary>
        private readonly long start = File.Exists(file) ? new FileInfo(file).Length : 0;

        public string Text
        {
            get
            {
                // ReadWrite sharing lets this open a log that the program still holds open for
                // writing.
                using (FileStream stream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    stream.Seek(start, SeekOrigin.Begin);
                    return new StreamReader(stream).ReadToEnd();
                }
            }
        }
    }

    /// <summary>Writes the stand-in network file (see README.md) and points RALRITEC_NETWORK at it.</summary>
    internal sealed class Network : IDisposable
    {
        /// <summary>
        /// A new GUID in N format (32 hex digits) gives each instance its own temp file.
        /// </summary>
        private readonly string file = Path.Combine(Path.GetTempPath(), "ralritec-network-" + Guid.NewGuid().ToString("N") + ".json");

        public Network(string json)
        {
            Write(json);
            Environment.SetEnvironmentVariable("RALRITEC_NETWORK", file);
        }

        public void Write(string json)
        {
            // Every single quote becomes a double quote, so C# literals can write JSON without
            // escapes, but no value can hold an apostrophe; the text goes to a .tmp file, which is
            // then copied over the target.
            File.WriteAllText(file + ".tmp", json.Replace('\'', '"'));
            File.Copy(file + ".tmp", file, true);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("RALRITEC_NETWORK", null);
            File.Delete(file);
            File.Delete(file + ".tmp");
        }
    }
}
