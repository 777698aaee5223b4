/*
 * Main picks one of two top-level forms. When command-line arguments are present, it hands them to
 * a scheduler form and runs it with no single-instance check. Otherwise a named mutex guards the
 * selector form, and if the mutex already exists, restoreProcess asks the user whether to switch
 * to the running copy. The mutex is held until the selector's message loop returns and is disposed
 * in the finally block. Any exception is written to the trace as critical and is not rethrown.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Threading;
using System.Runtime.InteropServices;

using CommonControls.Forms;

using CommonLibrary;

using RalriTec.Forms;

namespace RalriTec
{
  static class Program
  {
    /// <summary>
    /// Win32 imports used only by restoreProcess to un-minimize another instance's main window and
    /// bring it to the front.
    /// </summary>
    [DllImport("user32.dll")]
    static extern bool SetForegroundWindow(IntPtr hWnd);
    [DllImport("user32.dll")]
    static extern bool ShowWindowAsync(IntPtr hWnd, int nCmdShow);
    [DllImport("user32.dll")]
    static extern bool IsIconic(IntPtr hWnd);

    /// <summary>
    /// The main entry point for the application.
    /// </summary>
    [STAThread]
    static void Main(String[] args)
    {
      String routine = "Main()";
      Debugging.TRACE_EVENT(System.Diagnostics.TraceEventType.Verbose, (int)Debugging.TraceId.TRACE_FUNCTION_START, routine);

      Mutex formMutex = null;
      try
      {
        Application.EnableVisualStyles();
        Application.SetCompatibleTextRenderingDefault(false);

        // spawn a scheduler form
        if (args.Length > 0)
        {
          // This path returns before any mutex is created, so scheduler instances can run
          // alongside each other and alongside a selector.
          using (RalriTecFormScheduler form = new RalriTecFormScheduler())
          {
            Debugging.TRACE_EVENT(TraceEventType.Start, (int)Debugging.TraceId.TRACE_START,
              routine + ": RalriTecFormScheduler Starting " + DateTime.Now.ToLongDateString() + " " + DateTime.Now.ToLongTimeString());
            form.SetCommandLineArguments(args);
            Application.Run(form);
          }
          return;
        }

        // make sure only single instance of the application is running
        bool createdNew = true;
        string mutexName = "RalriTecFormSelector";
        // With initiallyOwned true, this thread owns the mutex only when createdNew comes back
        // true; false means another process already created a mutex with this name.
        formMutex = new Mutex(true, mutexName, out createdNew);
        if (createdNew == false)
        {
          Debugging.TRACE_EVENT(System.Diagnostics.TraceEventType.Warning, (int)Debugging.TraceId.TRACE_WARNING,
            routine + ": Mutex already exists: " + mutexName);
          // If the user declines, or no other process is found, control falls through and a second
          // selector starts anyway.
          if (restoreProcess() == true)
          {
            return;
          }
        }

        // spawn a selector form
        Debugging.TRACE_EVENT(TraceEventType.Start, (int)Debugging.TraceId.TRACE_START,
          routine + ": RalriTecFormSelector Starting " + DateTime.Now.ToLongDateString() + " " + DateTime.Now.ToLongTimeString());
        Application.Run(new RalriTecFormSelector());

        // Keeps the mutex object reachable until Application.Run returns, so it cannot be
        // collected and its handle closed while the selector is still open.
        GC.KeepAlive(formMutex);
      }

      catch (Exception ex)
      {
        // Builds one log string from the full exception text, the message when it is not empty,
        // and any inner exception.
        string errorString = "Main()\n\n" + ex.ToString();
        if (ex.Message.Equals("") == false)
        {
          errorString += "\n" + ex.Message;
        }
        if (ex.InnerException != null)
        {
          errorString += "\n" + ex.InnerException.ToString();
        }
        Debugging.TRACE_EVENT(System.Diagnostics.TraceEventType.Critical, (int)Debugging.TraceId.TRACE_CRITICAL,
          routine + ": Critical Error: " + errorString);
      }
      finally
      {
        // formMutex is still null on the scheduler path and when an exception is thrown before the
        // mutex is created, so the null check is needed before disposing.
        if (formMutex != null)
        {
          formMutex.Dispose();
          formMutex = null;
        }
        Debugging.TRACE_EVENT(System.Diagnostics.TraceEventType.Stop, (int)Debugging.TraceId.TRACE_STOP,
          routine + ": Application Exiting " + DateTime.Now.ToLongDateString() + " " + DateTime.Now.ToLongTimeString() + System.Environment.NewLine);
      }
    }

    #region Helpers
    /// <summary>
    /// Returns true only when the user answers Yes and another process with the same name is found
    /// and brought forward. Returning false tells Main to start a new selector.
    /// </summary>
    private static bool restoreProcess()
    {
      String routine = "restoreProcess()";
      Debugging.TRACE_EVENT(TraceEventType.Verbose, (int)Debugging.TraceId.TRACE_FUNCTION_START, routine);

      // get a reference to the current process
      Process currentProcess = Process.GetCurrentProcess();
      string name = currentProcess.ProcessName;
      // Under the Visual Studio hosting process the name carries a suffix, for example
      // "RalriTec.vshost" becomes "RalriTec", so the lookup by name can also find a normally
      // launched copy.
      if (name.Contains(".vshost") == true)
      {
        name = name.Remove(name.IndexOf(".vshost")); // remove '.vshost'
      }

      // display a dialog asking if user wants to bring running process to the foreground
      string message = "Another instance of " + name + " is running. Would you like to switch to that process?";
      string caption = name + " Is Already Running";
      MessageBoxIcon icon = MessageBoxIcon.Asterisk;
      MessageBoxButtons buttons = MessageBoxButtons.YesNo;
      Form form = new MessageDialog(message, caption, buttons, icon);
      form.StartPosition = FormStartPosition.CenterScreen;
      DialogResult result = form.ShowDialog();
      if (result != DialogResult.Yes)
      {
        // allow a second instance to be launched
        Debugging.TRACE_EVENT(System.Diagnostics.TraceEventType.Warning, (int)Debugging.TraceId.TRACE_WARNING,
          routine + ": User elected to create new process.");
        return false;
      }

      // iterate through the other processes 
      Process[] processes = Process.GetProcessesByName(name);
      // The name lookup also returns this process, so its Id is skipped, and only the first other
      // match is restored.
      for (int i = 0; i < processes.Length; i++)
      {
        if (processes[i].Id != currentProcess.Id)
        {
          // restore the first instance found if it is minimized
          IntPtr windowHandle = processes[i].MainWindowHandle;
          if (IsIconic(windowHandle))
          {
            // The window is restored only when it is minimized, and ShowWindowAsync does not wait
            // for the other process to respond.
            ShowWindowAsync(windowHandle, 9);
          }
          // bring the first instance found to the foreground
          SetForegroundWindow(windowHandle);
          Debugging.TRACE_EVENT(System.Diagnostics.TraceEventType.Warning, (int)Debugging.TraceId.TRACE_WARNING,
            routine + ": User elected to switch to existing process.");
          return true;
        }
      }
      // Reached when the user chose Yes but no other process has this name, for example because it
      // exited while the dialog was open.
      Debugging.TRACE_EVENT(System.Diagnostics.TraceEventType.Warning, (int)Debugging.TraceId.TRACE_WARNING,
        routine + ": User elected to switch to existing process, but process not found.");
      return false;
    }
    #endregion Helpers
  }
}
