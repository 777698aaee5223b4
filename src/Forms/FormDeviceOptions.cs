/*
 * Dialog that hosts one OptionsUserControl filling its main panel. It passes two settings between
 * the caller and that control: whether the application must be restarted, and the shared global
 * input event manager. The constructor only traces and builds the controls.
 */
using System.Diagnostics;
using System.Windows.Forms;
using System.ComponentModel;
using CommonLibrary;
using CommonLibrary.Utilities;
using CommonControls.Forms;
using CommonControls;
using AudioStreamerLibrary;
using RalriTec.UserControls;

namespace RalriTec.Forms
{
    /// <summary>
    /// FormDeviceOptions allows a user to modify device configuration options.
    /// </summary>
    public class FormDeviceOptions : DialogBase
    {
        #region Member Variables
        private const string className = "FormDeviceOptions";

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Created in InitializeComponent and docked to fill PanelMain; both public properties
        /// forward to it.
        /// </summary>
        private OptionsUserControl optionsUserControl;       
        #endregion Member Variables

        #region Constructor
        /// <summary>
        /// FormDeviceOptions instantiates a new instance of this class.
        /// </summary>
        public FormDeviceOptions()
        {
            // Declare the name of the new method.
            string methodName = "::FormDeviceOptions";
            Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow,
                FormDeviceOptions.className + methodName);

            // Initialize the Form Components.
            this.InitializeComponent();
        }
        #endregion Constructor

        /// <summary>
        /// Dispose is called when the class is being disposed.
        /// </summary>
        /// <param name="disposing">true if called from Dispose(), otherwise false.</param>
        protected override void Dispose(bool disposing)
        {
            // The component container is released only on an explicit Dispose; the base class is
            // disposed in both cases.
            if (disposing && ( components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Public Properties
        /// <summary>
        /// Specifies whether or not the AudioStreamerApplication has to be restarted.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool RestartApplication
        {
            get
            {
                // Returns false rather than throwing when the options control is absent.
                return this.optionsUserControl != null && this.optionsUserControl.RestartApplication;
            }
        }

        /// <summary>
        /// Specifies the shared global input event handler used for receiving alerts when a global hotkey is pressed.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public IInputEventManager GlobalInputEventManager
        {
            get
            {
                // Forwards to the options control without a null check; the constructor has
                // already created that control.
                return this.optionsUserControl.GlobalInputEventManager;
            }
            set
            {
                this.optionsUserControl.GlobalInputEventManager = value;
            }
        }        
        #endregion Public Properties

        #region Form Designer generated methods
        /// <summary>
        /// Designer setup. The dialog is resizable and the docked options control grows with it,
        /// and the title comes from StringResourceManager.
        /// </summary>
        private void InitializeComponent()
        {
            this.optionsUserControl = new RalriTec.UserControls.OptionsUserControl();
            this.PanelMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // PanelMain
            // 
            this.PanelMain.Controls.Add(this.optionsUserControl);
            this.PanelMain.Margin = new System.Windows.Forms.Padding(5);
            this.PanelMain.Size = new System.Drawing.Size(744, 466);
            // 
            // optionsUserControl
            // 
            this.optionsUserControl.BackColor = System.Drawing.Color.Transparent;
            this.optionsUserControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.optionsUserControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.optionsUserControl.Location = new System.Drawing.Point(0, 0);
            this.optionsUserControl.Margin = new System.Windows.Forms.Padding(1);
            this.optionsUserControl.Name = "optionsUserControl";
            this.optionsUserControl.Size = new System.Drawing.Size(744, 466);
            this.optionsUserControl.TabIndex = 0;
            // 
            // FormDeviceOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(744, 466);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.Margin = new System.Windows.Forms.Padding(5);
            this.Name = "FormDeviceOptions";
            this.Text = StringResourceManager.Instance.Options;
            this.PanelMain.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion Form Designer generated methods

    }
}
