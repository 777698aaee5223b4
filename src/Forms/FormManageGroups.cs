/*
 * Shows a dialog for editing the multicast group list, and saves the list only when the user
 * accepts a list that has changed. The constructor loads the list twice: once into the group
 * manager that the editor table works on, and once into a separate multicaster that is never
 * edited and serves as the baseline. When the dialog closes, the manager's multicaster is compared
 * with that baseline using Equals. A cancelled close with differences asks before discarding them,
 * while an OK close with differences saves the list and sets Modified. Disposing the form also
 * disposes the group manager.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;

using AudioStreamerControls.UserControls.Network;
using AudioStreamerLibrary.Devices;
using CommonControls.Forms;
using CommonControls.UserControls.DeviceManagers;
using TelvotecLibrary.Devices;


namespace RalriTec.Forms
{
    /// <summary>
    /// Dialog form for managing stream groups (multicast destinations).
    /// </summary>
    public class FormManageGroups : DialogBase
    {
        private const string className = "FormManageGroups";

        #region --- Member Variables ---

        /// <summary>
        /// Baseline loaded at construction and never edited; OnClosing and OnClosed both compare
        /// DeviceManager.Multicaster against it to decide whether anything changed.
        /// </summary>
        private MulticastAudioStreamDevice initialMulticaster;

        private System.ComponentModel.IContainer components;
        private AudioStreamerControls.UserControls.Network.MulticastAudioStreamEditorTable multicastAudioStreamEditorTable;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Button buttonCancel;

        #endregion Member Variables


        #region --- Public Properties ---

        public TelvotecGroupManager DeviceManager { get; set; }

        /// <summary>
        /// Becomes true only in OnClosed, after OK was pressed and the list differed from the
        /// baseline, so it tells the caller after the dialog returns whether a save was written.
        /// </summary>
        public bool Modified { get; private set; }


        #endregion Public Properties

        
        #region --- Methods ---

        /// <summary>
        /// Constructs a new instance.
        /// </summary>
        public FormManageGroups()
        {
            string funcName = "::FormManageGroups";
            CommonLibrary.Debugging.TRACE_EVENT(TraceEventType.Verbose, (int)CommonLibrary.Debugging.FbDebugFlags.FBDEBUG_LEVEL_METHOD_ENTRY, className + funcName);
            InitializeComponent();
            Modified = false;

            // load multicast list
            DeviceManager = new TelvotecGroupManager();
            DeviceManager.LoadMulticastList();
            initialMulticaster = new MulticastAudioStreamDevice();
            initialMulticaster.LoadMulticastList();
            // The table gets the same manager whose Multicaster the closing handlers compare and
            // save, so the edits to be detected are the ones made through this manager.
            multicastAudioStreamEditorTable.DeviceManager = DeviceManager;
        }

        /// <summary>
        /// Prompt to discard changes.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnClosing(CancelEventArgs e)
        {
            string funcName = "::OnClosing";
            CommonLibrary.Debugging.TRACE_EVENT(TraceEventType.Verbose, (int)CommonLibrary.Debugging.FbDebugFlags.FBDEBUG_LEVEL_METHOD_ENTRY, className + funcName);
            
            // Any result other than OK, such as the Cancel button, Esc (the form's CancelButton)
            // or the close box, prompts only when the list differs; an unchanged list closes
            // silently.
            if ((DialogResult != DialogResult.OK) && !DeviceManager.Multicaster.Equals(initialMulticaster))
            {
                if (ShowMessageDialog("The group list has been modified. Discard changes?", "Group List Modified", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.No)
                {
                    // Answering No keeps the dialog open with the edits intact; answering Yes lets
                    // the close proceed, and since only OnClosed saves on OK, the edits are
                    // dropped.
                    e.Cancel = true;
                }
            }
            base.OnClosing(e);
            return;
        }

        protected override void OnClosed(EventArgs e)
        {
            string funcName = "::OnClosed";
            CommonLibrary.Debugging.TRACE_EVENT(TraceEventType.Verbose, (int)CommonLibrary.Debugging.FbDebugFlags.FBDEBUG_LEVEL_METHOD_ENTRY, className + funcName);
            base.OnClosed(e);
            // The save runs after the base close handling and only for an accepted, changed list;
            // pressing OK without edits writes nothing and leaves Modified false.
            if ((DialogResult == DialogResult.OK) && !DeviceManager.Multicaster.Equals(initialMulticaster))
            {
                Modified = true;
                DeviceManager.SaveMulticastList();
            }
        }

        /// <summary>
        /// Called by Dispose to release the group manager.
        /// </summary>
        private void dispose()
        {
            string funcName = "::dispose";
            CommonLibrary.Debugging.TRACE_EVENT(TraceEventType.Verbose, (int)CommonLibrary.Debugging.FbDebugFlags.FBDEBUG_LEVEL_METHOD_ENTRY, className + funcName);
            if (DeviceManager != null)
            {
                DeviceManager.Dispose();
                DeviceManager = null;
            }
        }

        /// <summary>
        /// Releases the components and the group manager used by the form.
        /// </summary>
        /// <param name="disposing">Dispose referenced objects?</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
            // The group manager is released after the base disposal, and dispose() nulls the
            // property, so a repeated Dispose call skips it.
            dispose();
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOk = new System.Windows.Forms.Button();
            this.multicastAudioStreamEditorTable = new AudioStreamerControls.UserControls.Network.MulticastAudioStreamEditorTable();
            this.PanelMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // PanelMain
            // 
            this.PanelMain.Controls.Add(this.buttonOk);
            this.PanelMain.Controls.Add(this.buttonCancel);
            this.PanelMain.Controls.Add(this.multicastAudioStreamEditorTable);
            this.PanelMain.Size = new System.Drawing.Size(472, 377);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(393, 345);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.Text = CommonControls.StringResourceManager.Instance.Cancel;
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonOk
            // 
            this.buttonOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOk.Location = new System.Drawing.Point(312, 345);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(75, 23);
            this.buttonOk.TabIndex = 2;
            this.buttonOk.Text = CommonControls.StringResourceManager.Instance.OK;
            this.buttonOk.UseVisualStyleBackColor = true;
            // 
            // multicastAudioStreamEditorTable
            // 
            this.multicastAudioStreamEditorTable.BackColor = System.Drawing.SystemColors.Control;
            this.multicastAudioStreamEditorTable.Dock = System.Windows.Forms.DockStyle.Fill;
            this.multicastAudioStreamEditorTable.HideGroupBoxMode = true;
            this.multicastAudioStreamEditorTable.Location = new System.Drawing.Point(0, 0);
            this.multicastAudioStreamEditorTable.Margin = new System.Windows.Forms.Padding(1);
            this.multicastAudioStreamEditorTable.Name = "multicastAudioStreamEditorTable";
            this.multicastAudioStreamEditorTable.Padding = new System.Windows.Forms.Padding(2);
            this.multicastAudioStreamEditorTable.Size = new System.Drawing.Size(472, 377);
            this.multicastAudioStreamEditorTable.TabIndex = 0;
            // 
            // FormManageGroups
            // 
            this.AcceptButton = this.buttonOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(472, 377);
            this.Name = className;
            this.Text = CommonControls.StringResourceManager.Instance.ManageGroups;
            this.PanelMain.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        #endregion Methods
    }
}
