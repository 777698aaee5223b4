/*
 * Customizes the common options dialog with RalriTec pages. Factory overrides supply the general,
 * device and information-server pages. OnLoad creates six extra detail controls once each, adds
 * text-to-speech and discovery as root tree nodes, and registers the device pages through
 * AddDeviceNode. Tree selections are moved to the UI thread and then routed by node text to the
 * matching page in the details panel. A restore-defaults keeps the multicast list, automation
 * events and audio presets.
 */
using System;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Windows.Forms;
using AudioStreamerControls.UserControls;
using AudioStreamerControls.UserControls.Options;
using AudioStreamerLibrary;
using CommonControls.UserControls;
using CommonControls.UserControls.Options;
using CommonLibrary;
using IoDeviceControls.UserControls;
using TelvotecControls.Forms;
using TelvotecLibrary.Devices;
using MassNotificationControls.UserControls;
using NAudioControls.UserControls.AudioIo;
using RouterControls.UserControls;

namespace RalriTec.UserControls
{
	/// <summary>
	///  Interface class to Options and Settings User Control.
	/// </summary>
	public class OptionsUserControl : CommonControls.UserControls.Options.OptionsUserControl
	{
		#region Private Constant Fields

		/// <summary>
		/// Prefix for trace messages; each method appends its own MethodName constant to it.
		/// </summary>
		private const string className = "OptionsAndSettingsUserControl";

		#endregion

		#region Private Instance Fields

		/// <summary>
		///  The tree view options AfterSelect Event handler.
		/// </summary>
		private TreeViewEventHandler treeViewOptionsAfterSelectEventHandler;

		/// <summary>
		/// These detail controls stay null until OnLoad creates them.
		/// selectOptionDetailsUserControl null-checks each one before comparing its Title, so a
		/// selection that comes before load falls through to the base handler.
		/// </summary>
		private OptionsDetailsTextToSpeechUserControl optionsDetailsTextToSpeechUserControl;
		private OptionDetailsRalriTecDiscoveryUserControl optionDetailsDiscoveryUserControl;
		private OptionDetailsAudioStreamerUserControl optionDetailsAudioStreamerUserControl;
		private OptionDetailsRouterUserControl optionDetailsRouterUserControl;
		private OptionDetailsMassNotificationUserControl optionDetailsMassNotificationUserControl;
		private OptionDetailsBarionetUserControl optionDetailsBarionetUserControl;

		#endregion

		#region Constructors

		/// <summary>
		/// 	Default Constructor.
		/// </summary>
		public OptionsUserControl()
			: base()
		{
			// The delegate built at the end of this constructor points back at the
			// TreeViewOptions_AfterSelect override. That lets a cross-thread selection re-enter
			// the same method on the UI thread through BeginInvoke.
			const string MethodName = "::OptionsUserControl";

			Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + MethodName);

			// Required for Windows Form Designer support
			InitializeComponent();

			// Remove a few nodes we don't need
			HideOptionDetailsGeneralDirectInput = true;
			HideOptionDetailsGeneralUnits = false;

			// Wire Event Handlers
			treeViewOptionsAfterSelectEventHandler = new TreeViewEventHandler(TreeViewOptions_AfterSelect);
		}

		#endregion

		#region Base Class Overrides

		/// <summary>
		/// Gets the general environment option details user control.
		/// </summary>
		protected override OptionDetailsGeneralEnvironmentUserControl GetOptionDetailsGeneralEnvironmentUserControl()
		{
			const string MethodName = "::GetOptionDetailsGeneralEnvironmentUserControl";

			Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + MethodName);

			// Returns the RalriTec variant typed as the common environment page, so callers of
			// this hook get it in place of the base page.
			return new OptionDetailsRalriTecGeneralEnvironmentUserControl();
		}

		/// <summary>
		/// Gets the selected option details user control.
		/// </summary>
		protected override OptionDetailsDeviceGeneralUserControl GetOptionDetailsDeviceGeneralUserControl()
		{
			const string MethodName = "::GetOptionDetailsDeviceGeneralUserControl";

			Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + MethodName);

			// A new instance is built on every call. OnLoad passes the result straight to
			// AddDeviceNode, so each load hands over a fresh general-device page rather than a
			// cached one.
			return new OptionDetailsRalriTecGeneralUserControl();
		}

		/// <summary>
		/// Gets the selected option details user control.
		/// </summary>
		protected override CommonControls.UserControls.Options.OptionDetailsInformationServerUserControl GetOptionDetailsInformationServerUserControl()
		{
			const string MethodName = "::GetOptionDetailsInformationServerUserControl";

			Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + MethodName);

			// Returns the Telvotec page typed as the common base class. The object initializer
			// passes it this control's GlobalInputEventManager, so both share one input event
			// source.
			return new TelvotecControls.UserControls.Options.OptionDetailsInformationServerUserControl
			{
				GlobalInputEventManager = GlobalInputEventManager
			};
		}

		/// <summary>
		/// Captures three user settings, lets the base reset everything, then writes those three
		/// back, so restoring defaults leaves them as they were.
		/// </summary>
		protected override void RestoreDefaultOptionSettings()
		{
			const string MethodName = "::RestoreDefaultOptionSettings";

			Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + MethodName);

			// Save some things we don't want overwritten
			var saveMulticastList = new StringCollection();
			// Copies the multicast entries into a new StringCollection before the base reset runs.
			foreach (var multicast in AudioStreamerLibrary.DataManager.Instance.SettingMulticastList)
			{
				saveMulticastList.Add(multicast);
			}
			// Unlike the two lists, the automation events are kept as the value read from the
			// setting rather than being copied entry by entry.
			var saveSettingAutomationEvents = CommonLibrary.DataManager.Instance.SettingAutomationEvents;
			var saveSettingAudioPresetList = new StringCollection();
			foreach (var preset in AudioStreamerLibrary.DataManager.Instance.SettingAudioPresets)
			{
				// We want to persist the Preset list as it is required when
				// entering a preset in the OptionDetailsBarionetUserControl.
				saveSettingAudioPresetList.Add(preset);
			}

			base.RestoreDefaultOptionSettings();

			CommonLibrary.DataManager.Instance.SettingAutomationEvents = saveSettingAutomationEvents;
			// Only the CommonLibrary store is saved here. The two AudioStreamerLibrary settings
			// are assigned after this Save, and this method does not save them itself.
			CommonLibrary.DataManager.Instance.Save();	// Preserve only what we need so far

			AudioStreamerLibrary.DataManager.Instance.SettingAudioPresets = saveSettingAudioPresetList;
			AudioStreamerLibrary.DataManager.Instance.SettingMulticastList = saveMulticastList;
		}

		/// <summary>
		///    Raises the load event.
		/// </summary>
		///
		/// <param name="e">Event information to send to registered event handlers.</param>
		protected override void OnLoad(EventArgs e)
		{
			const string MethodName = "::OnLoad";

			Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + MethodName);

			// Each extra control below is created only while its field is still null, so a
			// repeated load does not build duplicates.
			base.OnLoad(e);

			if (optionsDetailsTextToSpeechUserControl == null)
			{
				optionsDetailsTextToSpeechUserControl = new OptionsDetailsTextToSpeechUserControl();
				optionsDetailsTextToSpeechUserControl.Name = "optionsDetailsTextToSpeechUserControl";
				AddOptionDetailsUserControlToList(optionsDetailsTextToSpeechUserControl);

				// The Contains check keeps the text-to-speech node from being added to the tree's
				// root a second time.
				if (TreeViewOptions.Nodes.Contains(optionsDetailsTextToSpeechUserControl.TreeNodeDetails) == false)
				{
					TreeViewOptions.Nodes.Add(optionsDetailsTextToSpeechUserControl.TreeNodeDetails);
				}
			}

			if (optionDetailsDiscoveryUserControl == null)
			{
				optionDetailsDiscoveryUserControl = new OptionDetailsRalriTecDiscoveryUserControl();
				optionDetailsDiscoveryUserControl.Name = "optionDetailsDiscoveryUserControl";
				AddOptionDetailsUserControlToList(optionDetailsDiscoveryUserControl);

				if (TreeViewOptions.Nodes.Contains(optionDetailsDiscoveryUserControl.TreeNodeDetails) == false)
				{
					TreeViewOptions.Nodes.Add(optionDetailsDiscoveryUserControl.TreeNodeDetails);
				}
			}

			if (optionDetailsAudioStreamerUserControl == null)
			{
				optionDetailsAudioStreamerUserControl = new OptionDetailsAudioStreamerUserControl();
				optionDetailsAudioStreamerUserControl.Name = "optionDetailsAudioStreamerUserControl";
				optionDetailsAudioStreamerUserControl.UseBarixUserControlPresets = true;
				// The handler is attached only inside the creation block, so it is subscribed once
				// for the control's lifetime.
				optionDetailsAudioStreamerUserControl.ManagePresetList += optionDetailsAudioStreamerUserControl_ManagePresetList;
				AddOptionDetailsUserControlToList(optionDetailsAudioStreamerUserControl);
			}

			if (optionDetailsRouterUserControl == null)
			{
				optionDetailsRouterUserControl = new OptionDetailsRouterUserControl();
				optionDetailsRouterUserControl.Name = "optionDetailsRouterUserControl";
				AddOptionDetailsUserControlToList(optionDetailsRouterUserControl);
			}

			if (optionDetailsMassNotificationUserControl == null)
			{
				optionDetailsMassNotificationUserControl = new OptionDetailsMassNotificationUserControl();
				optionDetailsMassNotificationUserControl.Name = "optionDetailsMassNotificationUserControl";
				AddOptionDetailsUserControlToList(optionDetailsMassNotificationUserControl);
			}

			if (optionDetailsBarionetUserControl == null)
			{
				optionDetailsBarionetUserControl = new OptionDetailsBarionetUserControl();
				optionDetailsBarionetUserControl.Name = "optionDetailsBarionetUserControl";
				AddOptionDetailsUserControlToList(optionDetailsBarionetUserControl);
			}

			// These calls sit outside the null guards and run on every load. The general-device
			// page comes from the factory method, so it is a new instance each time.
			AddDeviceNode(GetOptionDetailsDeviceGeneralUserControl());
			AddDeviceNode(optionDetailsAudioStreamerUserControl);
			AddDeviceNode(optionDetailsRouterUserControl);
			AddDeviceNode(optionDetailsMassNotificationUserControl);
			AddDeviceNode(optionDetailsBarionetUserControl);

			// Runs only after all six detail controls have been created and registered with
			// AddOptionDetailsUserControlToList.
			LoadOptionSettings();
		}

		/// <summary>
		/// Called off the UI thread, it reposts itself through BeginInvoke with the same sender and
		/// arguments and returns at once. If BeginInvoke throws, the exception is traced and the
		/// selection is dropped. On the UI thread it goes straight to
		/// selectOptionDetailsUserControl.
		/// </summary>
		protected override void TreeViewOptions_AfterSelect(object sender, TreeViewEventArgs e)
		{
			const string MethodName = "::TreeViewOptions_AfterSelect";

			Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + MethodName);

			// When changing this method one must switch to the GUI thread as all
			// GUI triggers are forbidden outside this thread otherwise.
			if (InvokeRequired)
			{
				try
				{
					BeginInvoke(treeViewOptionsAfterSelectEventHandler, sender, e);
				}
				catch (Exception exception)
				{
					Debugging.TRACE_EVENT(TraceEventType.Error, Debugging.TraceEventId.Exception, className + MethodName + ": BeginInvoke Exception: " + exception);
				}
			}
			else
			{
				selectOptionDetailsUserControl(sender, e);
			}
		}

		/// <summary>
		/// Picks a page by comparing the node's text with each control's Title. The Devices node
		/// and its children are matched against the four device pages; all other nodes are matched
		/// against text-to-speech and discovery. Unmatched nodes go to the base handler. Example: a
		/// child of Devices whose text equals the router control's Title docks the router control
		/// to fill the panel.
		/// </summary>
		private void selectOptionDetailsUserControl(object sender, TreeViewEventArgs e)
		{
			const string MethodName = "::selectOptionDetailsUserControl";

			Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + MethodName);

			try
			{
				PanelOptionDetails.SuspendLayout();
				// The panel is cleared first, so the Contains checks below are always false and
				// the chosen control is always re-added and docked.
				PanelOptionDetails.Controls.Clear();

				// Matching is by displayed text only. If two pages share a title, the first one
				// tested in this chain wins.
				if (e.Node.Text == CommonControls.StringResourceManager.Instance.Devices
					|| (e.Node.Parent != null && e.Node.Parent.Text == CommonControls.StringResourceManager.Instance.Devices))
				{
					if (optionDetailsAudioStreamerUserControl != null && e.Node.Text == optionDetailsAudioStreamerUserControl.Title)
					{
						if (PanelOptionDetails.Controls.Contains(optionDetailsAudioStreamerUserControl) == false)
						{
							optionDetailsAudioStreamerUserControl.Dock = DockStyle.Fill;
							PanelOptionDetails.Controls.Add(optionDetailsAudioStreamerUserControl);
						}
					}
					else if (optionDetailsRouterUserControl != null && e.Node.Text == optionDetailsRouterUserControl.Title)
					{
						if (PanelOptionDetails.Controls.Contains(optionDetailsRouterUserControl) == false)
						{
							optionDetailsRouterUserControl.Dock = DockStyle.Fill;
							PanelOptionDetails.Controls.Add(optionDetailsRouterUserControl);
						}
					}
					else if (optionDetailsMassNotificationUserControl != null && e.Node.Text == optionDetailsMassNotificationUserControl.Title)
					{
						if (PanelOptionDetails.Controls.Contains(optionDetailsMassNotificationUserControl) == false)
						{
							optionDetailsMassNotificationUserControl.Dock = DockStyle.Fill;
							PanelOptionDetails.Controls.Add(optionDetailsMassNotificationUserControl);
						}
					}
					else if (optionDetailsBarionetUserControl != null && e.Node.Text == optionDetailsBarionetUserControl.Title)
					{
						if (PanelOptionDetails.Controls.Contains(optionDetailsBarionetUserControl) == false)
						{
							optionDetailsBarionetUserControl.Dock = DockStyle.Fill;
							PanelOptionDetails.Controls.Add(optionDetailsBarionetUserControl);
						}
					}
					else
					{
						// The Devices node itself, and device children not handled here, such as
						// the general-device page, are left to the base implementation.
						base.TreeViewOptions_AfterSelect(sender, e);
					}
				}
				else
				{
					if (optionsDetailsTextToSpeechUserControl != null && e.Node.Text == optionsDetailsTextToSpeechUserControl.Title)
					{
						if (PanelOptionDetails.Controls.Contains(optionsDetailsTextToSpeechUserControl) == false)
						{
							optionsDetailsTextToSpeechUserControl.Dock = DockStyle.Fill;
							PanelOptionDetails.Controls.Add(optionsDetailsTextToSpeechUserControl);
						}
					}
					else if (optionDetailsDiscoveryUserControl != null && e.Node.Text == optionDetailsDiscoveryUserControl.Title)
					{
						if (PanelOptionDetails.Controls.Contains(optionDetailsDiscoveryUserControl) == false)
						{
							optionDetailsDiscoveryUserControl.Dock = DockStyle.Fill;
							PanelOptionDetails.Controls.Add(optionDetailsDiscoveryUserControl);
						}
					}
					else
					{
						base.TreeViewOptions_AfterSelect(sender, e);
					}
				}

				PanelOptionDetails.ResumeLayout(false);
				// ResumeLayout(false) skips the immediate layout pass, and PerformLayout then lays
				// out the panel once with the newly docked control.
				PanelOptionDetails.PerformLayout();
			}
			catch (Exception exception)
			{
				Debugging.TRACE_EVENT(TraceEventType.Error, Debugging.TraceEventId.Exception, className + MethodName + ": Exception: " + exception);
			}
		}

		#endregion

		#region Private Helpers

		/// <summary>
		/// Shows the audio preset list manager as a modal dialog, placed by
		/// SetChildFormStartPosition, and disposes it once the dialog closes. Any exception is
		/// traced and swallowed, so the options page stays usable.
		/// </summary>
		private void optionDetailsAudioStreamerUserControl_ManagePresetList(object sender, EventArgs e)
		{
			const string MethodName = "::optionDetailsAudioStreamerUserControl_ManagePresetList";
			Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + MethodName);

			try
			{
				var formAudioPresetListManager = new FormAudioPresetListManager();
				SetChildFormStartPosition(formAudioPresetListManager);
				formAudioPresetListManager.ShowDialog();
				formAudioPresetListManager.Dispose();
				formAudioPresetListManager = null;
			}
			catch (Exception)
			{
				Debugging.TRACE_EVENT(TraceEventType.Error, Debugging.TraceEventId.Exception, className + MethodName);
				// Fail gracefully!
				return;
			}
		}

		#endregion

		#region Component Designer generated code

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}

		#endregion
	}
}
