using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CommonControls.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace RalriTec.Tests
{
    /// <summary>Runs the message loop while a test waits, and reaches the forms' private parts.</summary>
    internal static class Ui
    {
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
            return Application.OpenForms.OfType<T>().LastOrDefault(f => !f.IsDisposed);
        }
    }

    /// <summary>Answers the program's dialogs as they open: records each and presses its button with the given text.</summary>
    internal sealed class DialogAnswers : IDisposable
    {
        private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
        private readonly Queue<string> answers;
        private readonly HashSet<Form> answered = new HashSet<Form>();

        public DialogAnswers(params string[] buttonTexts)
        {
            answers = new Queue<string>(buttonTexts);
            timer.Tick += timer_Tick;
            timer.Start();
        }

        public List<string> Messages { get; } = new List<string>();

        private void timer_Tick(object sender, EventArgs e)
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
            {
                if (!form.Modal || !form.Visible || answered.Contains(form))
                {
                    continue;
                }
                answered.Add(form);
                MessageDialog message = form as MessageDialog;
                Messages.Add(form.Text + ": " + (message != null ? message.Message : string.Empty));
                string answer = answers.Count > 0 ? answers.Dequeue() : null;
                Button button = answer == null ? null : Ui.Find<Button>(form, b => b.Visible && b.Text == answer);
                if (button != null)
                {
                    button.PerformClick();
                }
                else
                {
                    form.DialogResult = DialogResult.Cancel;
                }
            }
        }

        public void Dispose()
        {
            timer.Dispose();
        }
    }

    /// <summary>Writes the stand-in network file (see README.md) and points RALRITEC_NETWORK at it.</summary>
    internal sealed class Network : IDisposable
    {
        private readonly string file = Path.Combine(Path.GetTempPath(), "ralritec-network-" + Guid.NewGuid().ToString("N") + ".json");

        public Network(string json)
        {
            Write(json);
            Environment.SetEnvironmentVariable("RALRITEC_NETWORK", file);
        }

        public void Write(string json)
        {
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
