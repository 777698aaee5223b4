/*
 * Extends the main menu strip with a power item that follows the current receiver. Enable lets the
 * base set up its items first. The power item is then usable and shows the device's power state
 * only when a receiver exists, supports power control and is connected; otherwise it is disabled
 * and shown off. Property-change handling also runs the base first and then refreshes only the
 * power state, leaving the enabled flag to the next Enable call.
 */
using System.Windows.Forms.Design;

using CommonLibrary;

using TelvotecControls.MenuStrips;

namespace RalriTec.MenuStrips
{
   [ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.MenuStrip)]
   public class RalriTecMenuStripMain : TelvotecMenuStripMain
   {
      #region Constants

      private const string className = "RalriTecMenuStripMain";

      #endregion Constants

      #region Methods

      #region Operational Methods

      #region Constructor

      public RalriTecMenuStripMain()
      {
         string methodName = "::RalriTecMenuStripMain";
         Debugging.TRACE_EVENT(System.Diagnostics.TraceEventType.Verbose, (ushort)Debugging.EventType.ControlConstructor, className + methodName);

         InitializeComponent();
      }

      #endregion Constructor

      public override void Enable()
      {
         string methodName = "::Enable";
         Debugging.TRACE_EVENT(System.Diagnostics.TraceEventType.Verbose, (ushort)Debugging.EventType.ControlMethod, className + methodName);

         base.Enable();

         // The short-circuit || checks for null before the later reads. A connected receiver
         // without power control therefore gets a disabled, unchecked power item.
         if (base.TelvotecRx == null ||
             base.TelvotecRx.HasPowerControl == false ||
             base.TelvotecRx.ConnectionState != CommonLibrary.Devices.ConnectionStateType.Connected)
         {
            base.ToolStripMenuItemPowerEnabled = false;
            base.ToolStripMenuItemPowerState = false;
         }
         else // (TelvotecRx != null && is connected)
         {
            base.ToolStripMenuItemPowerEnabled = true;
            base.ToolStripMenuItemPowerState = base.TelvotecRx.PowerState;
         }
      }

      protected override void HandleDevicePropertyChanged()
      {
         string methodName = "::HandleDevicePropertyChanged";
         Debugging.TRACE_EVENT(System.Diagnostics.TraceEventType.Verbose, (ushort)Debugging.EventType.ControlMethod, className + methodName);

         base.HandleDevicePropertyChanged();

         // No connection check here: a receiver with power control updates the shown state even
         // while disconnected, and the item stays disabled if Enable turned it off.
         if (base.TelvotecRx == null ||
             base.TelvotecRx.HasPowerControl == false)
         {
            return;
         }

         base.ToolStripMenuItemPowerState = base.TelvotecRx.PowerState;
      }

      #endregion Operational Methods

      #region Housekeeping Methods

      #region Dispose

      protected override void Dispose(bool disposing)
      {
         // InitializeComponent always creates the container, so after construction this disposes
         // it before the base cleanup.
         if (disposing && (components != null))
         {
            components.Dispose();
         }

         base.Dispose(disposing);
      }

      #endregion Dispose

      #region Designer

      /// <summary> 
      /// Required designer variable.
      /// </summary>
      private System.ComponentModel.IContainer components;

      /// <summary> 
      /// Required method for Designer support - do not modify 
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
         this.components = new System.ComponentModel.Container();
      }

      #endregion Designer

      #endregion Housekeeping Methods

      #endregion Methods
   }
}
