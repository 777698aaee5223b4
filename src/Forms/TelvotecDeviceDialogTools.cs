/*
 * Builds a resizable tools dialog whose tab control holds Audio, Presets, Microphone and, in test
 * mode, Debug pages, and keeps those pages in step with the attached device. The constructor
 * rebuilds the tab set in TabPageIndexType order. HandleDeviceChanged then hides or reinserts the
 * Audio and Presets pages when the device or audio streamer changes, placing a page at a given
 * index through insertTabPage and swapTabPages. Assigning AudioStreamer or Barionet stores the
 * value and pushes it down the control tree to child controls that accept it. Events from the
 * audio, presets and normalizer controls are raised again by the dialog, and the window's location
 * and size are restored on load and saved on close.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using AudioStreamerLibrary;
using AudioStreamerLibrary.Devices;
using CommonControls;
using CommonLibrary;
using IoDeviceLibrary.Devices;
using TelvotecControls.Forms;
using TelvotecControls.UserControls;
using NAudio.Telvotec.Devices;
using NAudioControls.Forms;
using NAudioControls.UserControls.AudioIo;

namespace RalriTec.Forms
{
    /// <summary>
    /// The explicit interface members at the end of the class pass ITelvotecDeviceDialogTools and
    /// IDeviceUserControl calls straight through to the inherited Form and base-dialog members, so
    /// callers can drive the dialog through those interfaces alone.
    /// </summary>
    public class TelvotecDeviceDialogTools : TelvotecDeviceDialog, ITelvotecDeviceDialogTools, ITelvotecUserControl,
        CommonControls.UserControls.IDeviceUserControl,
        NAudioControls.UserControls.IRemotePlayerUserControl,
        IoDeviceControls.UserControls.IDiscreteIoDeviceUserControl
    {
#region Fields

        /// <summary>
        /// Prefixed to every trace message, and also used as the form's Name in
        /// InitializeComponent.
        /// </summary>
        private const string className = "TelvotecDeviceDialogTools";
        /// <summary>
        /// Backing field for AudioStreamer. HandleDeviceChanged reads it through the property when
        /// no Telvotec device is attached, to decide whether the Audio and Presets pages are shown.
        /// </summary>
        private IAudioStreamerDevice audioStreamer;
        /// <summary>
        /// Backing field for Barionet, handed to DiscreteIoDeviceUserControl children by
        /// initializeBarionetControlData.
        /// </summary>
        private IDiscreteIoDevice barionet;

        /// <summary>
        /// Read once in the constructor from the CommonControls settings. It decides whether the
        /// Debug page is added, whether that page is initialized in HandleDeviceChanged, and
        /// whether the microphone control is put in DebugMode on load.
        /// </summary>
        private bool testMode = false;
        /// <summary>
        /// Starts from the TelvotecControls setting and is cleared after the first warning, so the
        /// Debug-tab warning appears at most once per dialog instance. The cleared value is never
        /// written back to settings.
        /// </summary>
        private bool showTestModeWarning = false;

#endregion Fields


#region Properties

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public IAudioStreamerDevice AudioStreamer
        {
            // Returns the stored streamer, which may be null. HandleDeviceChanged treats null as
            // "no streamer" and hides the audio pages.
            get { return audioStreamer; }
            set
            {
                // Assigning the same reference again does nothing, so the device refresh and the
                // control-tree walk run only on a real change.
                if (audioStreamer != value)
                {
                    setAudioStreamer(value);
                }
            }
        }
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public string SelectedAudioFile
        {
            // Returns an empty string, never null, when the audio control does not exist.
            get { return telvotecUserControlToolsAudio != null ? telvotecUserControlToolsAudio.SelectedAudioFile : string.Empty; }
            // Silently ignored when the audio control does not exist.
            set { if (telvotecUserControlToolsAudio != null) telvotecUserControlToolsAudio.SelectedAudioFile = value; }
        }
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public IRemoteAudioPlayer RemotePlayer
        {
            // Passes through to the audio control. Returns null when that control is absent.
            get { return telvotecUserControlToolsAudio != null ? telvotecUserControlToolsAudio.RemotePlayer : null; }
            set { if (telvotecUserControlToolsAudio != null) telvotecUserControlToolsAudio.RemotePlayer = value; }
        }
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public IDiscreteIoDevice Barionet
        {
            get { return barionet; }
            set
            {
                // As with AudioStreamer, only a different reference triggers setBarionet.
                if (barionet != value)
                {
                    setBarionet(value);
                }
            }
        }

#endregion Properties


#region Event Handlers

        /// <summary>
        /// Raised when the audio control reports a list change, and also after the normalizer adds
        /// a new file to the stored audio file list.
        /// </summary>
        public event EventHandler AudioFileListChanged;
        public event EventHandler SelectedAudioFileChanged;
        /// <summary>
        /// Raised for PlayAudio from both the audio control and the presets control, because
        /// InitializeComponent wires both to the same handler.
        /// </summary>
        public event EventHandler PlayAudio;

#endregion Event Handlers

        /// <summary>
        /// The declaration order is used as the target tab index in HandleDeviceChanged (Audio is
        /// 1, Presets is 3). Only Audio, Presets, Microphone and Debug have pages in this dialog,
        /// so the other names are skipped.
        /// </summary>
        private enum TabPageIndexType
        {
            TabPagePanTilt,
            TabPageAudio,
            TabPageVideo,
            TabPagePresets,
            TabPageMicrophone,
            TabPageMacros,
            TabPageDebug
        }

#region Constructors

        public TelvotecDeviceDialogTools() : base()
        {
            string modName = "::TelvotecDeviceDialogTools";
            Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + modName);

            // Must come first, because the tab pages and user controls used below are created
            // here.
            InitializeComponent();

            this.showTestModeWarning = TelvotecControls.Properties.Settings.Default.SettingShowDebugTabWarning;

            this.testMode = CommonControls.Properties.Settings.Default.SettingTestMode;

            // The designer adds all four pages. Clearing them and re-adding them in enum order
            // lets the Debug page be left out when not in test mode.
            this.tabControl.Controls.Clear();

            foreach (string name in Enum.GetNames(typeof(TabPageIndexType)))
            {
                if ((int)TabPageIndexType.TabPageAudio ==
                        (int)Enum.Parse(typeof(TabPageIndexType), name))
                {
                    this.tabControl.Controls.Add(tabPageAudio);
                }
                else if ((int)TabPageIndexType.TabPagePresets ==
                        (int)Enum.Parse(typeof(TabPageIndexType), name))
                {
                    this.tabControl.Controls.Add(tabPagePresets);
                }
                else if ((int)TabPageIndexType.TabPageMicrophone ==
                        (int)Enum.Parse(typeof(TabPageIndexType), name))
                {
                    this.tabControl.Controls.Add(tabPageMicrophone);
                }
                else if ((int)TabPageIndexType.TabPageDebug ==
                        (int)Enum.Parse(typeof(TabPageIndexType), name))
                {
                    // Outside test mode the Debug page is never added here, so its tab never
                    // appears.
                    if (testMode) this.tabControl.Controls.Add(tabPageDebug);
                }
            }

            // Subscribed after the pages are added, so building the tab set does not trigger the
            // Debug warning handler.
            this.tabControl.SelectedIndexChanged += new EventHandler(tabControl_SelectedIndexChanged);
        }

#endregion Constructors
        public override void SetNativeEnabled(bool enabled)
        {
            string modName = "::SetNativeEnabled";
            Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + modName);

            // The base call runs first, then the same enabled state is passed to the audio
            // control.
            base.SetNativeEnabled(enabled);
            if (telvotecUserControlToolsAudio != null)
                telvotecUserControlToolsAudio.SetNativeEnabled(enabled);
        }
        public void LoadAudioFileList()
        {
            string modName = "::LoadAudioFileList";
            Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + modName);

            // Null check guards against calls made before InitializeComponent has created the
            // control.
            if (telvotecUserControlToolsAudio != null)
                telvotecUserControlToolsAudio.LoadAudioFileList();
        }
        public void LoadAudioPresetList()
        {
            string modName = "::LoadAudioPresetList";
            Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + modName);

            if (telvotecUserControlToolsAudioPresets != null)
                telvotecUserControlToolsAudioPresets.LoadAudioPresets();
        }

        #region Protected Methods

        protected override void HandleDeviceChanged()
        {
            string modName = "::HandleDeviceChanged";
            Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + modName);

            try
            {
                // Layout is suspended while pages are removed and inserted. The finally block
                // resumes it even if an exception is logged.
                this.tabControl.SuspendLayout();

                // With no Telvotec object every page is removed. The early return inside the try
                // also skips the Debug initialization and the property refresh at the end of the
                // method.
                if (this.Telvotec == null)
                {
                    this.tabControl.Controls.Clear();
                    this.tabControl.ResumeLayout();
                    return;
                }

                // Remembered so the user's tab can be reselected after pages are removed or
                // inserted, provided that page is still present.
                TabPage selectedTabPage = this.tabControl.SelectedTab;

                // No Telvotec device: page visibility follows AudioStreamer alone. This branch
                // returns early as well, so HandleDevicePropertyChanged is not called from it.
                if (this.TelvotecDevice == null)
                {
                    if (this.AudioStreamer == null)
                    {
                        this.hideTabPage(tabPageAudio);
                        this.hideTabPage(tabPagePresets);
                    }
                    else
                    {
                        // At most one page is added per call. Audio is appended first, and Presets
                        // is appended only on a later call that finds Audio already present. Each
                        // added page goes to the end, at index Controls.Count.
                        if (this.tabControl.Controls.Contains(tabPageAudio) == false)
                        {
                            this.showTabPage(tabPageAudio, tabControl.Controls.Count);
                            if (selectedTabPage != null)
                                if (this.tabControl.Controls.Contains(selectedTabPage) == true)
                                    this.tabControl.SelectedTab = selectedTabPage;
                            // Only the page that was just added is reinitialized in this branch.
                            InitializeControlData(tabPageAudio);
                        }
                        else if (this.tabControl.Controls.Contains(tabPagePresets) == false)
                        {
                            this.showTabPage(tabPagePresets, tabControl.Controls.Count);
                            if (selectedTabPage != null)
                                if (this.tabControl.Controls.Contains(selectedTabPage) == true)
                                    this.tabControl.SelectedTab = selectedTabPage;
                            InitializeControlData(tabPagePresets);
                        }
                    }

                    return;
                }

                // Hide or Show Page Tabs
                string[] tabPageNames = Enum.GetNames(typeof(TabPageIndexType));

                // Runs from the last enum name back to the first, removing Audio and Presets when
                // the device has neither an audio amplifier nor an audio streamer. hideTabPage
                // does nothing for pages already absent.
                for (int i = tabPageNames.Length - 1; i >= 0; i--)
                {
                    if (this.TelvotecDevice.HasAudioAmplifier == false
                        && this.TelvotecDevice.HasAudioStreamer == false)
                    {
                        if ((int)Enum.Parse(typeof(TabPageIndexType), tabPageNames[i]) ==
                                (int)TabPageIndexType.TabPageAudio)
                            this.hideTabPage(tabPageAudio);
                        if ((int)Enum.Parse(typeof(TabPageIndexType), tabPageNames[i]) ==
                                (int)TabPageIndexType.TabPagePresets)
                            this.hideTabPage(tabPagePresets);
                    }
                }
                // When the device has an amplifier or a streamer, each page goes to its enum
                // position, capped at the current tab count. Example: tabs [Microphone, Debug]
                // with count 2. Audio (i=1) is inserted at 1, giving [Microphone, Audio, Debug].
                // Presets (i=3) is capped to 3 = count and appended, giving [Microphone, Audio,
                // Debug, Presets].
                for (int i = 0; i < tabPageNames.Length; i++)
                {
                    if (this.TelvotecDevice.HasAudioAmplifier == true
                        || this.TelvotecDevice.HasAudioStreamer == true)
                    {
                        int index = i;
                        // insertTabPage throws for an index above TabCount, so the enum position
                        // is capped to keep the call in range.
                        if (index > tabControl.Controls.Count)
                            index = tabControl.Controls.Count;

                        if ((int)Enum.Parse(typeof(TabPageIndexType), tabPageNames[i]) ==
                                (int)TabPageIndexType.TabPageAudio)
                            this.showTabPage(tabPageAudio, index);
                        else if ((int)Enum.Parse(typeof(TabPageIndexType), tabPageNames[i]) ==
                                (int)TabPageIndexType.TabPagePresets)
                            this.showTabPage(tabPagePresets, index);
                    }
                }

                if (selectedTabPage != null)
                    if (this.tabControl.Controls.Contains(selectedTabPage) == true)
                        this.tabControl.SelectedTab = selectedTabPage;

                // BarixUsbDisabled is raised only while the Audio and Presets pages are
                // reinitialized and lowered straight after. InitializeControlData runs on both
                // pages whether or not they are currently shown.
                telvotecUserControlToolsAudio.BarixUsbDisabled = true;
                InitializeControlData(tabPageAudio);
                InitializeControlData(tabPagePresets);
                telvotecUserControlToolsAudio.BarixUsbDisabled = false;
            }
            catch (Exception ex)
            {
                // Any exception in the page update is logged and swallowed. The code after the
                // finally block still runs.
                Debugging.TRACE_EVENT(TraceEventType.Error, Debugging.TraceEventId.Exception, className + modName + ": Exception: " + ex.ToString());
            }
            finally
            {
                this.tabControl.ResumeLayout();
            }

            // The Debug page is initialized only in test mode, matching the constructor, which
            // adds it only then.
            if (testMode)
                InitializeControlData(tabPageDebug);
            // Refreshes the microphone state for the new device. The early returns above skip this
            // call.
            this.HandleDevicePropertyChanged();
        }
        protected override void HandleDevicePropertyChanged()
        {
            string modName = "::HandleDevicePropertyChanged";
            Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + modName);

            base.HandleDevicePropertyChanged();
            // Nothing to update unless a device is attached and its audio streamer is connected.
            // In those cases the microphone indicator keeps its last value.
            if (this.TelvotecDevice == null)
                return;
            if (!this.TelvotecDevice.AudioStreamerConnected)
                return;
            // The microphone shows as on only while the stream state is NullCaptureInput. Every
            // other state sets it off.
            if (this.TelvotecDevice.AudioStreamer.AudioStreamState ==
                    AudioStreamerLibrary.AudioIo.AudioStateType.NullCaptureInput)
            {
                userControlMicrophoneSettings.MicrophoneIsOn = true;
            }
            else
            {
                userControlMicrophoneSettings.MicrophoneIsOn = false;
            }
        }
        protected override void OnClosed(EventArgs e)
        {
            string modName = "::OnClosed";
            Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + modName);

            base.OnClosed(e);

            // Normalizer settings are saved on close, separately from the dialog geometry saved
            // below.
            if (userControlNormalizer != null)
                userControlNormalizer.SaveSettings();
            Point dialogLocation = this.Location;
            // A zero or negative X or Y is replaced with the centered child-form location, so
            // off-screen or unset positions are not stored.
            if (dialogLocation.X <= 0 || dialogLocation.Y <= 0)
                dialogLocation = this.GetChildFormCenterLocation(this.Size);
            TelvotecControls.Properties.Settings.Default.SettingToolsDialogLocation = dialogLocation;

            Size dialogSize = this.Size;
            // The size is clamped into the form's limits before saving. For example, a width of
            // 2000 is stored as 1470, and a height of 300 is stored as 335.
            if (dialogSize.Width < this.MinimumSize.Width)
                dialogSize.Width = this.MinimumSize.Width;
            else if (dialogSize.Width > this.MaximumSize.Width)
                dialogSize.Width = this.MaximumSize.Width;
            if (dialogSize.Height < this.MinimumSize.Height)
                dialogSize.Height = this.MinimumSize.Height;
            else if (dialogSize.Height > this.MaximumSize.Height)
                dialogSize.Height = this.MaximumSize.Height;
            TelvotecControls.Properties.Settings.Default.SettingToolsDialogSize = dialogSize;

            // Writes both geometry settings in one save.
            TelvotecControls.Properties.Settings.Default.Save();
        }
        protected override void OnHelpButtonClicked(CancelEventArgs e)
        {
            string modName = "::OnHelpButtonClicked";
            Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + modName);

            // On the Debug tab, the help text comes from the debug control and replaces the
            // dialog's own HelpTitle and HelpMessage before base handling. On other tabs the
            // existing text is used unchanged.
            if (this.tabControl != null && this.tabControl.SelectedTab == this.tabPageDebug)
            {
                if (this.telvotecUserControlToolsDebug != null)
                {
                    this.HelpTitle = this.telvotecUserControlToolsDebug.HelpTitle;
                    this.HelpMessage = this.telvotecUserControlToolsDebug.HelpMessage;
                }
            }

            base.OnHelpButtonClicked(e);
        }
        protected override void OnLoad(EventArgs e)
        {
            string modName = "::OnLoad";
            Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + modName);

            base.OnLoad(e);

            // Same rule as OnClosed: a zero or negative coordinate falls back to the centered
            // location.
            Point dialogLocation = TelvotecControls.Properties.Settings.Default.SettingToolsDialogLocation;
            if (dialogLocation.X <= 0 || dialogLocation.Y <= 0)
                dialogLocation = this.GetChildFormCenterLocation(this.Size);
            this.Location = dialogLocation;

            Size dialogSize = TelvotecControls.Properties.Settings.Default.SettingToolsDialogSize;
            // Unlike OnClosed, an out-of-range stored size is not clamped but ignored. For
            // example, a stored width of 1500 leaves the designer size of 462 by 504 in place.
            if (dialogSize.Width >= this.MinimumSize.Width && dialogSize.Width <= this.MaximumSize.Width)
                if (dialogSize.Height >= this.MinimumSize.Height && dialogSize.Height <= this.MaximumSize.Height)
                    this.Size = dialogSize;

            if (testMode)
                this.userControlMicrophoneSettings.DebugMode = true;

            // The preset list is loaded on every load, after geometry is restored.
            this.LoadAudioPresetList();
        }
        protected override void OnShown(EventArgs e)
        {
            string modName = "::OnShown";
            Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + modName);

            base.OnShown(e);

            // Runs again once the form is visible, so the microphone indicator reflects the
            // device's current stream state.
            this.HandleDevicePropertyChanged();
        }

        #endregion Protected Methods

        #region Private Methods

        private void hideTabPage(TabPage tabPage)
        {
            string modName = "::hideTabPage";
            Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + modName);

            // Removing a page that is not present is a no-op. The page object stays alive in its
            // field and can be inserted again later.
            if (tabControl.TabPages.Contains(tabPage))
                tabControl.TabPages.Remove(tabPage);
        }
        private void showTabPage(TabPage tabPage, int index)
        {
            string modName = "::showTabPage";
            Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + modName);

            // The duplicate check happens here, so insertTabPage is reached only for absent pages.
            if (tabControl.TabPages.Contains(tabPage))
                return;
            insertTabPage(tabPage, index);
        }
        private void insertTabPage(TabPage tabPage, int index)
        {
            string modName = "::insertTabPage";
            Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + modName);

            if (tabControl.TabPages.Contains(tabPage))
                return;

            // Valid indexes run from 0 to TabCount inclusive. An index equal to TabCount means the
            // page is appended.
            if (index < 0 || index > tabControl.TabCount)
                throw new ArgumentException("Index out of Range.");

            // Add the tab to the end and then swap it with its
            // adjacent tab until it's at the desired location
            tabControl.TabPages.Add(tabPage);
            // The page bubbles left one place per swap. Example: [A,B,C] inserting D at 1 gives
            // [A,B,C,D], then [A,B,D,C], then [A,D,B,C], and stops at index 1. When the target is
            // the last slot, no swap happens.
            if (index < tabControl.TabCount - 1)
                do
                {
                    swapTabPages(tabPage, tabControl.TabPages[tabControl.TabPages.IndexOf(tabPage) - 1]);
                }
                while (tabControl.TabPages.IndexOf(tabPage) != index);
        }
        private void swapTabPages(TabPage tabPage1, TabPage tabPage2)
        {
            string modName = "::swapTabPages";
            Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + modName);

            // Both pages must already be in the tab control. Otherwise IndexOf would return -1 and
            // the indexer writes below would fail.
            if (!tabControl.TabPages.Contains(tabPage1) || !tabControl.TabPages.Contains(tabPage2))
                throw new ArgumentException("TabPages must be in the TabControls TabPageCollection.");

            // Both indexes are read before either write, so the second assignment uses the
            // original position of tabPage1.
            int Index1 = tabControl.TabPages.IndexOf(tabPage1);
            int Index2 = tabControl.TabPages.IndexOf(tabPage2);
            tabControl.TabPages[Index1] = tabPage2;
            tabControl.TabPages[Index2] = tabPage1;
        }
        private void setAudioStreamer(IAudioStreamerDevice value)
        {
            string modName = "::setAudioStreamer";
            Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + modName);

            // Stored before HandleDeviceChanged, which reads AudioStreamer to decide whether the
            // audio pages are shown.
            audioStreamer = value;

            this.HandleDeviceChanged();

            // Runs after the page update, so the walk reaches pages that HandleDeviceChanged has
            // just inserted.
            foreach (Control control in this.Controls)
            {
                initializeAudioStreamerControlData(control);
            }
        }
        /// <summary>
        /// Depth-first walk. A control that accepts an audio streamer receives it, and its own
        /// children are not visited. Other controls are searched recursively.
        /// </summary>
        private void initializeAudioStreamerControlData(Control control)
        {
            string modName = "::initializeAudioStreamerControlData";
            Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + modName);

            if (control is AudioStreamerControls.UserControls.IAudioStreamerUserControl)
            {
                ((AudioStreamerControls.UserControls.IAudioStreamerUserControl)control).AudioStreamer = this.AudioStreamer;
            }
            else if (control is TabControl)
            {
                // Only pages currently in the tab control are visited. A page hidden by
                // hideTabPage does not receive the streamer until a later call finds it shown.
                foreach (TabPage tabPage in (control as TabControl).TabPages)
                {
                    foreach (Control tabPageControl in tabPage.Controls)
                    {
                        initializeAudioStreamerControlData(tabPageControl);
                    }
                }
            }
            else
            {
                foreach (Control childControl in control.Controls)
                {
                    initializeAudioStreamerControlData(childControl);
                }
            }
        }
        /// <summary>
        /// Unlike setAudioStreamer, this does not call HandleDeviceChanged, so tab visibility is
        /// unaffected by the Barionet.
        /// </summary>
        private void setBarionet(IDiscreteIoDevice value)
        {
            string modName = "::setBarionet";
            Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + modName);

            barionet = value;

            foreach (Control control in this.Controls)
            {
                initializeBarionetControlData(control);
            }
        }
        private void initializeBarionetControlData(Control control)
        {
            string modName = "::initializeBarionetControlData";
            Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + modName);

            // Matches on the DiscreteIoDeviceUserControl class, not an interface. Matching
            // controls get the Barionet, and their children are not searched.
            if (control is IoDeviceControls.UserControls.DiscreteIoDeviceUserControl)
            {
                ((IoDeviceControls.UserControls.DiscreteIoDeviceUserControl)control).Barionet = this.Barionet;
            }
            else if (control is TabControl)
            {
                // As with the audio streamer walk, pages removed from the tab control are skipped.
                foreach (TabPage tabPage in (control as TabControl).TabPages)
                {
                    foreach (Control tabPageControl in tabPage.Controls)
                    {
                        initializeBarionetControlData(tabPageControl);
                    }
                }
            }
            else
            {
                foreach (Control childControl in control.Controls)
                {
                    initializeBarionetControlData(childControl);
                }
            }
        }

        #endregion Private Methods


        #region Event Handlers

        private void telvotecUserControlToolsAudio_AudioFileListChanged(object sender, EventArgs e)
        {
            string modName = "::telvotecUserControlToolsAudio_AudioFileListChanged";
            Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + modName);

            // Raised again with the dialog as sender, in place of the inner control.
            if (this.AudioFileListChanged != null)
                this.AudioFileListChanged(this, e);
        }
        private void telvotecUserControlToolsAudio_SelectedAudioFileChanged(object sender, EventArgs e)
        {
            string modName = "::telvotecUserControlToolsAudio_SelectedAudioFileChanged";
            Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + modName);

            if (this.SelectedAudioFileChanged != null)
                this.SelectedAudioFileChanged(this, e);
        }

        private void tabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            string modName = "::tabControl_SelectedIndexChanged";
            Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + modName);

            // Only selecting the Debug page can trigger the warning.
            if (this.tabControl == null || this.tabControl.SelectedTab != tabPageDebug)
                return;

            // The flag is cleared before the dialog is shown, so reselecting the tab while the
            // message is open cannot raise it a second time.
            if (showTestModeWarning)
            {
                showTestModeWarning = false;
                string message = "The Debug tab is for test purposes only."
                    + " Please cycle power on the unit after using any function on this tab.";
                string caption = StringResourceManager.Instance.Warning;
                MessageBoxIcon icon = MessageBoxIcon.Warning;
                MessageBoxButtons buttons = MessageBoxButtons.OK;
                this.ShowMessageDialog(message, caption, buttons, icon);
                Debugging.TRACE_EVENT(TraceEventType.Warning, Debugging.TraceEventId.Warning, className + modName + ": Test mode accepted");
            }
        }

        private void userControlNormalizer_AddAudioFileToDropDownList(object sender, EventArgs e)
        {
            string modName = "::userControlNormalizer_AddAudioFileToDropDownList";
            Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + modName);

            // An empty output path, or one with no file-name part (for example, a path ending in a
            // directory separator), is not added.
            if (string.IsNullOrEmpty(this.userControlNormalizer.OutputFilePathFull))
                return;
            if (string.IsNullOrEmpty(Path.GetFileName(this.userControlNormalizer.OutputFilePathFull)))
                return;

            StringCollection settingAudioFiles = AudioStreamerLibrary.DataManager.Instance.SettingAudioFiles;

            // The shared list may be null. In that case a new collection is created and stored
            // back in DataManager before use.
            if (settingAudioFiles == null)
                settingAudioFiles = AudioStreamerLibrary.DataManager.Instance.SettingAudioFiles = new StringCollection();
            // The duplicate check uses exact, case-sensitive string equality, so the same file
            // written with different casing is added twice.
            for (int i = 0; i < settingAudioFiles.Count; i++)
            {
                if (this.userControlNormalizer.OutputFilePathFull == settingAudioFiles[i])
                    return;
            }
            settingAudioFiles.Add(this.userControlNormalizer.OutputFilePathFull);
            // Saves the AudioStreamerControls settings after the new path is appended to
            // DataManager's collection.
            AudioStreamerControls.Properties.Settings.Default.Save();

            // The file list is reloaded before AudioFileListChanged is raised, so listeners see
            // the new entry.
            this.LoadAudioFileList();

            if (this.AudioFileListChanged != null)
                this.AudioFileListChanged(this, e);
        }

        private void telvotecUserControlToolsAudio_PlayAudio(object sender, EventArgs e)
        {
            string modName = "::telvotecUserControlToolsAudio_PlayAudio";
            Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + modName);

            // Unlike the other relays, this one forwards the original sender, so listeners can
            // tell whether the audio or the presets control asked to play.
            if (this.PlayAudio != null)
                this.PlayAudio(sender, e);
        }

        #endregion Event Handlers


#region Generated Code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// The four TabPage fields keep their pages alive even while they are removed from this
        /// control. This lets showTabPage put them back later.
        /// </summary>
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tabPageAudio;
        private TelvotecControls.UserControls.TelvotecUserControlToolsAudio telvotecUserControlToolsAudio;
        private System.Windows.Forms.TabPage tabPageDebug;
        private RalriTec.UserControls.TelvotecUserControlToolsDebug telvotecUserControlToolsDebug;
        private System.Windows.Forms.TabPage tabPageMicrophone;
        private NAudioControls.UserControls.AudioIo.UserControlMicrophoneSettings userControlMicrophoneSettings;
        private System.Windows.Forms.TabPage tabPagePresets;
        private TelvotecControls.UserControls.TelvotecUserControlToolsAudioPresets telvotecUserControlToolsAudioPresets;
        private NAudioControls.UserControls.AudioIo.UserControlNormalizer userControlNormalizer;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container only on an explicit dispose. Finalizer-driven calls
            // go straight to the base.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPageAudio = new System.Windows.Forms.TabPage();
            this.telvotecUserControlToolsAudio = new TelvotecControls.UserControls.TelvotecUserControlToolsAudio();
            this.tabPagePresets = new System.Windows.Forms.TabPage();
            this.telvotecUserControlToolsAudioPresets = new TelvotecControls.UserControls.TelvotecUserControlToolsAudioPresets();
            this.tabPageMicrophone = new System.Windows.Forms.TabPage();
            this.userControlNormalizer = new NAudioControls.UserControls.AudioIo.UserControlNormalizer();
            this.userControlMicrophoneSettings = new NAudioControls.UserControls.AudioIo.UserControlMicrophoneSettings();
            this.tabPageDebug = new System.Windows.Forms.TabPage();
            this.telvotecUserControlToolsDebug = new RalriTec.UserControls.TelvotecUserControlToolsDebug();
            this.PanelMain.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.tabPageAudio.SuspendLayout();
            this.tabPagePresets.SuspendLayout();
            this.tabPageMicrophone.SuspendLayout();
            this.tabPageDebug.SuspendLayout();
            this.SuspendLayout();
            // 
            // PanelMain
            // 
            this.PanelMain.Controls.Add(this.tabControl);
            this.PanelMain.Size = new System.Drawing.Size(462, 504);
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabPageAudio);
            this.tabControl.Controls.Add(this.tabPagePresets);
            this.tabControl.Controls.Add(this.tabPageMicrophone);
            this.tabControl.Controls.Add(this.tabPageDebug);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.Location = new System.Drawing.Point(0, 0);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(462, 504);
            this.tabControl.TabIndex = 0;
            // 
            // tabPageAudio
            // 
            this.tabPageAudio.Controls.Add(this.telvotecUserControlToolsAudio);
            this.tabPageAudio.Location = new System.Drawing.Point(4, 22);
            this.tabPageAudio.Name = "tabPageAudio";
            this.tabPageAudio.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageAudio.Size = new System.Drawing.Size(454, 478);
            this.tabPageAudio.TabIndex = 5;
            this.tabPageAudio.Text = StringResourceManager.Instance.Audio;
            this.tabPageAudio.UseVisualStyleBackColor = true;
            // 
            // telvotecUserControlToolsAudio
            // 
            this.telvotecUserControlToolsAudio.BackColor = System.Drawing.Color.Transparent;
            this.telvotecUserControlToolsAudio.Dock = System.Windows.Forms.DockStyle.Fill;
            this.telvotecUserControlToolsAudio.Location = new System.Drawing.Point(3, 3);
            this.telvotecUserControlToolsAudio.Margin = new System.Windows.Forms.Padding(1);
            this.telvotecUserControlToolsAudio.Name = "telvotecUserControlToolsAudio";
            this.telvotecUserControlToolsAudio.Size = new System.Drawing.Size(448, 472);
            this.telvotecUserControlToolsAudio.TabIndex = 6;
            this.telvotecUserControlToolsAudio.AudioFileListChanged += new System.EventHandler(this.telvotecUserControlToolsAudio_AudioFileListChanged);
            this.telvotecUserControlToolsAudio.PlayAudio += new System.EventHandler(this.telvotecUserControlToolsAudio_PlayAudio);
            this.telvotecUserControlToolsAudio.SelectedAudioFileChanged += new System.EventHandler(this.telvotecUserControlToolsAudio_SelectedAudioFileChanged);
            // 
            // tabPagePresets
            // 
            this.tabPagePresets.Controls.Add(this.telvotecUserControlToolsAudioPresets);
            this.tabPagePresets.Location = new System.Drawing.Point(4, 22);
            this.tabPagePresets.Name = "tabPagePresets";
            this.tabPagePresets.Padding = new System.Windows.Forms.Padding(3);
            this.tabPagePresets.Size = new System.Drawing.Size(276, 236);
            this.tabPagePresets.TabIndex = 11;
            this.tabPagePresets.Text = StringResourceManager.Instance.Presets;
            this.tabPagePresets.UseVisualStyleBackColor = true;
            // 
            // telvotecUserControlToolsAudioPresets
            // 
            this.telvotecUserControlToolsAudioPresets.BackColor = System.Drawing.Color.Transparent;
            this.telvotecUserControlToolsAudioPresets.Dock = System.Windows.Forms.DockStyle.Fill;
            this.telvotecUserControlToolsAudioPresets.Location = new System.Drawing.Point(3, 3);
            this.telvotecUserControlToolsAudioPresets.Margin = new System.Windows.Forms.Padding(1);
            this.telvotecUserControlToolsAudioPresets.Name = "telvotecUserControlToolsAudioPresets";
            this.telvotecUserControlToolsAudioPresets.Size = new System.Drawing.Size(270, 230);
            this.telvotecUserControlToolsAudioPresets.TabIndex = 0;
            this.telvotecUserControlToolsAudioPresets.PlayAudio += new System.EventHandler(this.telvotecUserControlToolsAudio_PlayAudio);
            // 
            // tabPageMicrophone
            // 
            this.tabPageMicrophone.Controls.Add(this.userControlNormalizer);
            this.tabPageMicrophone.Controls.Add(this.userControlMicrophoneSettings);
            this.tabPageMicrophone.Location = new System.Drawing.Point(4, 22);
            this.tabPageMicrophone.Name = "tabPageMicrophone";
            this.tabPageMicrophone.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageMicrophone.Size = new System.Drawing.Size(454, 478);
            this.tabPageMicrophone.TabIndex = 10;
            this.tabPageMicrophone.Text = StringResourceManager.Instance.Microphone;
            this.tabPageMicrophone.UseVisualStyleBackColor = true;
            // 
            // userControlNormalizer
            // 
            this.userControlNormalizer.BackColor = System.Drawing.Color.Transparent;
            this.userControlNormalizer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.userControlNormalizer.Dock = System.Windows.Forms.DockStyle.Top;
            this.userControlNormalizer.InputBufferCount = 3;
            this.userControlNormalizer.InputBufferSize = 4800;
            this.userControlNormalizer.Location = new System.Drawing.Point(3, 282);
            this.userControlNormalizer.Margin = new System.Windows.Forms.Padding(1);
            this.userControlNormalizer.Name = "userControlNormalizer";
            this.userControlNormalizer.Size = new System.Drawing.Size(448, 79);
            this.userControlNormalizer.TabIndex = 1;
            this.userControlNormalizer.AddAudioFileToDropDownList += new System.EventHandler(this.userControlNormalizer_AddAudioFileToDropDownList);
            // 
            // userControlMicrophoneSettings
            // 
            this.userControlMicrophoneSettings.BackColor = System.Drawing.Color.Transparent;
            this.userControlMicrophoneSettings.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.userControlMicrophoneSettings.DirectionsText = "Adjust the Mic Volume slider so that the Clip indicator does not light while speakin" +
    "g into the Mic";
            this.userControlMicrophoneSettings.Dock = System.Windows.Forms.DockStyle.Top;
            this.userControlMicrophoneSettings.Location = new System.Drawing.Point(3, 3);
            this.userControlMicrophoneSettings.Margin = new System.Windows.Forms.Padding(0);
            this.userControlMicrophoneSettings.MinimumSize = new System.Drawing.Size(442, 279);
            this.userControlMicrophoneSettings.Name = "userControlMicrophoneSettings";
            this.userControlMicrophoneSettings.PcmCompressionOnly = true;
            this.userControlMicrophoneSettings.Size = new System.Drawing.Size(448, 279);
            this.userControlMicrophoneSettings.TabIndex = 0;
            this.userControlMicrophoneSettings.Title = StringResourceManager.Instance.Microphone;
            // 
            // tabPageDebug
            // 
            this.tabPageDebug.Controls.Add(this.telvotecUserControlToolsDebug);
            this.tabPageDebug.Location = new System.Drawing.Point(4, 22);
            this.tabPageDebug.Name = "tabPageDebug";
            this.tabPageDebug.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageDebug.Size = new System.Drawing.Size(276, 236);
            this.tabPageDebug.TabIndex = 9;
            this.tabPageDebug.Text = StringResourceManager.Instance.Debug;
            this.tabPageDebug.UseVisualStyleBackColor = true;
            // 
            // telvotecUserControlToolsDebug
            // 
            this.telvotecUserControlToolsDebug.BackColor = System.Drawing.Color.Transparent;
            this.telvotecUserControlToolsDebug.Dock = System.Windows.Forms.DockStyle.Fill;
            this.telvotecUserControlToolsDebug.Location = new System.Drawing.Point(3, 3);
            this.telvotecUserControlToolsDebug.Margin = new System.Windows.Forms.Padding(1);
            this.telvotecUserControlToolsDebug.Name = "telvotecUserControlToolsDebug";
            this.telvotecUserControlToolsDebug.Size = new System.Drawing.Size(270, 230);
            this.telvotecUserControlToolsDebug.TabIndex = 0;
            // 
            // TelvotecDeviceDialogTools
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(462, 504);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.MaximumSize = new System.Drawing.Size(1470, 807);
            this.MinimumSize = new System.Drawing.Size(226, 335);
            this.Name = className; // "TelvotecDeviceDialogTools";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Text = StringResourceManager.Instance.Tools;
            this.PanelMain.ResumeLayout(false);
            this.tabControl.ResumeLayout(false);
            this.tabPageAudio.ResumeLayout(false);
            this.tabPagePresets.ResumeLayout(false);
            this.tabPageMicrophone.ResumeLayout(false);
            this.tabPageDebug.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// The explicit interface members below pass straight through to the matching Form members.
        /// </summary>
        bool ITelvotecDeviceDialogTools.IsDisposed { get { return this.IsDisposed; } }
        Form ITelvotecDeviceDialogTools.Owner { get { return this.Owner; } set { this.Owner = value; } }
        bool ITelvotecDeviceDialogTools.Visible { get { return this.Visible; } set { this.Visible = value; } }

        /// <summary>
        /// Handlers added through the interface are attached to the form's own FormClosed event, so
        /// removing them through the interface works the same way.
        /// </summary>
        event FormClosedEventHandler ITelvotecDeviceDialogTools.FormClosed
        {
            add
            {
                this.FormClosed += value;
            }
            remove
            {
                this.FormClosed -= value;
            }
        }
        void ITelvotecDeviceDialogTools.Show()
        {
            this.Show();
        }
        void ITelvotecDeviceDialogTools.BringToFront()
        {
            this.BringToFront();
        }

        /// <summary>
        /// Exposes the inherited Device through IDeviceUserControl. Setting it goes through the
        /// base property, which presumably triggers the base dialog's device-change handling.
        /// </summary>
        CommonLibrary.Devices.ICommunicationsDevice CommonControls.UserControls.IDeviceUserControl.Device
        {
            get
            {
                return this.Device;
            }
            set
            {
                this.Device = value;
            }
        }
        #endregion
#endregion
    }
}
