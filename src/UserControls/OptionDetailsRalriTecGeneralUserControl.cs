/*
 * Options page for the device's general settings, extending the shared device options page with a
 * connect-on-startup flag, a multicast TTL, a maximum volume limit and the audio-stream
 * termination options. Load, save and restore each call the base page and the embedded
 * termination-options control, then move values between the controls and several settings stores:
 * application Settings, the CommonLibrary store and the volume limits held separately by three
 * library DataManagers. The volume limit is read-only until an operator passes the login dialog
 * via the Change button.
 */
using AudioAmplifierLibrary;
using AudioStreamerLibrary;
using CommonLibrary;
using CommonControls.Forms;
using TelvotecControls.UserControls;
using MassNotificationLibrary;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using TelvotecControls.Properties;

namespace RalriTec.UserControls
{
    public class OptionDetailsRalriTecGeneralUserControl : CommonControls.UserControls.Options.OptionDetailsDeviceGeneralUserControl
    {
        /// <summary>
        /// Prefixed to every trace message so log lines from this control can be told apart.
        /// </summary>
        private const string className = "OptionDetailsRalriTecGeneralUserControl";

        #region DesignerGenerated

        private IContainer components;
        private CheckBox checkBoxConnectOnStartup;
        private UserControlTerminateAudioStreamOptions userControlTerminateAudioStreamOptions;
        private CommonControls.Components.TextBoxNumericInput textBoxNumericInputMulticastTtl;
        private System.Windows.Forms.Label labelMulticastTtl;
        private CommonControls.Components.TextBoxNumericInput textBoxNumericInputVolumeLimit;
        private System.Windows.Forms.Label labelVolumeLimit;
        private System.Windows.Forms.Button buttonChange;

        #endregion /DesignerGenerated

        #region Properties

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool ConnectOnStartup
        {
            get
            {
                // Returns false instead of throwing when the checkbox has not been created, for
                // example if the getter is reached before InitializeComponent runs.
                if (this.checkBoxConnectOnStartup == null)
                    return false;

                return this.checkBoxConnectOnStartup.Checked;
            }
            set
            {
                if (this.checkBoxConnectOnStartup == null)
                    return;

                this.checkBoxConnectOnStartup.Checked = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public int MulticastTtl
        {
            // The designer bounds this input to 1–255 with no decimal places, so the cast to int
            // normally loses nothing.
            get { return (int)this.textBoxNumericInputMulticastTtl.Value; }
            set { this.textBoxNumericInputMulticastTtl.Value = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public int MaximumVolumePercentage
        {
            // Bounded to 0–100 by the designer; the cast truncates any fraction.
            get { return (int)this.textBoxNumericInputVolumeLimit.Value; }
            set { this.textBoxNumericInputVolumeLimit.Value = value; }
        }

        #endregion /Properties

        #region Constructors

        public OptionDetailsRalriTecGeneralUserControl()
        {
            var funcName = "::OptionDetailsRalriTecGeneralUserControl";
            Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + funcName);
            InitializeComponent();
        }

        #endregion /Constructors

        #region Base Class Methods

        public override void LoadOptionSettings()
        {
            var funcName = "::LoadOptionSettings";
            Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + funcName);
            // Base settings and the termination options are loaded outside the try block, so
            // exceptions from them reach the caller instead of being logged.
            base.LoadOptionSettings();

            // TerminateAudioStream Options
            this.userControlTerminateAudioStreamOptions.LoadSettings();

            try
            {
                this.ConnectOnStartup = Settings.Default.SettingConnectOnStartup;
                this.MulticastTtl = CommonLibrary.DataManager.Instance.SettingMulticastTimeToLive;
                // Shows the larger of two library limits, so if one holds 70 and the other 85 the
                // field shows 85. The AudioAmplifierLibrary limit is not read here.
                this.MaximumVolumePercentage = Math.Max(AudioStreamerLibrary.DataManager.Instance.SettingDefaultVolumePercentageLimit, MassNotificationLibrary.DataManager.Instance.SettingDefaultVolumePercentageLimit);
            }
            catch (Exception ex)
            {
                Debugging.TRACE_EVENT(TraceEventType.Error, Debugging.TraceEventId.Exception, className + funcName + ": Error loading option settings: " + ex.ToString());
            }
        }
        public override void SaveOptionSettings()
        {
            var funcName = "::SaveOptionSettings";
            Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + funcName);
            // One try block covers every step, so an exception, for example from
            // Settings.Default.Save, skips all later steps, including the volume-limit writes.
            try
            {
                // The TTL is written to the CommonLibrary store before the base save runs.
                CommonLibrary.DataManager.Instance.SettingMulticastTimeToLive = this.MulticastTtl;
                base.SaveOptionSettings();

                // TerminateAudioStream Options
                this.userControlTerminateAudioStreamOptions.SaveSettings();

                Settings.Default.SettingConnectOnStartup = this.ConnectOnStartup;
                Settings.Default.Save();

                // Each library is written and saved only when its stored limit differs from the
                // field, so an unchanged limit causes no Save call; after this block all three
                // hold the same value.
                if (AudioAmplifierLibrary.DataManager.Instance.SettingDefaultVolumePercentageLimit != this.MaximumVolumePercentage)
                {
                    AudioAmplifierLibrary.DataManager.Instance.SettingDefaultVolumePercentageLimit = this.MaximumVolumePercentage;
                    AudioAmplifierLibrary.DataManager.Instance.Save();
                }

                if (AudioStreamerLibrary.DataManager.Instance.SettingDefaultVolumePercentageLimit != this.MaximumVolumePercentage)
                {
                    AudioStreamerLibrary.DataManager.Instance.SettingDefaultVolumePercentageLimit = this.MaximumVolumePercentage;
                    AudioStreamerLibrary.DataManager.Instance.Save();
                }

                if (MassNotificationLibrary.DataManager.Instance.SettingDefaultVolumePercentageLimit != this.MaximumVolumePercentage)
                {
                    MassNotificationLibrary.DataManager.Instance.SettingDefaultVolumePercentageLimit = this.MaximumVolumePercentage;
                    MassNotificationLibrary.DataManager.Instance.Save();
                }
            }
            catch (Exception ex)
            {
                Debugging.TRACE_EVENT(TraceEventType.Error, Debugging.TraceEventId.Exception, className + funcName + ": Error saving option settings: " + ex.ToString());
            }
        }
        /// <summary>
        /// Resets the termination options, application Settings and the three library stores, then
        /// the base page. It does not itself reload the controls from the reset values.
        /// </summary>
        public override void RestoreDefaultOptionSettings()
        {
            var funcName = "::RestoreDefaultOptionSettings";
            Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + funcName);

            // TerminateAudioStream Options
            this.userControlTerminateAudioStreamOptions.RestoreDefaultOptionSettings();

            try
            {
                // Settings.Default.Reset is a standard .NET settings call that returns
                // Settings.Default to its default values.
                Settings.Default.Reset();

                AudioAmplifierLibrary.DataManager.Instance.Reset();
                AudioStreamerLibrary.DataManager.Instance.Reset();
                MassNotificationLibrary.DataManager.Instance.Reset();
            }
            catch (Exception ex)
            {
                Debugging.TRACE_EVENT(TraceEventType.Error, Debugging.TraceEventId.Exception, className + funcName + ": Error restoring default option settings: " + ex.ToString());
            }

            // Placed after the try block, so the base defaults are restored even if one of the
            // resets above throws.
            base.RestoreDefaultOptionSettings();
        }

        #endregion /Base Class Methods

        #region EventHandlers
        private void buttonChange_Click(object sender, EventArgs e)
        {
            var funcName = "::buttonChange_Click";
            Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + funcName);

            DialogLogin dialogLogin = new DialogLogin();
            // Unlocks only when the dialog returns OK and also reports a valid login; cancelling
            // or failing leaves the field read-only.
            if (dialogLogin.ShowDialog() == DialogResult.OK &&
                dialogLogin.ValidLogin)
            {
                Debugging.TRACE_EVENT(TraceEventType.Information, Debugging.TraceEventId.UserAction, className + funcName + ": Login succeeded!");
                this.textBoxNumericInputVolumeLimit.ReadOnly = false;
                // Disabling the button makes the unlock a one-time action; nothing in this control
                // sets the field back to read-only.
                buttonChange.Enabled = false;
            }
        }

        #endregion /EventHandlers

        #region Designer

        /// <summary>
        /// Disposes the designer container only on an explicit dispose, not from a finalizer, then
        /// lets the base dispose the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Creates the extra controls, adjusts positions and defaults of controls inherited from
        /// the base page, adds the new controls to PanelMain and sets their z-order. It limits TTL
        /// to 1–255 and volume to 0–100 %. The volume box starts read-only, and the Change button
        /// is wired to the login handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.checkBoxConnectOnStartup = new System.Windows.Forms.CheckBox();
            this.userControlTerminateAudioStreamOptions = new TelvotecControls.UserControls.UserControlTerminateAudioStreamOptions();
            this.textBoxNumericInputMulticastTtl = new CommonControls.Components.TextBoxNumericInput();
            this.labelMulticastTtl = new System.Windows.Forms.Label();
            this.textBoxNumericInputVolumeLimit = new CommonControls.Components.TextBoxNumericInput();
            this.labelVolumeLimit = new System.Windows.Forms.Label();
            this.buttonChange = new System.Windows.Forms.Button();
            this.PanelMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // checkBoxShowDeviceCommunicationErrors
            // 
            this.checkBoxShowDeviceCommunicationErrors.Checked = true;
            this.checkBoxShowDeviceCommunicationErrors.CheckState = System.Windows.Forms.CheckState.Checked;
            // 
            // checkBoxShowDisconnectWarning
            // 
            this.checkBoxShowDisconnectWarning.Checked = true;
            this.checkBoxShowDisconnectWarning.CheckState = System.Windows.Forms.CheckState.Checked;
            // 
            // checkBoxDevicePowerOffWarning
            // 
            this.checkBoxDevicePowerOffWarning.Checked = true;
            this.checkBoxDevicePowerOffWarning.CheckState = System.Windows.Forms.CheckState.Checked;
            // 
            // textBoxNumericInputReconnectLostConnectionDelay
            // 
            this.textBoxNumericInputReconnectLostConnectionDelay.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            // 
            // labelDelayBetweenDeviceConnections
            // 
            this.labelDelayBetweenDeviceConnections.Location = new System.Drawing.Point(14, 155);
            this.labelDelayBetweenDeviceConnections.TabIndex = 9;
            // 
            // textBoxNumericInputDelayBetweenDeviceConnections
            // 
            this.textBoxNumericInputDelayBetweenDeviceConnections.Location = new System.Drawing.Point(234, 152);
            this.textBoxNumericInputDelayBetweenDeviceConnections.TabIndex = 10;
            // 
            // labelPingRate
            // 
            this.labelPingRate.Location = new System.Drawing.Point(182, 179);
            this.labelPingRate.TabIndex = 12;
            // 
            // textBoxNumericInputPingRate
            // 
            this.textBoxNumericInputPingRate.Location = new System.Drawing.Point(234, 176);
            this.textBoxNumericInputPingRate.TabIndex = 13;
            this.textBoxNumericInputPingRate.Value = new decimal(new int[] {
            30,
            0,
            0,
            0});
            // 
            // checkBoxAvailability
            // 
            this.checkBoxAvailability.Checked = true;
            this.checkBoxAvailability.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxAvailability.Location = new System.Drawing.Point(17, 178);
            this.checkBoxAvailability.TabIndex = 11;
            // 
            // checkBoxLogNetworkTrafficStatistics
            // 
            this.checkBoxLogNetworkTrafficStatistics.Location = new System.Drawing.Point(17, 201);
            this.checkBoxLogNetworkTrafficStatistics.TabIndex = 14;
            // 
            // PanelMain
            // 
            this.PanelMain.Controls.Add(this.textBoxNumericInputVolumeLimit);
            this.PanelMain.Controls.Add(this.labelVolumeLimit);
            this.PanelMain.Controls.Add(this.buttonChange);
            this.PanelMain.Controls.Add(this.textBoxNumericInputMulticastTtl);
            this.PanelMain.Controls.Add(this.labelMulticastTtl);
            this.PanelMain.Controls.Add(this.userControlTerminateAudioStreamOptions);
            this.PanelMain.Controls.Add(this.checkBoxConnectOnStartup);
            this.PanelMain.Controls.SetChildIndex(this.checkBoxLogNetworkTrafficStatistics, 0);
            this.PanelMain.Controls.SetChildIndex(this.checkBoxAvailability, 0);
            this.PanelMain.Controls.SetChildIndex(this.textBoxNumericInputPingRate, 0);
            this.PanelMain.Controls.SetChildIndex(this.labelPingRate, 0);
            this.PanelMain.Controls.SetChildIndex(this.labelTitle, 0);
            this.PanelMain.Controls.SetChildIndex(this.textBoxNumericInputReconnectLostConnectionDelay, 0);
            this.PanelMain.Controls.SetChildIndex(this.labelReconnectLostConnectionDelay, 0);
            this.PanelMain.Controls.SetChildIndex(this.textBoxNumericInputDelayBetweenDeviceConnections, 0);
            this.PanelMain.Controls.SetChildIndex(this.labelDelayBetweenDeviceConnections, 0);
            this.PanelMain.Controls.SetChildIndex(this.checkBoxDevicePowerOffWarning, 0);
            this.PanelMain.Controls.SetChildIndex(this.checkBoxReconnectLostConnection, 0);
            this.PanelMain.Controls.SetChildIndex(this.checkBoxShowDisconnectWarning, 0);
            this.PanelMain.Controls.SetChildIndex(this.checkBoxShowDeviceCommunicationErrors, 0);
            this.PanelMain.Controls.SetChildIndex(this.checkBoxConnectOnStartup, 0);
            this.PanelMain.Controls.SetChildIndex(this.userControlTerminateAudioStreamOptions, 0);
            this.PanelMain.Controls.SetChildIndex(this.labelMulticastTtl, 0);
            this.PanelMain.Controls.SetChildIndex(this.textBoxNumericInputMulticastTtl, 0);
            this.PanelMain.Controls.SetChildIndex(this.buttonChange, 0);
            this.PanelMain.Controls.SetChildIndex(this.labelVolumeLimit, 0);
            this.PanelMain.Controls.SetChildIndex(this.textBoxNumericInputVolumeLimit, 0);
            // 
            // checkBoxConnectOnStartup
            // 
            this.checkBoxConnectOnStartup.AutoSize = true;
            this.checkBoxConnectOnStartup.Location = new System.Drawing.Point(17, 130);
            this.checkBoxConnectOnStartup.Name = "checkBoxConnectOnStartup";
            this.checkBoxConnectOnStartup.Size = new System.Drawing.Size(184, 17);
            this.checkBoxConnectOnStartup.TabIndex = 8;
            this.checkBoxConnectOnStartup.Text = "Connect to all devices on startup.";
            this.checkBoxConnectOnStartup.UseVisualStyleBackColor = true;
            // 
            // userControlTerminateAudioStreamOptions
            // 
            this.userControlTerminateAudioStreamOptions.BackColor = System.Drawing.Color.Transparent;
            this.userControlTerminateAudioStreamOptions.Location = new System.Drawing.Point(17, 299);
            this.userControlTerminateAudioStreamOptions.Margin = new System.Windows.Forms.Padding(1);
            this.userControlTerminateAudioStreamOptions.Name = "userControlTerminateAudioStreamOptions";
            this.userControlTerminateAudioStreamOptions.Size = new System.Drawing.Size(273, 45);
            this.userControlTerminateAudioStreamOptions.TabIndex = 20;
            // 
            // textBoxNumericInputMulticastTtl
            // 
            this.textBoxNumericInputMulticastTtl.DecimalPlaces = 0;
            this.textBoxNumericInputMulticastTtl.Location = new System.Drawing.Point(96, 224);
            this.textBoxNumericInputMulticastTtl.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.textBoxNumericInputMulticastTtl.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.textBoxNumericInputMulticastTtl.Name = "textBoxNumericInputMulticastTtl";
            this.textBoxNumericInputMulticastTtl.Size = new System.Drawing.Size(45, 20);
            this.textBoxNumericInputMulticastTtl.TabIndex = 16;
            this.textBoxNumericInputMulticastTtl.Units = "";
            this.textBoxNumericInputMulticastTtl.Value = new decimal(new int[] {
            640,
            0,
            0,
            65536});
            // 
            // labelMulticastTtl
            // 
            this.labelMulticastTtl.AutoSize = true;
            this.labelMulticastTtl.Location = new System.Drawing.Point(14, 227);
            this.labelMulticastTtl.Name = "labelMulticastTtl";
            this.labelMulticastTtl.Size = new System.Drawing.Size(72, 13);
            this.labelMulticastTtl.TabIndex = 15;
            this.labelMulticastTtl.Text = "Multicast TTL";
            // 
            // textBoxNumericInputVolumeLimit
            // 
            this.textBoxNumericInputVolumeLimit.DecimalPlaces = 0;
            this.textBoxNumericInputVolumeLimit.Location = new System.Drawing.Point(96, 250);
            this.textBoxNumericInputVolumeLimit.Maximum = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.textBoxNumericInputVolumeLimit.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.textBoxNumericInputVolumeLimit.Name = "textBoxNumericInputVolumeLimit";
            this.textBoxNumericInputVolumeLimit.ReadOnly = true;
            this.textBoxNumericInputVolumeLimit.Size = new System.Drawing.Size(45, 20);
            this.textBoxNumericInputVolumeLimit.TabIndex = 18;
            this.textBoxNumericInputVolumeLimit.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.textBoxNumericInputVolumeLimit.Units = "%";
            this.textBoxNumericInputVolumeLimit.Value = new decimal(new int[] {
            85,
            0,
            0,
            0});
            // 
            // labelVolumeLimit
            // 
            this.labelVolumeLimit.AutoSize = true;
            this.labelVolumeLimit.Location = new System.Drawing.Point(14, 253);
            this.labelVolumeLimit.Name = "labelVolumeLimit";
            this.labelVolumeLimit.Size = new System.Drawing.Size(68, 13);
            this.labelVolumeLimit.TabIndex = 17;
            this.labelVolumeLimit.Text = "Max Volume:";
            // 
            // buttonChange
            // 
            this.buttonChange.Location = new System.Drawing.Point(147, 248);
            this.buttonChange.Name = "buttonChange";
            this.buttonChange.Size = new System.Drawing.Size(75, 23);
            this.buttonChange.TabIndex = 19;
            this.buttonChange.Text = "Change";
            this.buttonChange.UseVisualStyleBackColor = true;
            this.buttonChange.Click += new System.EventHandler(this.buttonChange_Click);
            // 
            // OptionDetailsRalriTecGeneralUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Name = "OptionDetailsRalriTecGeneralUserControl";
            this.PanelMain.ResumeLayout(false);
            this.PanelMain.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion /Designer
    }
}
