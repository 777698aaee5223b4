/*
 * Shows a dialog whose main panel is filled by a single about control, with the window title taken
 * from the shared string resources. The constructor logs a verbose trace and then builds the
 * layout. Disposal releases the designer container, if one exists, before the base dialog's own
 * cleanup.
 */
using CommonLibrary;

using CommonControls;

namespace RalriTec.Forms
{
   /// <summary>Displays version information and copyright.</summary>
   public class AboutBox : CommonControls.Forms.DialogBase
   {
      #region Constants

      /// <summary>
      /// Prefixes every trace message from this class and also becomes the form's Name.
      /// </summary>
      private const string className = "AboutBox";

      #endregion Constants

      #region Method

      #region Constructor

      public AboutBox()
      {
         string methodName = "::AboutBox";
         Debugging.TRACE_EVENT(System.Diagnostics.TraceEventType.Verbose, (ushort)Debugging.EventType.ControlConstructor, className + methodName);

         InitializeComponent();
      }

      #endregion Constructor

      #region Housekeeping

      /// <summary>Clean up any resources being used.</summary>
      /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
      protected override void Dispose(bool disposing)
      {
         // The null check matters because InitializeComponent here never creates the container.
         if (disposing && (components != null))
         {
            components.Dispose();
         }

         base.Dispose(disposing);
      }

      #endregion Housekeeping

      #region Designer

      private void InitializeComponent()
      {
         this.userControlAboutRalriTec = new RalriTec.UserControls.UserControlAboutRalriTec();
         this.PanelMain.SuspendLayout();
         this.SuspendLayout();

         this.PanelMain.Controls.Add(this.userControlAboutRalriTec);
         this.PanelMain.Size = new System.Drawing.Size(446, 289);

         // 
         // userControlAboutRalriTec
         // 
         this.userControlAboutRalriTec.BackColor = System.Drawing.Color.Transparent;
         this.userControlAboutRalriTec.Dock = System.Windows.Forms.DockStyle.Fill;
         this.userControlAboutRalriTec.Location = new System.Drawing.Point(0, 0);
         this.userControlAboutRalriTec.Margin = new System.Windows.Forms.Padding(1);
         this.userControlAboutRalriTec.Name = "userControlAboutRalriTec";
         this.userControlAboutRalriTec.Size = new System.Drawing.Size(446, 289);
         this.userControlAboutRalriTec.TabIndex = 0;

         // 
         // AboutBox
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.ClientSize = new System.Drawing.Size(446, 289);
         this.Name = className;
         this.Text = StringResourceManager.Instance.AboutRalriTec;

         this.PanelMain.ResumeLayout(false);
         this.ResumeLayout(false);
      }

      /// <summary>Required designer variable.</summary>
      private System.ComponentModel.IContainer components;

      private RalriTec.UserControls.UserControlAboutRalriTec userControlAboutRalriTec;

      #endregion Designer

      #endregion Methods
   }
}
