/*
 * Adds Barix audio streamer and MikroTik discovery switches and port fields to the inherited
 * network device discovery options page, and moves their values between these controls and two
 * settings stores, AudioStreamerLibrary.DataManager and RouterLibrary.DataManager. The four public
 * properties are thin wrappers over the check boxes and numeric boxes. LoadOptionSettings reads
 * the stores' default discovery settings into them. SaveOptionSettings writes the values back and
 * persists both stores. RestoreDefaultOptionSettings resets both stores and then reloads through
 * LoadOptionSettings. Failures in the extra fields are logged as trace events rather than
 * rethrown.
 */
namespace RalriTec.UserControls
{
    public class OptionDetailsRalriTecDiscoveryUserControl : CommonControls.UserControls.Options.OptionDetailsNetworkDeviceDiscoveryUserControl
    {
        /// <summary>
        /// Prefixed to every trace message from this class, and also assigned as the control's Name
        /// in InitializeComponent.
        /// </summary>
        private const string className = "OptionDetailsRalriTecDiscoveryUserControl";
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.CheckBox checkBoxMikroTikDiscovery;
        protected System.Windows.Forms.Label labelMikroTikDiscoveryPort;
        protected CommonControls.Components.TextBoxNumericInput textBoxNumericInputMikroTikDiscoveryPort;
        protected System.Windows.Forms.Label labelBarixDiscoveryPort;
        protected CommonControls.Components.TextBoxNumericInput textBoxNumericInputBarixDiscoveryPort;
        private System.Windows.Forms.CheckBox checkBoxBarixDiscovery;
        /// <summary>
        /// Holds the Barix check box, label and port box. panelMikroTikDiscovery holds the MikroTik
        /// set at the same inner positions, so the two bordered panels line up side by side.
        /// </summary>
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panelMikroTikDiscovery;

        /// <summary>
        /// These attributes, like those on the three properties below, hide the property from the
        /// designer's property grid and serialization. The designer therefore writes no value for
        /// it, and the value comes only from LoadOptionSettings or callers at run time.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public bool BarixDiscoveryEnabled
        {
            get
            {
                return checkBoxBarixDiscovery.Checked;
            }
            set
            {
                checkBoxBarixDiscovery.Checked = value;
            }
        }

        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public int BarixDiscoveryPort
        {
            get
            {
                // The numeric box holds a decimal and the cast drops any fraction. DecimalPlaces
                // is 0 and the range set in InitializeComponent is 0 to 65535, which fits in an
                // int.
                return (int)textBoxNumericInputBarixDiscoveryPort.Value;
            }
            set
            {
                textBoxNumericInputBarixDiscoveryPort.Value = value;
            }
        }

        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public bool MikroTikDiscoveryEnabled
        {
            get
            {
                return checkBoxMikroTikDiscovery.Checked;
            }
            set
            {
                checkBoxMikroTikDiscovery.Checked = value;
            }
        }

        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public int MikroTikDiscoveryPort
        {
            get
            {
                // Same decimal-to-int conversion and range as BarixDiscoveryPort.
                return (int)textBoxNumericInputMikroTikDiscoveryPort.Value;
            }
            set
            {
                textBoxNumericInputMikroTikDiscoveryPort.Value = value;
            }
        }

        /// <summary>
        /// class constructor
        /// </summary>
        public OptionDetailsRalriTecDiscoveryUserControl()
        {
            const string MethodName = "::OptionDetailsRalriTecDiscoveryUserControl";

            CommonLibrary.Debugging.TRACE_EVENT(System.Diagnostics.TraceEventType.Verbose,
                (int)ControlLibrary.OptionDetailsUserControl.MessageId.EVENT_ID_METHOD_ENTER,
                className
                + MethodName);

            // Builds both port boxes as whole-number inputs from 0 to 65535 that start at 0 until
            // LoadOptionSettings fills them. Tab order runs Barix (20 to 23), then MikroTik (30 to
            // 33), then the inherited startup options (50).
            InitializeComponent();

            // DefaultTitle is assigned in InitializeTreeNode. This line copies whatever value it
            // holds once construction reaches here into the displayed title.
            Title = DefaultTitle;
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

            // The base fields and the startup discovery options load before the try, so an
            // exception from either propagates to the caller instead of being traced here.
            base.LoadOptionSettings();

            // load startup settings
            UserControlStartupDiscoveryOptions.LoadSettings();

            try
            {
                // If any read below throws, the remaining assignments are skipped. Those controls
                // keep their earlier values, and the error is only traced.
                BarixDiscoveryEnabled = AudioStreamerLibrary.DataManager.Instance.SettingDefaultBarixDiscoveryEnabled;
                BarixDiscoveryPort = AudioStreamerLibrary.DataManager.Instance.SettingDefaultBarixDiscoveryPort;

                // The MikroTik values come from the router store, while the Barix values come from
                // the audio streamer store.
                MikroTikDiscoveryEnabled = RouterLibrary.DataManager.Instance.SettingDefaultMikroTikDiscoveryEnabled;
                MikroTikDiscoveryPort = RouterLibrary.DataManager.Instance.SettingDefaultMikroTikDiscoveryPort;
            }
            catch (System.Exception exception)
            {
                CommonLibrary.Debugging.TRACE_EVENT(System.Diagnostics.TraceEventType.Error,
                    (int)ControlLibrary.OptionDetailsUserControl.MessageId.ERROR_STRING,
                    className
                    + MethodName + ": Error loading option settings: " + exception.ToString());
            }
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

            // As in LoadOptionSettings, the base and startup settings are saved outside the try,
            // so their failures propagate to the caller.
            base.SaveOptionSettings();

            // save startup settings
            UserControlStartupDiscoveryOptions.SaveSettings();

            try
            {
                // The four assignments come before the Save calls so that each store persists what
                // the controls currently show. An exception at any step skips every step after it.
                AudioStreamerLibrary.DataManager.Instance.SettingDefaultBarixDiscoveryEnabled = BarixDiscoveryEnabled;
                AudioStreamerLibrary.DataManager.Instance.SettingDefaultBarixDiscoveryPort = BarixDiscoveryPort;

                RouterLibrary.DataManager.Instance.SettingDefaultMikroTikDiscoveryEnabled = MikroTikDiscoveryEnabled;
                RouterLibrary.DataManager.Instance.SettingDefaultMikroTikDiscoveryPort = MikroTikDiscoveryPort;

                AudioStreamerLibrary.DataManager.Instance.Save();
                RouterLibrary.DataManager.Instance.Save();
            }
            catch (System.Exception exception)
            {
                CommonLibrary.Debugging.TRACE_EVENT(System.Diagnostics.TraceEventType.Error,
                    (int)ControlLibrary.OptionDetailsUserControl.MessageId.ERROR_STRING,
                    className
                    + MethodName + ": Error saving option settings: " + exception.ToString());
            }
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

            try
            {
                // Both stores are reset before the reload, so the controls then show the values
                // the stores hold after reset.
                AudioStreamerLibrary.DataManager.Instance.Reset();
                RouterLibrary.DataManager.Instance.Reset();

                // LoadOptionSettings also reloads the base and startup discovery settings. Because
                // it runs inside this try, any exception it lets through is caught and traced
                // here.
                LoadOptionSettings();
            }
            catch (System.Exception exception)
            {
                CommonLibrary.Debugging.TRACE_EVENT(System.Diagnostics.TraceEventType.Error,
                    (int)ControlLibrary.OptionDetailsUserControl.MessageId.ERROR_STRING,
                    className
                    + MethodName + ": Error restoring default option settings: " + exception.ToString());
            }
        }

        /// <summary>
        /// Initialize Treeview node
        /// </summary>
        ///<remarks>
        ///Overrides method in the OptionDetailsUserControl class
        ///</remarks>
        protected override void InitializeTreeNode()
        {
            const string MethodName = "::InitializeTreeNode";

            CommonLibrary.Debugging.TRACE_EVENT(System.Diagnostics.TraceEventType.Verbose,
                (int)ControlLibrary.OptionDetailsUserControl.MessageId.EVENT_ID_METHOD_ENTER,
                className + MethodName);

            // The localized discovery string becomes the default title, the tree node text and the
            // displayed title, so all three match.
            DefaultTitle = CommonControls.StringResourceManager.Instance.Discovery;

            TreeNodeDetails = new System.Windows.Forms.TreeNode(DefaultTitle);
            // Name gives the node a fixed key for TreeNodeCollection lookups that does not depend
            // on the localized text.
            TreeNodeDetails.Name = "treeNodeDiscovery";
            TreeNodeDetails.Text = DefaultTitle;

            Title = DefaultTitle;
        }

        /// <summary>
        /// Dispose of resources
        /// </summary>
        /// <param name="disposing">true to release managed resources</param>
        protected override void Dispose(bool disposing)
        {
            // components is disposed only on the explicit Dispose path, not from a finalizer.
            // base.Dispose runs in both cases.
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
            this.checkBoxMikroTikDiscovery = new System.Windows.Forms.CheckBox();
            this.labelMikroTikDiscoveryPort = new System.Windows.Forms.Label();
            this.textBoxNumericInputMikroTikDiscoveryPort = new CommonControls.Components.TextBoxNumericInput();
            this.labelBarixDiscoveryPort = new System.Windows.Forms.Label();
            this.textBoxNumericInputBarixDiscoveryPort = new CommonControls.Components.TextBoxNumericInput();
            this.checkBoxBarixDiscovery = new System.Windows.Forms.CheckBox();
            this.panelMikroTikDiscovery = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.PanelMain.SuspendLayout();
            this.panelMikroTikDiscovery.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // LabelDiscoveryResponseWaitTime
            // 
            this.LabelDiscoveryResponseWaitTime.TabIndex = 1;
            // 
            // TextBoxNumericInputDiscoveryResponseWaitTime
            // 
            this.TextBoxNumericInputDiscoveryResponseWaitTime.Margin = new System.Windows.Forms.Padding(4);
            this.TextBoxNumericInputDiscoveryResponseWaitTime.TabIndex = 2;
            this.TextBoxNumericInputDiscoveryResponseWaitTime.Value = new decimal(new int[] {
            4000,
            0,
            0,
            0});
            // 
            // UserControlStartupDiscoveryOptions
            // 
            this.UserControlStartupDiscoveryOptions.TabIndex = 50;
            // 
            // PanelMain
            // 
            this.PanelMain.Controls.Add(this.panel1);
            this.PanelMain.Controls.Add(this.panelMikroTikDiscovery);
            this.PanelMain.Controls.SetChildIndex(this.panelMikroTikDiscovery, 0);
            this.PanelMain.Controls.SetChildIndex(this.panel1, 0);
            this.PanelMain.Controls.SetChildIndex(this.UserControlStartupDiscoveryOptions, 0);
            this.PanelMain.Controls.SetChildIndex(this.TextBoxNumericInputDiscoveryResponseWaitTime, 0);
            this.PanelMain.Controls.SetChildIndex(this.LabelDiscoveryResponseWaitTime, 0);
            // 
            // checkBoxMikroTikDiscovery
            // 
            this.checkBoxMikroTikDiscovery.AutoSize = true;
            this.checkBoxMikroTikDiscovery.Location = new System.Drawing.Point(3, 10);
            this.checkBoxMikroTikDiscovery.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
            this.checkBoxMikroTikDiscovery.Name = "checkBoxMikroTikDiscovery";
            this.checkBoxMikroTikDiscovery.Size = new System.Drawing.Size(124, 17);
            this.checkBoxMikroTikDiscovery.TabIndex = 31;
            this.checkBoxMikroTikDiscovery.Text = "Search for MikroTiks";
            this.checkBoxMikroTikDiscovery.UseVisualStyleBackColor = true;
            // 
            // labelMikroTikDiscoveryPort
            // 
            this.labelMikroTikDiscoveryPort.AutoSize = true;
            this.labelMikroTikDiscoveryPort.Location = new System.Drawing.Point(0, 36);
            this.labelMikroTikDiscoveryPort.Name = "labelMikroTikDiscoveryPort";
            this.labelMikroTikDiscoveryPort.Size = new System.Drawing.Size(120, 13);
            this.labelMikroTikDiscoveryPort.TabIndex = 32;
            this.labelMikroTikDiscoveryPort.Text = "MikroTik Discovery Port";
            // 
            // textBoxNumericInputMikroTikDiscoveryPort
            // 
            this.textBoxNumericInputMikroTikDiscoveryPort.DecimalPlaces = 0;
            this.textBoxNumericInputMikroTikDiscoveryPort.Location = new System.Drawing.Point(126, 33);
            this.textBoxNumericInputMikroTikDiscoveryPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.textBoxNumericInputMikroTikDiscoveryPort.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.textBoxNumericInputMikroTikDiscoveryPort.Name = "textBoxNumericInputMikroTikDiscoveryPort";
            this.textBoxNumericInputMikroTikDiscoveryPort.Size = new System.Drawing.Size(45, 20);
            this.textBoxNumericInputMikroTikDiscoveryPort.TabIndex = 33;
            this.textBoxNumericInputMikroTikDiscoveryPort.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxNumericInputMikroTikDiscoveryPort.Units = "";
            this.textBoxNumericInputMikroTikDiscoveryPort.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // labelBarixDiscoveryPort
            // 
            this.labelBarixDiscoveryPort.AutoSize = true;
            this.labelBarixDiscoveryPort.Location = new System.Drawing.Point(0, 36);
            this.labelBarixDiscoveryPort.Name = "labelBarixDiscoveryPort";
            this.labelBarixDiscoveryPort.Size = new System.Drawing.Size(102, 13);
            this.labelBarixDiscoveryPort.TabIndex = 22;
            this.labelBarixDiscoveryPort.Text = "Barix Discovery Port";
            // 
            // textBoxNumericInputBarixDiscoveryPort
            // 
            this.textBoxNumericInputBarixDiscoveryPort.DecimalPlaces = 0;
            this.textBoxNumericInputBarixDiscoveryPort.Location = new System.Drawing.Point(126, 33);
            this.textBoxNumericInputBarixDiscoveryPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.textBoxNumericInputBarixDiscoveryPort.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.textBoxNumericInputBarixDiscoveryPort.Name = "textBoxNumericInputBarixDiscoveryPort";
            this.textBoxNumericInputBarixDiscoveryPort.Size = new System.Drawing.Size(45, 20);
            this.textBoxNumericInputBarixDiscoveryPort.TabIndex = 23;
            this.textBoxNumericInputBarixDiscoveryPort.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxNumericInputBarixDiscoveryPort.Units = "";
            this.textBoxNumericInputBarixDiscoveryPort.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // checkBoxBarixDiscovery
            // 
            this.checkBoxBarixDiscovery.AutoSize = true;
            this.checkBoxBarixDiscovery.Location = new System.Drawing.Point(3, 10);
            this.checkBoxBarixDiscovery.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
            this.checkBoxBarixDiscovery.Name = "checkBoxBarixDiscovery";
            this.checkBoxBarixDiscovery.Size = new System.Drawing.Size(178, 17);
            this.checkBoxBarixDiscovery.TabIndex = 21;
            this.checkBoxBarixDiscovery.Text = "Search for Barix audio streamers";
            this.checkBoxBarixDiscovery.UseVisualStyleBackColor = true;
            // 
            // panelMikroTikDiscovery
            // 
            this.panelMikroTikDiscovery.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelMikroTikDiscovery.Controls.Add(this.checkBoxMikroTikDiscovery);
            this.panelMikroTikDiscovery.Controls.Add(this.textBoxNumericInputMikroTikDiscoveryPort);
            this.panelMikroTikDiscovery.Controls.Add(this.labelMikroTikDiscoveryPort);
            this.panelMikroTikDiscovery.Location = new System.Drawing.Point(249, 61);
            this.panelMikroTikDiscovery.Name = "panelMikroTikDiscovery";
            this.panelMikroTikDiscovery.Size = new System.Drawing.Size(178, 59);
            this.panelMikroTikDiscovery.TabIndex = 30;
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.checkBoxBarixDiscovery);
            this.panel1.Controls.Add(this.textBoxNumericInputBarixDiscoveryPort);
            this.panel1.Controls.Add(this.labelBarixDiscoveryPort);
            this.panel1.Location = new System.Drawing.Point(28, 61);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(178, 59);
            this.panel1.TabIndex = 20;
            // 
            // OptionDetailsRalriTecDiscoveryUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Name = className;
            this.PanelMain.ResumeLayout(false);
            this.PanelMain.PerformLayout();
            this.panelMikroTikDiscovery.ResumeLayout(false);
            this.panelMikroTikDiscovery.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
