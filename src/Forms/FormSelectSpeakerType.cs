/*
 * Presents a dialog with a single combo box for choosing a speaker type; it lists more speaker
 * models than the device-type dialog does. A dictionary built in the constructor maps each speaker
 * type to its display name and supplies the combo box items. The SpeakerType property converts
 * between the enum and the selected name by searching that dictionary. No entry is selected at
 * first, so reading SpeakerType before a choice is made yields SpeakerNotSpecified.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using CommonControls.Forms;
using TelvotecLibrary.Devices;

namespace RalriTec.Forms
{
    /// <summary>
    /// Dialog form for selecting the speaker type of an TELVOTEC.
    /// </summary>
    public class FormSelectSpeakerType : DialogBase
    {
        private const string className = "FormSelectSpeakerType";

        #region Constructor

        /// <summary>
        /// Constructs a new FormSelectSpeakerType object.
        /// </summary>
        public FormSelectSpeakerType()
        {
            string funcName = "::FormSelectSpeakerType";
            CommonLibrary.Debugging.TRACE_EVENT(TraceEventType.Verbose, (int)CommonLibrary.Debugging.FbDebugFlags.FBDEBUG_LEVEL_METHOD_ENTRY, className + funcName);
            InitializeComponent();

            speakerTypeNames = new Dictionary<SpeakerTypes, string>();
            speakerTypeNames.Add(SpeakerTypes.Speaker_360Series_Single, "360X single-stack");
            speakerTypeNames.Add(SpeakerTypes.Speaker_360Series_Double, "360X double-stack");
            speakerTypeNames.Add(SpeakerTypes.Speaker_360Series_Quad, "360X quad-stack");
            speakerTypeNames.Add(SpeakerTypes.Speaker_360Series_Eight, "360X eight-stack");
            speakerTypeNames.Add(SpeakerTypes.Speaker_360XM_Single, "360Xm single-stack");
            speakerTypeNames.Add(SpeakerTypes.Speaker_360XM_Double, "360Xm double-stack");
            speakerTypeNames.Add(SpeakerTypes.Speaker_60DegreeHorn_Single, "60° horn");
            speakerTypeNames.Add(SpeakerTypes.Speaker_60DegreeHorn_Double, "60° horn double-stack");
            // Unlike FormSelectDeviceType, this map includes the RX models, so setting SpeakerType
            // to one of them works here but throws there.
            speakerTypeNames.Add(SpeakerTypes.Speaker_1000RX, "1000RX");
            speakerTypeNames.Add(SpeakerTypes.Speaker_500RX, "500RX");
            speakerTypeNames.Add(SpeakerTypes.Speaker_RXL, "RXL");
            speakerTypeNames.Add(SpeakerTypes.SpeakerNotSpecified, "unknown");
            // No default selection follows the fill, so the combo box stays blank until
            // SpeakerType is set or the user picks an entry.
            foreach (System.Collections.Generic.KeyValuePair<SpeakerTypes, string> kvp in speakerTypeNames)
            {
                comboBoxSpeakerType.Items.Add(kvp.Value);
            }
        }

        #endregion Constructor


        #region Public Properties

        /// <summary>
        /// Source of both the combo box items and the SpeakerType translation; each display name
        /// must be unique for the reverse lookup to return the right type.
        /// </summary>
        private Dictionary<SpeakerTypes, string> speakerTypeNames;

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public SpeakerTypes SpeakerType
        {
            get
            {
                // An empty selection gives a null SelectedItem, which matches no name and falls
                // through to SpeakerNotSpecified, the same value the "unknown" entry yields.
                foreach (KeyValuePair<SpeakerTypes, string> kvp in speakerTypeNames)
                {
                    if (kvp.Value == (string)comboBoxSpeakerType.SelectedItem)
                    {
                        return kvp.Key;
                    }
                }
                return SpeakerTypes.SpeakerNotSpecified;
            }
            set
            {
                // The value must be a key of speakerTypeNames; any other SpeakerTypes value makes
                // the indexer throw KeyNotFoundException.
                comboBoxSpeakerType.SelectedItem = speakerTypeNames[value];
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Event method that is called when the ok button is clicked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonOk_Click(object sender, EventArgs e)
        {
            string funcName = "::buttonOk_Click";
            CommonLibrary.Debugging.TRACE_EVENT(TraceEventType.Verbose, (int)CommonLibrary.Debugging.FbDebugFlags.FBDEBUG_LEVEL_METHOD_ENTRY, className + funcName);
            // Closes without assigning DialogResult; the designer gives buttonOk none either, and
            // the form has no cancel button, so the choice is passed back only through
            // SpeakerType.
            Close();
        }

        #endregion Event Handlers

        #region Methods

        /// <summary>
        /// Releases all resources used by the Form.
        /// </summary>
        /// <param name="disposing">True to release managed resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button buttonOk;
        /// <summary>
        /// The DropDownList style restricts SelectedItem to one of the added names or null, which
        /// the SpeakerType lookup relies on.
        /// </summary>
        private System.Windows.Forms.ComboBox comboBoxSpeakerType;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.comboBoxSpeakerType = new System.Windows.Forms.ComboBox();
            this.buttonOk = new System.Windows.Forms.Button();
            this.PanelMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // PanelMain
            // 
            this.PanelMain.Controls.Add(this.buttonOk);
            this.PanelMain.Controls.Add(this.comboBoxSpeakerType);
            this.PanelMain.Size = new System.Drawing.Size(186, 86);
            // 
            // comboBoxSpeakerType
            // 
            this.comboBoxSpeakerType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSpeakerType.FormattingEnabled = true;
            this.comboBoxSpeakerType.Location = new System.Drawing.Point(12, 12);
            this.comboBoxSpeakerType.Name = "comboBoxSpeakerType";
            this.comboBoxSpeakerType.Size = new System.Drawing.Size(162, 21);
            this.comboBoxSpeakerType.TabIndex = 1;
            // 
            // buttonOk
            // 
            this.buttonOk.Location = new System.Drawing.Point(58, 51);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(75, 23);
            this.buttonOk.TabIndex = 2;
            this.buttonOk.Text = CommonControls.StringResourceManager.Instance.OK;
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // FormSelectSpeakerType
            // 
            this.AcceptButton = this.buttonOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(186, 86);
            this.Name = className;
            this.Text = CommonControls.StringResourceManager.Instance.SelectSpeakerType;
            this.PanelMain.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        #endregion

    }
}
