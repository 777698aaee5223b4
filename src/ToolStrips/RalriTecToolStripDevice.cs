using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using CommonControls;
using CommonControls.ToolStrips;
using CommonControls.UserControls;
using CommonLibrary;
using CommonLibrary.Devices;
using TelvotecControls.UserControls;
using TelvotecLibrary.Devices;

namespace RalriTec.ToolStrips
{
	/// <summary>
	/// Device toolbar whose item enable states follow the capabilities and connection state of a
	/// Telvotec device.
	/// </summary>
	public class RalriTecToolStripDevice : DeviceToolStripDevice, ITelvotecUserControl, IDeviceUserControl, IUserControlBase
	{
		#region Private Constant Fields

		private const string className = "RalriTecToolStripDevice";

		#endregion

		#region Extended Property

		/// <summary>
		/// Gets or sets a value indicating the ITelvotecBase device.
		/// </summary>
		/// <value>
		/// The property value.
		/// </value>
		[EditorBrowsable(EditorBrowsableState.Advanced),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)]
		public ITelvotecBase Telvotec
		{
			get
			{
				// Yields null, not an exception, when Device does not implement ITelvotecBase.
				return Device as ITelvotecBase;
			}
			set
			{
				Device = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating the ITelvotecDevice device.
		/// </summary>
		/// <value>
		/// The property value.
		/// </value>
		[EditorBrowsable(EditorBrowsableState.Advanced),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)]
		public ITelvotecDevice TelvotecDevice
		{
			get
			{
				// Read-only. It is null whenever Device is not an ITelvotecDevice, even if
				// Telvotec is non-null.
				return Device as ITelvotecDevice;
			}
		}

		#endregion

		#region Constructor

		/// <summary>
		/// Default Constructor.
		/// </summary>
		public RalriTecToolStripDevice() : base()
		{
			const string MethodName = "::RalriTecToolStripDevice";

			Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + MethodName);

			// This call is required by the Windows Form Designer.
			InitializeComponent();

			// Items start in the state Disable defines.
			Disable();
		}

		#endregion

		#region IToolStripBase Interface

		public override void Disable()
		{
			const string MethodName = "::Disable";

			Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + MethodName);

			// Only visible items are changed below. Hidden items keep whatever enabled state they
			// had. Status and Tools stay enabled, while Power is always switched off.
			SetControlEnableState(this, true);

			if (ToolStripItemConfigureVisible)
			{
				if (TelvotecDevice != null)
				{
					ToolStripItemConfigureEnabled = TelvotecDevice.IsConfigurable;
				}
				else
				{
					ToolStripItemConfigureEnabled = false;
				}
			}
			if (ToolStripItemStatusVisible)
			{
				ToolStripItemStatusEnabled = true;
			}
			if (ToolStripItemToolsVisible)
			{
				ToolStripItemToolsEnabled = true;
			}
			if (ToolStripItemPowerVisible)
			{
				ToolStripItemPowerEnabled = false;
			}
		}

		public override void Enable()
		{
			const string MethodName = "::Enable";

			Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + MethodName);

			// With no ITelvotecBase device, this falls back to the Disable state.
			if (Telvotec == null)
			{
				Disable();
			}
			else
			{
				SetControlEnableState(this, true);

				if (ToolStripItemConfigureVisible)
				{
					// Reads IsConfigurable through ITelvotecBase, so it works even when the device
					// is not an ITelvotecDevice.
					ToolStripItemConfigureEnabled = Telvotec.IsConfigurable;
				}
				if (ToolStripItemStatusVisible)
				{
					ToolStripItemStatusEnabled = true;
				}
				if (ToolStripItemToolsVisible)
				{
					ToolStripItemToolsEnabled = true;
				}
				if (ToolStripItemPowerVisible)
				{
					// Power is enabled only for a connected ITelvotecDevice that reports
					// HasPowerControl.
					if (TelvotecDevice != null && TelvotecDevice.ConnectionState == ConnectionStateType.Connected)
					{
						ToolStripItemPowerEnabled = TelvotecDevice.HasPowerControl;
					}
					else
					{
						ToolStripItemPowerEnabled = false;
					}
				}
			}
		}

		#endregion

		#region Component Designer generated code

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private IContainer components = null;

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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.SuspendLayout();
			// 
			// RalriTecToolStripDevice
			// 
			this.Text = CommonControls.StringResourceManager.Instance.Device;
			this.ResumeLayout(false);

		}
		#endregion

		#endregion
	}
}
