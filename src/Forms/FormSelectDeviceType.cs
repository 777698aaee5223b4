/*
 * Presents a dialog in which the user picks a device type and a speaker type, where the device
 * types on offer depend on the kind of discovery response given. Each combo box is filled from a
 * dictionary that maps an enum value to its display name. The typed properties convert between the
 * enum and the selected string by searching that dictionary. Speaker names are fixed at
 * construction. The device list stays empty until DiscoveryResponse is first assigned a non-null
 * value, which rebuilds the list and selects its first entry. DiscoveryResponse therefore has to
 * be set before DeviceType can be written or can return anything but DeviceTypeNotSpecified.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using AudioStreamerLibrary.Protocol.Barix;
using CommonControls.Forms;
using CommonLibrary.Protocol;
using TelvotecLibrary.Devices;
using RouterLibrary.Protocol.MikroTik;

namespace RalriTec.Forms
{
    /// <summary>
    /// Dialog form for selecting the device type and speaker type of an TELVOTEC.
    /// </summary>
    public class FormSelectDeviceType : DialogBase
    {
        private const string className = "FormSelectDeviceType";

        #region Constructor

        /// <summary>
        /// Constructs a new FormSelectDeviceType object.
        /// </summary>
        public FormSelectDeviceType()
        {
            string funcName = "::FormSelectDeviceType";
            CommonLibrary.Debugging.TRACE_EVENT(TraceEventType.Verbose, (int)CommonLibrary.Debugging.FbDebugFlags.FBDEBUG_LEVEL_METHOD_ENTRY, className + funcName);
            InitializeComponent();

            // Starting at null means the first assignment of a non-null response counts as a
            // change and builds the device list; until then comboBoxDeviceType has no items.
            discoveryResponse = null;
            deviceTypeNames = new Dictionary<TelvotecDeviceTypes, string>();
            speakerTypeNames = new Dictionary<SpeakerTypes, string>();
            speakerTypeNames.Add(SpeakerTypes.Speaker_360Series_Single, "360X single-stack");
            speakerTypeNames.Add(SpeakerTypes.Speaker_360Series_Double, "360X double-stack");
            speakerTypeNames.Add(SpeakerTypes.Speaker_360Series_Quad, "360X quad-stack");
            speakerTypeNames.Add(SpeakerTypes.Speaker_360Series_Eight, "360X eight-stack");
            speakerTypeNames.Add(SpeakerTypes.Speaker_360XM_Single, "360Xm single-stack");
            speakerTypeNames.Add(SpeakerTypes.Speaker_360XM_Double, "360Xm double-stack");
            speakerTypeNames.Add(SpeakerTypes.Speaker_60DegreeHorn_Single, "60° horn");
            speakerTypeNames.Add(SpeakerTypes.Speaker_60DegreeHorn_Double, "60° horn double-stack");
            speakerTypeNames.Add(SpeakerTypes.SpeakerNotSpecified, "unknown");
            foreach (System.Collections.Generic.KeyValuePair<SpeakerTypes, string> kvp in speakerTypeNames)
            {
                comboBoxSpeakerType.Items.Add(kvp.Value);
            }

            // Default to the 360X double-stack
            comboBoxSpeakerType.SelectedIndex = 1;
        }

        #endregion Constructor


        #region Public Properties

        /// <summary>
        /// Holds the device types valid for the current discovery response; it is refilled by the
        /// DiscoveryResponse setter and is empty before that.
        /// </summary>
        private Dictionary<TelvotecDeviceTypes, string> deviceTypeNames;
        private IDiscoveryResponse discoveryResponse;
        /// <summary>
        /// Fixed map from speaker type to the name shown in comboBoxSpeakerType; SpeakerType
        /// translates through it in both directions, so the names must stay unique.
        /// </summary>
        private Dictionary<SpeakerTypes, string> speakerTypeNames;

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public TelvotecDeviceTypes DeviceType
        {
            get
            {
                // Reverse lookup by display string, where the first entry whose name equals the
                // selected item wins. With nothing selected, SelectedItem is null, no name matches
                // and DeviceTypeNotSpecified is returned.
                foreach (KeyValuePair<TelvotecDeviceTypes, string> kvp in deviceTypeNames)
                {
                    if (kvp.Value == (string)comboBoxDeviceType.SelectedItem)
                    {
                        return kvp.Key;
                    }
                }
                return TelvotecDeviceTypes.DeviceTypeNotSpecified;
            }
            set
            {
                // The indexer throws KeyNotFoundException for a type not offered for the current
                // response. For example, setting StreamerPack while a MikroTik response is loaded
                // throws, as does setting any type before DiscoveryResponse is assigned.
                comboBoxDeviceType.SelectedItem = deviceTypeNames[value];
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public IDiscoveryResponse DiscoveryResponse
        {
            get
            {
                return discoveryResponse;
            }
            set
            {
                // Rebuild the list of device types offered for this kind of device
                if (discoveryResponse != value)
                {
                    // The comparison is by reference, so assigning the same response again keeps
                    // the user's selection, while a different response object replaces the list
                    // and resets the selection to its first entry.
                    discoveryResponse = value;
                    deviceTypeNames.Clear();
                    comboBoxDeviceType.Items.Clear();
                    // A MikroTik response offers the full-size and portable cabinets, and a Barix
                    // response the mid-size cabinet and streamer pack. Any other value, including
                    // null assigned after a real response, gets the single "unknown" entry mapped
                    // to DeviceTypeNotSpecified.
                    if (discoveryResponse is MikroTikDiscoveryResponse)
                    {
                        deviceTypeNames.Add(TelvotecDeviceTypes.Type_MassiveSoundNoiseCabinetFullSize, "Full size MSN cabinet");
                        deviceTypeNames.Add(TelvotecDeviceTypes.Type_MassiveSoundNoiseCabinetPortable, "Portable 7U MNS");
                    }
                    else if (discoveryResponse is BarixDiscoveryResponse)
                    {
                        deviceTypeNames.Add(TelvotecDeviceTypes.Type_MassiveSoundNoiseCabinetMidSize, "Mid size MSN cabinet");
                        deviceTypeNames.Add(TelvotecDeviceTypes.StreamerPack, "Streamer pack");
                    }
                    else
                    {
                        deviceTypeNames.Add(TelvotecDeviceTypes.DeviceTypeNotSpecified, "unknown");
                    }
                    foreach (KeyValuePair<TelvotecDeviceTypes, string> kvp in deviceTypeNames)
                    {
                        comboBoxDeviceType.Items.Add(kvp.Value);
                    }
                    if (comboBoxDeviceType.Items.Count > 0)
                    {
                        // Every branch above adds at least one name, so this always selects the
                        // first type for the new response.
                        comboBoxDeviceType.SelectedIndex = 0;
                    }
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public SpeakerTypes SpeakerType
        {
            get
            {
                // Same reverse lookup as DeviceType. An empty selection returns
                // SpeakerNotSpecified, which is also the key of the "unknown" entry, so the two
                // cases give the same result.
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
                // Speaker types that have no entry here, such as the RX models listed by
                // FormSelectSpeakerType, make the indexer throw KeyNotFoundException.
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
            // Sets OK before closing so that the modal caller sees an accepted result and can then
            // read DeviceType and SpeakerType.
            DialogResult = System.Windows.Forms.DialogResult.OK;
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
        /// The DropDownList style set in InitializeComponent limits SelectedItem to one of the
        /// added names or null, which the string lookups in DeviceType and SpeakerType depend on.
        /// </summary>
        private System.Windows.Forms.ComboBox comboBoxDeviceType;
        private System.Windows.Forms.ComboBox comboBoxSpeakerType;
        private System.Windows.Forms.Label labelSpeaker;
        private System.Windows.Forms.Label labelType;
        private System.Windows.Forms.Button buttonCancel;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.comboBoxDeviceType = new System.Windows.Forms.ComboBox();
            this.buttonOk = new System.Windows.Forms.Button();
            this.comboBoxSpeakerType = new System.Windows.Forms.ComboBox();
            this.labelType = new System.Windows.Forms.Label();
            this.labelSpeaker = new System.Windows.Forms.Label();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.PanelMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // PanelMain
            // 
            this.PanelMain.Controls.Add(this.buttonCancel);
            this.PanelMain.Controls.Add(this.labelSpeaker);
            this.PanelMain.Controls.Add(this.labelType);
            this.PanelMain.Controls.Add(this.comboBoxSpeakerType);
            this.PanelMain.Controls.Add(this.buttonOk);
            this.PanelMain.Controls.Add(this.comboBoxDeviceType);
            this.PanelMain.Size = new System.Drawing.Size(211, 101);
            // 
            // comboBoxDeviceType
            // 
            this.comboBoxDeviceType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDeviceType.FormattingEnabled = true;
            this.comboBoxDeviceType.Location = new System.Drawing.Point(65, 12);
            this.comboBoxDeviceType.Name = "comboBoxDeviceType";
            this.comboBoxDeviceType.Size = new System.Drawing.Size(134, 21);
            this.comboBoxDeviceType.TabIndex = 3;
            // 
            // buttonOk
            // 
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOk.Location = new System.Drawing.Point(43, 66);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(75, 23);
            this.buttonOk.TabIndex = 6;
            this.buttonOk.Text = CommonControls.StringResourceManager.Instance.OK;
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // comboBoxSpeakerType
            // 
            this.comboBoxSpeakerType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSpeakerType.FormattingEnabled = true;
            this.comboBoxSpeakerType.Location = new System.Drawing.Point(65, 39);
            this.comboBoxSpeakerType.Name = "comboBoxSpeakerType";
            this.comboBoxSpeakerType.Size = new System.Drawing.Size(134, 21);
            this.comboBoxSpeakerType.TabIndex = 5;
            // 
            // labelType
            // 
            this.labelType.AutoSize = true;
            this.labelType.Location = new System.Drawing.Point(12, 15);
            this.labelType.Name = "labelType";
            this.labelType.Size = new System.Drawing.Size(31, 13);
            this.labelType.TabIndex = 2;
            this.labelType.Text = CommonControls.StringResourceManager.Instance.Type;
            // 
            // labelSpeaker
            // 
            this.labelSpeaker.AutoSize = true;
            this.labelSpeaker.Location = new System.Drawing.Point(12, 42);
            this.labelSpeaker.Name = "labelSpeaker";
            this.labelSpeaker.Size = new System.Drawing.Size(47, 13);
            this.labelSpeaker.TabIndex = 4;
            this.labelSpeaker.Text = CommonControls.StringResourceManager.Instance.Speaker;
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(124, 66);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.Text = CommonControls.StringResourceManager.Instance.Cancel;
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // FormSelectDeviceType
            // 
            this.AcceptButton = this.buttonOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(211, 101);
            this.Name = className;
            this.Text = CommonControls.StringResourceManager.Instance.TELVOTECType;
            this.PanelMain.ResumeLayout(false);
            this.PanelMain.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        #endregion

    }
}
