using CommonControls;
using CommonControls.Forms;

namespace RalriTec.Forms
{
    partial class RalriTecFormMainOld
    {

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RalriTecFormMainOld));
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPageAudio = new System.Windows.Forms.TabPage();
            this.barixUserControlAudioPlayer = new AudioStreamerControls.UserControls.BarixUserControlAudioPlayer();
            this.tabPageOptions = new System.Windows.Forms.TabPage();
            this.routerUserControlPower = new RouterControls.UserControls.RouterUserControlPower();
            this.userControlMicrophoneSettings = new NAudioControls.UserControls.AudioIo.UserControlMicrophoneSettings();
            this.tabPagePresets = new System.Windows.Forms.TabPage();
            this.presetListManagerUserControl = new AudioStreamerControls.UserControls.Presets.PresetListManagerUserControl();
            this.tabPageNetwork = new System.Windows.Forms.TabPage();
            this.ralriTecManagerDataGridView = new RalriTec.UserControls.RalriTecManagerDataGridView();
            this.tabPageMulticast = new System.Windows.Forms.TabPage();
            this.tabPageAbout = new System.Windows.Forms.TabPage();
            this.aboutUserControl = new RalriTec.UserControls.UserControlAboutRalriTec();
            this.PanelMain.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.tabPageAudio.SuspendLayout();
            this.tabPageOptions.SuspendLayout();
            this.tabPagePresets.SuspendLayout();
            this.tabPageNetwork.SuspendLayout();
            this.tabPageAbout.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            this.PanelMain.Controls.Add(this.tabControl);
            this.PanelMain.Size = new System.Drawing.Size(454, 529);
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabPageAudio);
            this.tabControl.Controls.Add(this.tabPageOptions);
            this.tabControl.Controls.Add(this.tabPagePresets);
            this.tabControl.Controls.Add(this.tabPageNetwork);
            this.tabControl.Controls.Add(this.tabPageMulticast);
            this.tabControl.Controls.Add(this.tabPageAbout);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.Location = new System.Drawing.Point(0, 0);
            this.tabControl.Margin = new System.Windows.Forms.Padding(0);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(454, 529);
            this.tabControl.TabIndex = 3;
            // 
            // tabPageAudio
            // 
            this.tabPageAudio.BackColor = System.Drawing.SystemColors.Control;
            this.tabPageAudio.Controls.Add(this.barixUserControlAudioPlayer);
            this.tabPageAudio.Location = new System.Drawing.Point(4, 22);
            this.tabPageAudio.Name = "tabPageAudio";
            this.tabPageAudio.Size = new System.Drawing.Size(446, 503);
            this.tabPageAudio.TabIndex = 0;
            this.tabPageAudio.Text = "Audio";
            this.tabPageAudio.Enter += new System.EventHandler(this.tabPageAudio_Enter);
            // 
            // barixUserControlAudioPlayer
            // 
            this.barixUserControlAudioPlayer.AutoSize = true;
            this.barixUserControlAudioPlayer.BackColor = System.Drawing.Color.Transparent;
            this.barixUserControlAudioPlayer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.barixUserControlAudioPlayer.Location = new System.Drawing.Point(0, 0);
            this.barixUserControlAudioPlayer.Margin = new System.Windows.Forms.Padding(3, 3, 0, 0);
            this.barixUserControlAudioPlayer.MinimumSize = new System.Drawing.Size(446, 396);
            this.barixUserControlAudioPlayer.Name = "barixUserControlAudioPlayer";
            this.barixUserControlAudioPlayer.Size = new System.Drawing.Size(446, 503);
            this.barixUserControlAudioPlayer.TabIndex = 0;
            // 
            // tabPageOptions
            // 
            this.tabPageOptions.BackColor = System.Drawing.SystemColors.Control;
            this.tabPageOptions.Controls.Add(this.routerUserControlPower);
            this.tabPageOptions.Controls.Add(this.userControlMicrophoneSettings);
            this.tabPageOptions.Location = new System.Drawing.Point(4, 22);
            this.tabPageOptions.Name = "tabPageOptions";
            this.tabPageOptions.Size = new System.Drawing.Size(446, 503);
            this.tabPageOptions.TabIndex = 1;
            this.tabPageOptions.Text = "Options";
            // 
            // routerUserControlPower
            // 
            this.routerUserControlPower.BackColor = System.Drawing.Color.Transparent;
            this.routerUserControlPower.Location = new System.Drawing.Point(1, 255);
            this.routerUserControlPower.Margin = new System.Windows.Forms.Padding(1);
            this.routerUserControlPower.Name = "routerUserControlPower";
            this.routerUserControlPower.Size = new System.Drawing.Size(109, 88);
            this.routerUserControlPower.TabIndex = 2;
            // 
            // userControlMicrophoneSettings
            // 
            this.userControlMicrophoneSettings.BackColor = System.Drawing.Color.Transparent;
            this.userControlMicrophoneSettings.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.userControlMicrophoneSettings.DirectionsText = "Adjust the Mic Volume slider so that the Clip indicator does not light while speak" +
                "ing into the Mic";
            this.userControlMicrophoneSettings.Dock = System.Windows.Forms.DockStyle.Top;
            this.userControlMicrophoneSettings.Location = new System.Drawing.Point(0, 0);
            this.userControlMicrophoneSettings.Margin = new System.Windows.Forms.Padding(1);
            this.userControlMicrophoneSettings.MinimumSize = new System.Drawing.Size(442, 200);
            this.userControlMicrophoneSettings.Name = "userControlMicrophoneSettings";
            this.userControlMicrophoneSettings.Size = new System.Drawing.Size(446, 253);
            this.userControlMicrophoneSettings.TabIndex = 0;
            this.userControlMicrophoneSettings.Title = "Microphone";
            // 
            // tabPagePresets
            // 
            this.tabPagePresets.BackColor = System.Drawing.SystemColors.Control;
            this.tabPagePresets.Controls.Add(this.presetListManagerUserControl);
            this.tabPagePresets.Location = new System.Drawing.Point(4, 22);
            this.tabPagePresets.Name = "tabPagePresets";
            this.tabPagePresets.Size = new System.Drawing.Size(446, 503);
            this.tabPagePresets.TabIndex = 2;
            this.tabPagePresets.Text = "Presets";
            this.tabPagePresets.Enter += new System.EventHandler(this.tabPagePresets_Enter);
            this.tabPagePresets.Leave += new System.EventHandler(this.tabPagePresets_Leave);
            // 
            // presetListManagerUserControl
            // 
            this.presetListManagerUserControl.BackColor = System.Drawing.Color.Transparent;
            this.presetListManagerUserControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.presetListManagerUserControl.Location = new System.Drawing.Point(0, 0);
            this.presetListManagerUserControl.Margin = new System.Windows.Forms.Padding(0);
            this.presetListManagerUserControl.MinimumSize = new System.Drawing.Size(446, 396);
            this.presetListManagerUserControl.Name = "presetListManagerUserControl";
            this.presetListManagerUserControl.Size = new System.Drawing.Size(446, 503);
            this.presetListManagerUserControl.TabIndex = 0;
            this.presetListManagerUserControl.UseBarixUserControlPresets = true;
            // 
            // tabPageNetwork
            // 
            this.tabPageNetwork.BackColor = System.Drawing.SystemColors.Control;
            this.tabPageNetwork.Controls.Add(this.ralriTecManagerDataGridView);
            this.tabPageNetwork.Location = new System.Drawing.Point(4, 22);
            this.tabPageNetwork.Margin = new System.Windows.Forms.Padding(0);
            this.tabPageNetwork.Name = "tabPageNetwork";
            this.tabPageNetwork.Size = new System.Drawing.Size(446, 503);
            this.tabPageNetwork.TabIndex = 3;
            this.tabPageNetwork.Text = "Network";
            this.tabPageNetwork.Enter += new System.EventHandler(this.tabPageNetwork_Enter);
            // 
            // ralriTecManagerDataGridView
            // 
            this.ralriTecManagerDataGridView.BackColor = System.Drawing.Color.Transparent;
            this.ralriTecManagerDataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ralriTecManagerDataGridView.Location = new System.Drawing.Point(0, 0);
            this.ralriTecManagerDataGridView.Margin = new System.Windows.Forms.Padding(1);
            this.ralriTecManagerDataGridView.Name = "ralriTecManagerDataGridView";
            this.ralriTecManagerDataGridView.Size = new System.Drawing.Size(446, 503);
            this.ralriTecManagerDataGridView.TabIndex = 0;
            this.ralriTecManagerDataGridView.ShowStatus += new System.EventHandler(this.ralriTecManagerDataGridView_ShowStatus);
            // 
            // tabPageMulticast
            // 
            this.tabPageMulticast.Location = new System.Drawing.Point(4, 22);
            this.tabPageMulticast.Name = "tabPageMulticast";
            this.tabPageMulticast.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageMulticast.Size = new System.Drawing.Size(446, 503);
            this.tabPageMulticast.TabIndex = 7;
            this.tabPageMulticast.Text = "Multicast";
            this.tabPageMulticast.UseVisualStyleBackColor = true;
            // 
            // tabPageAbout
            // 
            this.tabPageAbout.BackColor = System.Drawing.SystemColors.Control;
            this.tabPageAbout.Controls.Add(this.aboutUserControl);
            this.tabPageAbout.Location = new System.Drawing.Point(4, 22);
            this.tabPageAbout.Margin = new System.Windows.Forms.Padding(0);
            this.tabPageAbout.Name = "tabPageAbout";
            this.tabPageAbout.Size = new System.Drawing.Size(446, 503);
            this.tabPageAbout.TabIndex = 6;
            this.tabPageAbout.Text = "About";
            // 
            // aboutUserControl
            // 
            this.aboutUserControl.BackColor = System.Drawing.Color.Transparent;
            this.aboutUserControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.aboutUserControl.Location = new System.Drawing.Point(0, 0);
            this.aboutUserControl.Margin = new System.Windows.Forms.Padding(1);
            this.aboutUserControl.Name = "aboutUserControl";
            this.aboutUserControl.Size = new System.Drawing.Size(446, 503);
            this.aboutUserControl.TabIndex = 0;
            this.aboutUserControl.ShowDeviceOptions += new System.EventHandler(this.aboutUserControl_ShowDeviceOptions);
            // 
            // RalriTecFormMainOld
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(454, 555);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(470, 486);
            this.Name = className;
            this.Text = StringResourceManager.Instance.RalriTecOld;
            this.PanelMain.ResumeLayout(false);
            this.tabControl.ResumeLayout(false);
            this.tabPageAudio.ResumeLayout(false);
            this.tabPageAudio.PerformLayout();
            this.tabPageOptions.ResumeLayout(false);
            this.tabPagePresets.ResumeLayout(false);
            this.tabPageNetwork.ResumeLayout(false);
            this.tabPageAbout.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
