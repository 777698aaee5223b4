using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using CommonControls.UserControls;
using CommonLibrary;
using TelvotecLibrary.Resources;

namespace RalriTec.UserControls
{
	public class UserControlAboutRalriTec : UserControlAbout
	{
		#region Constants

		private const string className = "UserControlAboutRalriTec";

		#endregion

		#region Constructor

		/// <summary>
		/// Default Constructor.
		/// </summary>
		public UserControlAboutRalriTec()
			: base()
		{
			const string MethodName = "::UserControlAboutRalriTec";
			Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + MethodName);

			// This call is required by the Windows Form Designer.
			InitializeComponent();
		}

		#endregion

		#region Overrides

		/// <summary>
		/// Uses the first AssemblyTitleAttribute when its Title is non-empty. Otherwise it returns
		/// the CodeBase file name without its extension; for example, a CodeBase ending in Tool.dll
		/// with an empty title gives Tool.
		/// </summary>
		protected override string GetAssemblyTitleAttribute()
		{
			const string MethodName = "::GetAssemblyTitleAttribute";
			Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + MethodName);

			var attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyTitleAttribute), false);

			if (attributes.Length > 0)
			{
				var titleAttribute = (AssemblyTitleAttribute)attributes[0];
				if (titleAttribute.Title != "")
				{
					return titleAttribute.Title;
				}
			}

			return Path.GetFileNameWithoutExtension(Assembly.GetExecutingAssembly().CodeBase);
		}

		protected override string GetAssemblyVersionAttribute()
		{
			const string MethodName = "::GetAssemblyVersionAttribute";
			Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + MethodName);

			// Reads the version from the assembly's name rather than from a custom attribute and
			// formats it with Version.ToString, for example 1.2.0.0.
			return Assembly.GetExecutingAssembly().GetName().Version.ToString();
		}

		protected override string GetAssemblyDescriptionAttribute()
		{
			const string MethodName = "::GetAssemblyDescriptionAttribute";
			Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + MethodName);

			var attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyDescriptionAttribute), false);
			if (attributes.Length == 0)
			{
				return "";
			}
			return ((AssemblyDescriptionAttribute)attributes[0]).Description;
		}

		protected override string GetAssemblyProductAttribute()
		{
			const string MethodName = "::GetAssemblyProductAttribute";
			Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + MethodName);

			var attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyProductAttribute), false);
			if (attributes.Length == 0)
			{
				return "";
			}
			return ((AssemblyProductAttribute)attributes[0]).Product;
		}

		protected override string GetAssemblyCopyrightAttribute()
		{
			const string MethodName = "::GetAssemblyCopyrightAttribute";
			Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + MethodName);

			var attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
			if (attributes.Length == 0)
			{
				return "";
			}
			return ((AssemblyCopyrightAttribute)attributes[0]).Copyright;
		}

		protected override string GetAssemblyCompanyAttribute()
		{
			const string MethodName = "::GetAssemblyCompanyAttribute";
			Debugging.TRACE_EVENT(TraceEventType.Verbose, Debugging.TraceEventId.ProgramFlow, className + MethodName);

			var attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);
			if (attributes.Length == 0)
			{
				return "";
			}
			return ((AssemblyCompanyAttribute)attributes[0]).Company;
		}

		#endregion

		#region Windows Form Designer

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion
		/// <summary>
		/// Docks the table panel to the top at 278 pixels high inside the 310-pixel main panel.
		/// SetChildIndex moves it to index 0 among the main panel's children.
		/// </summary>
		private void InitializeComponent()
		{
			this.PanelMain.SuspendLayout();
			this.SuspendLayout();
			// 
			// PanelTable
			// 
			this.PanelTable.Dock = System.Windows.Forms.DockStyle.Top;
			this.PanelTable.Size = new System.Drawing.Size(362, 278);
			// 
			// PanelMain
			// 
			this.PanelMain.Size = new System.Drawing.Size(362, 310);
			this.PanelMain.Controls.SetChildIndex(this.PanelTable, 0);
			// 
			// UserControlAboutRalriTec
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.Name = "AboutRalriTecUserControl";
			this.Size = new System.Drawing.Size(362, 310);
			this.PanelMain.ResumeLayout(false);
			this.ResumeLayout(false);

		}
	}
}
