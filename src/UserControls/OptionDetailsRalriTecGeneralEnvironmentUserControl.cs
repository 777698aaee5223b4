/*
 * Provides the general environment options page, behaving like its AudioStreamerControls base
 * except for its own control name and tracing. Each load, save and restore override records a
 * verbose method-enter trace event and then delegates entirely to the base implementation, so all
 * settings handling lives in the base class.
 */
namespace RalriTec.UserControls
{
    public class OptionDetailsRalriTecGeneralEnvironmentUserControl : AudioStreamerControls.UserControls.Options.OptionDetailsGeneralEnvironmentUserControl
    {
        /// <summary>
        /// Prefixed to every trace message from this class and assigned as the control's Name in
        /// InitializeComponent.
        /// </summary>
        private const string className = "OptionDetailsRalriTecGeneralEnvironmentUserControl";
        private System.ComponentModel.IContainer components = null;
        
        /// <summary>
        /// class constructor
        /// </summary>
        public OptionDetailsRalriTecGeneralEnvironmentUserControl()
        {
            const string MethodName = "::OptionDetailsRalriTecGeneralEnvironmentUserControl";

            CommonLibrary.Debugging.TRACE_EVENT(System.Diagnostics.TraceEventType.Verbose,
                (int)ControlLibrary.OptionDetailsUserControl.MessageId.EVENT_ID_METHOD_ENTER,
                className
                + MethodName);

            // InitializeComponent only suspends layout, sets the autoscale dimensions of 6 by 13
            // and the Name, then resumes layout. Every visible control comes from the base class.
            InitializeComponent();
        }

        /// <summary>
        /// Load option settings
        /// </summary>
        ///<remarks>
        ///Overrides method in the OptionDetailsUserControl class
        ///</remarks>
        public override void LoadOptionSettings()
        {
            const string MethodName = "::LoadOptionSettings";

            CommonLibrary.Debugging.TRACE_EVENT(System.Diagnostics.TraceEventType.Verbose,
                (int)ControlLibrary.OptionDetailsUserControl.MessageId.EVENT_ID_METHOD_ENTER,
                className
                + MethodName);

            // This page has no settings of its own, so the base reads everything.
            base.LoadOptionSettings();
        }

        /// <summary>
        /// Save option settings
        /// </summary>
        ///<remarks>
        ///Overrides method in the OptionDetailsUserControl class
        ///</remarks>
        public override void SaveOptionSettings()
        {
            const string MethodName = "::SaveOptionSettings";

            CommonLibrary.Debugging.TRACE_EVENT(System.Diagnostics.TraceEventType.Verbose,
                (int)ControlLibrary.OptionDetailsUserControl.MessageId.EVENT_ID_METHOD_ENTER,
                className
                + MethodName);

            // Persisting is likewise left wholly to the base.
            base.SaveOptionSettings();
        }

        /// <summary>
        /// Restore default option settings
        /// </summary>
        ///<remarks>
        ///Overrides method in the OptionDetailsUserControl class
        ///</remarks>
        public override void RestoreDefaultOptionSettings()
        {
            const string MethodName = "::RestoreDefaultOptionSettings";

            CommonLibrary.Debugging.TRACE_EVENT(System.Diagnostics.TraceEventType.Verbose,
                (int)ControlLibrary.OptionDetailsUserControl.MessageId.EVENT_ID_METHOD_ENTER,
                className
                + MethodName);

            // Restoring defaults is left entirely to the base, unlike the discovery page, which
            // resets its stores and reloads itself.
            base.RestoreDefaultOptionSettings();
        }

        /// <summary>
        /// Dispose of resources
        /// </summary>
        /// <param name="disposing">true to release managed resources</param>
        protected override void Dispose(bool disposing)
        {
            // components is released only on the explicit Dispose path, and base.Dispose always
            // runs afterwards.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Managed resource initializations
        /// </summary>
        private void InitializeComponent()
        {
            this.PanelMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // OptionDetailsRalriTecGeneralEnvironmentUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Name = className;
            this.PanelMain.ResumeLayout(false);
            this.PanelMain.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
