/*
 * Hosts a scheduler control filling the form's main panel and gives it a device group manager that
 * the form creates, fills and owns. The constructor loads the manager's device list, hands the
 * manager to the scheduler, then has the scheduler load its option settings.
 * SetCommandLineArguments is called after construction to point the scheduler at a remote endpoint
 * read from the arguments. Dispose releases the manager together with the form.
 */
using System;
using System.Diagnostics;
using System.Globalization;

using CommonControls.Forms;

using CommonLibrary;
using CommonLibrary.BaseTypes;

using RalriTec.UserControls;

namespace RalriTec.Forms
{
   /// <summary>
   /// Hosts the scheduler for the device whose audio streamer is at the endpoint given on the command line.
   /// </summary>
   public class RalriTecFormScheduler : FormBase
   {
      #region Constants

      private const string className = "RalriTecFormScheduler";

      #endregion Constants

      #region Constructor

      public RalriTecFormScheduler()
      {
         string methodName = "::RalriTecFormScheduler";
         Debugging.TRACE_EVENT(TraceEventType.Verbose, (int)Debugging.TraceId.TRACE_FUNCTION_START, className + methodName);

         InitializeComponent();

         // The form owns this manager and disposes it in Dispose; its list is loaded before the
         // scheduler receives it.
         deviceManager = new RalriTecGroupManager();
         deviceManager.LoadDeviceList();
         ralriTecManagerScheduler.DeviceManager = deviceManager;
         ralriTecManagerScheduler.LoadOptionSettings();
      }

      #endregion Constructor

      #region Methods

      /// <summary>
      /// Selects the device whose audio streamer is at the endpoint in the arguments: ip-address stream-port.
      /// </summary>
      /// <param name="args">The command line arguments.</param>
      public void SetCommandLineArguments(string[] args)
      {
         string methodName = "::SetCommandLineArguments";
         Debugging.TRACE_EVENT(TraceEventType.Verbose, (int)Debugging.TraceId.TRACE_FUNCTION_START, className + methodName);

         try
         {
            ralriTecManagerScheduler.RemoteEndPoint = new NetworkDeviceEndPoint(args[0], int.Parse(args[1], CultureInfo.InvariantCulture));
         }
         catch (Exception ex)
         {
            // On any failure RemoteEndPoint keeps its previous value; the error is traced and
            // shown with the usage text, not rethrown.
            Debugging.TRACE_EVENT(TraceEventType.Error, (int)Debugging.TraceId.TRACE_ERROR, className + methodName + ": " + ex.Message);
            ShowErrorDialog("Usage: RalriTec <ip-address> <stream-port>" + Environment.NewLine + ex.Message);
         }
      }

      #endregion Methods

      #region Housekeeping

      protected override void Dispose(bool disposing)
      {
         if (disposing)
         {
            // Only an explicit dispose releases the owned manager; the finalizer path leaves it
            // alone.
            deviceManager.Dispose();
         }

         base.Dispose(disposing);
      }

      #endregion Housekeeping

      #region Designer

      private void InitializeComponent()
      {
         this.ralriTecManagerScheduler = new RalriTec.UserControls.RalriTecManagerScheduler();
         this.PanelMain.SuspendLayout();
         this.SuspendLayout();

         this.PanelMain.Controls.Add(this.ralriTecManagerScheduler);

         // 
         // ralriTecManagerScheduler
         // 
         this.ralriTecManagerScheduler.Dock = System.Windows.Forms.DockStyle.Fill;
         this.ralriTecManagerScheduler.Name = "ralriTecManagerScheduler";

         // 
         // RalriTecFormScheduler
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.ClientSize = new System.Drawing.Size(288, 43);
         this.Name = className;
         this.Text = CommonControls.StringResourceManager.Instance.RalriTec;

         this.PanelMain.ResumeLayout(false);
         this.ResumeLayout(false);
      }

      private RalriTecManagerScheduler ralriTecManagerScheduler;
      private RalriTecGroupManager deviceManager;

      #endregion Designer
   }
}
