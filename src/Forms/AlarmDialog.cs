/*
 * Turns the shared message dialog into an alarm with one button. Only the centred OK button stays
 * visible, relabelled from resources and returning Abort. The constructor first applies the
 * designer layout and then overwrites the message and caption. It hides the extra and cancel
 * buttons, wires the accept and cancel keys, and finally asks the base to resize. However the form
 * is closed, the result it reports is Abort.
 */
using CommonLibrary;

using CommonControls;

namespace RalriTec.Forms
{
   /// <summary>Displays a message to the user.</summary>
   public class AlarmDialog : CommonControls.Forms.MessageDialog
   {
      #region Methods

      #region Operational Methods

      #region Constructor

      public AlarmDialog(string message, string caption) :
         base(message, caption, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation)
      {
         InitializeComponent();

         this.labelMessage.Text = message;
         this.Text = caption;

         this.SuspendLayout();

         this.buttonExtra.Text = string.Empty;
         this.buttonExtra.DialogResult = System.Windows.Forms.DialogResult.Ignore;
         this.buttonExtra.Visible = false;

         this.buttonOK.Text = StringResourceManager.Instance.Abort;
         this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.Abort;
         this.buttonOK.Visible = true;
         // Centres the button across the form's outer width with integer halves: for a 480-wide
         // form and a 75-wide button, x = 240 - 37 = 203.
         this.buttonOK.Location = new System.Drawing.Point(this.Width / 2 - this.buttonOK.Width / 2, this.buttonOK.Location.Y);

         this.buttonCancel.Text = string.Empty;
         this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Ignore;
         this.buttonCancel.Visible = false;

         this.AcceptButton = this.buttonOK;
         // Escape is mapped to the hidden extra button; whatever result that gives, OnFormClosing
         // replaces it with Abort.
         this.CancelButton = this.buttonExtra;

         this.ResumeLayout(false);
         this.PerformLayout();

         // Runs after PerformLayout, so the base resize works from the finished layout with the
         // new message text.
         this.UpdateSize();
      }

      #endregion Constructor

      protected override void OnFormClosing(System.Windows.Forms.FormClosingEventArgs e)
      {
         // Set before the base call so that FormClosing handlers and the caller of ShowDialog both
         // see Abort.
         this.DialogResult = System.Windows.Forms.DialogResult.Abort;
         base.OnFormClosing(e);
      }

      #endregion Operational Methods

      #region Housekeeping

      /// <summary>Clean up any resources being used.</summary>
      /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
      protected override void Dispose(bool disposing)
      {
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
         this.panel1.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.pictureBoxImage)).BeginInit();
         this.panel2.SuspendLayout();
         this.PanelMain.SuspendLayout();
         this.SuspendLayout();

         // 
         // buttonOK
         // 
         this.buttonOK.Location = new System.Drawing.Point(203, 107);

         // 
         // buttonCancel
         // 
         this.buttonCancel.Location = new System.Drawing.Point(647, 108);

         // 
         // buttonExtra
         // 
         this.buttonExtra.Location = new System.Drawing.Point(65, 107);
         this.buttonExtra.Text = StringResourceManager.Instance.Abort;

         // 
         // checkBoxShowThisDialog
         // 
         this.checkBoxShowThisDialog.Location = new System.Drawing.Point(14, 112);

         // 
         // panel1
         // 
         this.panel1.Size = new System.Drawing.Size(477, 86);

         // 
         // labelMessage
         // 
         this.labelMessage.MaximumSize = new System.Drawing.Size(528, 1094);

         // 
         // PanelMain
         // 
         this.PanelMain.Margin = new System.Windows.Forms.Padding(7);
         this.PanelMain.Size = new System.Drawing.Size(477, 141);

         // 
         // AlarmDialog
         // 

         this.AutoScaleDimensions = new System.Drawing.SizeF(7.0F, 15.0F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;

         this.Caption = "AlarmDialog";
         this.ClientSize = new System.Drawing.Size(477, 141);
         this.Location = new System.Drawing.Point(0, 0);
         this.Margin = new System.Windows.Forms.Padding(7);
         this.MaximumSize = new System.Drawing.Size(606, 1173);
         this.Name = "AlarmDialog";
         this.Text = StringResourceManager.Instance.AlarmDialog;

         this.panel1.ResumeLayout(false);
         this.panel1.PerformLayout();
         ((System.ComponentModel.ISupportInitialize)(this.pictureBoxImage)).EndInit();
         this.panel2.ResumeLayout(false);
         this.panel2.PerformLayout();
         this.PanelMain.ResumeLayout(false);
         this.PanelMain.PerformLayout();
         this.ResumeLayout(false);
      }

      /// <summary>Required designer variable.</summary>
      private System.ComponentModel.IContainer components;

      #endregion Designer

      #endregion Methods
   }
}
