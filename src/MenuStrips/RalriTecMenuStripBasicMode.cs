/*
 * Supplies a Windows Forms menu strip that puts a single Mode item on screen and exposes a large
 * set of menu-state properties and click events for its host. The constructor builds that item in
 * InitializeComponent and then seeds the visibility properties, leaving System and Mode visible
 * and the rest hidden, and gives Mode the text "Advanced Mode". When the device changes,
 * HandleDevicePropertyChanged calls Disable and re-enables Mode if Device is not an ITelvotecBase,
 * and otherwise calls Enable. A Mode click goes from toolStripMenuItemMode_Click to
 * OnToolStripItemModeClick. That method raises ToolStripItemModeClick, or shows the base class's
 * not-implemented dialog when nobody has subscribed.
 */
using CommonLibrary;
using TelvotecLibrary.Devices;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using TelvotecControls.UserControls;
using TelvotecControls.Dialogs;
using System.Diagnostics;

namespace RalriTec.MenuStrips
{
  /// <summary>
  /// This menu strip is used on the main window which contains a
  /// BasicModeUserControl object.
  /// </summary>
  [ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.MenuStrip)]
  public class RalriTecMenuStripBasicMode : CommonControls.MenuStrips.DeviceMenuStrip, CommonControls.MenuStrips.IDeviceMenuStripMain, ITelvotecUserControl
  {
    #region Constants

    /// <summary>
    /// Prefix for every trace message in this class. Each method appends "::" and its own name,
    /// giving for example "RalriTecMenuStripBasicMode::HandleDevicePropertyChanged".
    /// </summary>
    private const string className = nameof(RalriTecMenuStripBasicMode);

    /// <summary>
    /// Starting visibility that the constructor writes into every *Visible property except
    /// ToolStripMenuItemSystemVisible and ToolStripMenuItemModeVisible, which it sets to true
    /// instead.
    /// </summary>
    private const bool DEFAULT_TOOL_STRIP_MENU_ITEM_VISIBLE_STATE = false;

    #endregion

    #region Member Variables

    /// <summary>
    /// Backing store for ToolStripMenuItemModeVisible. It holds the flag apart from
    /// toolStripMenuItemMode.Visible, and the constructor sets it to true.
    /// </summary>
    private bool toolStripMenuItemModeVisible;

    /// <summary>
    /// Container released in Dispose. InitializeComponent does not assign it, so it can be null,
    /// and Dispose checks for that before using it.
    /// </summary>
    private System.ComponentModel.IContainer components;

    /// <summary>
    /// The only item this strip adds to Items. It is created in InitializeComponent and stays null
    /// until then, which is why the Mode Enabled and Text properties test it for null.
    /// </summary>
    private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemMode;

    #endregion

    #region Events

    /// <summary>
    /// The three attributes repeated on every event hide it from the Properties window (Browsable
    /// false) and from designer-generated code (DesignerSerializationVisibility.Hidden). They also
    /// drop it from default IntelliSense lists (EditorBrowsable Advanced), so handlers are attached
    /// in code. OnToolStripItemAboutClick raises this event, or shows the not-implemented dialog
    /// when it has no subscribers.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public event EventHandler ToolStripItemAboutClick;

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public event EventHandler ToolStripItemConfigureClick;

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public event EventHandler ToolStripItemPowerClick;

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public event EventHandler ToolStripItemSystemConnectClick;

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public event EventHandler ToolStripItemDeviceConnectClick;

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public event EventHandler ToolStripItemExitClick;

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public event EventHandler ToolStripItemManageDeviceListClick;

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public event EventHandler ToolStripItemOptionsAndSettingsClick;

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public event EventHandler ToolStripItemStatusClick;

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public event EventHandler ToolStripItemToolsClick;

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public event EventHandler ToolStripItemViewChangeLogClick;

    /// <summary>
    /// Raised by OnToolStripMenuItemManageGroupsClick, whose name says MenuItem even though this
    /// event's name says Item.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public event EventHandler ToolStripItemManageGroupsClick;

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public event EventHandler ToolStripItemAutomationClick;

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public event EventHandler ToolStripItemTelvotecDeviceWizardClick;

    /// <summary>
    /// Not a click event, but OnToolStripItemVisibleChanged handles it the same way: with no
    /// subscriber it shows the not-implemented dialog rather than doing nothing.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public event EventHandler ToolStripItemVisibleChanged;

    /// <summary>
    /// The one event reachable from a click on this strip: toolStripMenuItemMode_Click forwards to
    /// OnToolStripItemModeClick, which raises it.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public event EventHandler ToolStripItemModeClick;

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public event EventHandler ToolStripItemSystemStatusClick;

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public event EventHandler ToolStripItemCapAlertsClick;

    #endregion

    #region Properties

    /// <summary>
    /// Typed view of the base class's Device property. As a runtime-only value it is kept out of
    /// the Properties window and out of generated code.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public TelvotecLibrary.Devices.ITelvotecBase Telvotec
    {
      // The as cast yields null both when Device is null and when it holds an object that does not
      // implement ITelvotecBase. HandleDevicePropertyChanged treats both cases as having no
      // device.
      get { return Device as TelvotecLibrary.Devices.ITelvotecBase; }
      // Writes straight through to Device, so assigning null here also clears Device.
      set { Device = value; }
    }

    /// <summary>
    /// Auto-property that simply keeps whatever manager the owner assigns, hidden from the designer
    /// like the other runtime values.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public CommonLibrary.Devices.IDeviceManager DeviceManager
    { get; set; }

    /// <summary>
    /// Listed in the Properties window under the Values category. The designer writes it into
    /// generated code only when it differs from the empty-string default.
    /// </summary>
    [Description("Gets/sets the toolStripMenuItemAbout.Text value")]
    [Category("Values")]
    [DefaultValue("")]
    public String ToolStripMenuItemAboutText { get; set; }

    /// <summary>
    /// Apart from the Mode properties, the Enabled, Visible, State and image properties from here
    /// down are auto-properties. Reading one returns the last value written, and writing one
    /// changes nothing else, because toolStripMenuItemMode is the only item this class creates.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public bool ToolStripMenuItemAboutEnabled { get; set; }

    /// <summary>
    /// Browsable with DefaultValue(false), so the designer serializes it only when it is true. The
    /// constructor writes false into it after InitializeComponent.
    /// </summary>
    [Description("Gets/sets the toolStripMenuItemAbout.Visible value")]
    [Category("Values")]
    [DefaultValue(false)]
    public Boolean ToolStripMenuItemAboutVisible { get; set; }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public bool ToolStripMenuItemConfigureEnabled { get; set; }

    [Description("Gets/sets the toolStripMenuItemConfigure.Visible value")]
    [Category("Values")]
    [DefaultValue(false)]
    public Boolean ToolStripMenuItemConfigureVisible { get; set; }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public bool ToolStripMenuItemSystemConnectEnabled { get; set; }

    [Description("Gets/sets the toolStripMenuItemConnect.Visible value")]
    [Category("Values")]
    [DefaultValue(false)]
    public Boolean ToolStripMenuItemSystemConnectVisible { get; set; }

    /// <summary>
    /// State flag paired with the false-state and true-state connect images below. As an
    /// auto-property it only records the value, and choosing between the two images is left to
    /// whoever reads them.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public bool ToolStripMenuItemSystemConnectState { get; set; }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public Image ToolStripMenuItemConnectFalseStateImage { get; set; }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public Image ToolStripMenuItemConnectTrueStateImage { get; set; }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public bool ToolStripMenuItemDeviceConnectEnabled { get; set; }

    [Description("Gets/sets the toolStripMenuItemDeviceConnect.Visible value")]
    [Category("Values")]
    [DefaultValue(false)]
    public Boolean ToolStripMenuItemDeviceConnectVisible { get; set; }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public bool ToolStripMenuItemDeviceConnectState { get; set; }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public bool ToolStripMenuItemPowerEnabled { get; set; }

    [Description("Gets/sets the toolStripMenuItemPower.Visible value")]
    [Category("Values")]
    [DefaultValue(false)]
    public Boolean ToolStripMenuItemPowerVisible { get; set; }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public bool ToolStripMenuItemPowerState { get; set; }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public Image ToolStripMenuItemPowerFalseStateImage { get; set; }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public Image ToolStripMenuItemPowerTrueStateImage { get; set; }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public bool ToolStripMenuItemExitEnabled { get; set; }

    [Description("Gets/sets the toolStripMenuItemExit.Visible value")]
    [Category("Values")]
    [DefaultValue(false)]
    public Boolean ToolStripMenuItemExitVisible { get; set; }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public bool ToolStripMenuItemHelpEnabled { get; set; }

    [Description("Gets/sets the toolStripMenuItemHelp.Visible value")]
    [Category("Values")]
    [DefaultValue(false)]
    public Boolean ToolStripMenuItemHelpVisible { get; set; }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public bool ToolStripMenuItemManageDeviceListEnabled { get; set; }

    [Description("Gets/sets the toolStripMenuItemUnicast.Visible value")]
    [Category("Values")]
    [DefaultValue(false)]
    public Boolean ToolStripMenuItemUnicastVisible { get; set; }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public bool ToolStripMenuItemUnicastEnabled { get; set; }

    [Description("Gets/sets the toolStripMenuItemManageDeviceList.Visible value")]
    [Category("Values")]
    [DefaultValue(false)]
    public Boolean ToolStripMenuItemManageDeviceListVisible { get; set; }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public bool ToolStripMenuItemOptionsAndSettingsEnabled { get; set; }

    [Description("Gets/sets the toolStripMenuItemOptionsAndSettings.Visible value")]
    [Category("Values")]
    [DefaultValue(false)]
    public Boolean ToolStripMenuItemOptionsAndSettingsVisible { get; set; }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public bool ToolStripMenuItemToolbarsEnabled { get; set; }

    [Description("Gets/sets the toolStripMenuItemToolbars.Visible value")]
    [Category("Values")]
    [DefaultValue(false)]
    public Boolean ToolStripMenuItemToolbarsVisible { get; set; }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public bool ToolStripMenuItemStatusEnabled { get; set; }

    [Description("Gets/sets the toolStripMenuItemStatus.Visible value")]
    [Category("Values")]
    [DefaultValue(false)]
    public Boolean ToolStripMenuItemStatusVisible { get; set; }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public bool ToolStripMenuItemSystemEnabled { get; set; }

    /// <summary>
    /// Its DefaultValue attribute says false, but the constructor sets it to true. A designer
    /// hosting the strip therefore sees true as a non-default value and writes it out.
    /// </summary>
    [Description("Gets/sets the toolStripMenuItemSystem.Visible value")]
    [Category("Values")]
    [DefaultValue(false)]
    public Boolean ToolStripMenuItemSystemVisible { get; set; }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public bool ToolStripMenuItemToolsEnabled { get; set; }

    [Description("Gets/sets the toolStripMenuItemTools.Visible value")]
    [Category("Values")]
    [DefaultValue(false)]
    public Boolean ToolStripMenuItemToolsVisible { get; set; }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public bool ToolStripMenuItemViewEnabled { get; set; }

    [Description("Gets/sets the toolStripMenuItemView.Visible value")]
    [Category("Values")]
    [DefaultValue(false)]
    public Boolean ToolStripMenuItemViewVisible { get; set; }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public bool ToolStripMenuItemViewChangeLogEnabled { get; set; }

    [Description("Gets/sets the toolStripMenuItemViewChangeLog.Visible value")]
    [Category("Values")]
    [DefaultValue(false)]
    public Boolean ToolStripMenuItemViewChangeLogVisible { get; set; }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public bool ToolStripMenuItemManageGroupsEnabled { get; set; }

    [Description("Gets/sets the toolStripMenuItemManageGroups.Visible value")]
    [Category("Values")]
    [DefaultValue(false)]
    public Boolean ToolStripMenuItemManageGroupsVisible { get; set; }

    [Description("Gets/sets the toolStripMenuItemAutomation.Visible value")]
    [Category("Values")]
    [DefaultValue(false)]
    public Boolean ToolStripMenuItemAutomationVisible { get; set; }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public bool ToolStripMenuItemGroupsEnabled { get; set; }

    [Description("Gets/sets the toolStripMenuItemGroups.Visible value")]
    [Category("Values")]
    [DefaultValue(false)]
    public Boolean ToolStripMenuItemGroupsVisible { get; set; }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public bool ToolStripMenuItemBroadcastEnabled { get; set; }

    [Description("Gets/sets the toolStripMenuItemBroadcast.Visible value")]
    [Category("Values")]
    [DefaultValue(false)]
    public Boolean ToolStripMenuItemBroadcastVisible { get; set; }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public bool ToolStripMenuItemMulticastEnabled { get; set; }

    [Description("Gets/sets the toolStripMenuItemMulticast.Visible value")]
    [Category("Values")]
    [DefaultValue(false)]
    public Boolean ToolStripMenuItemMulticastVisible { get; set; }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public bool ToolStripMenuItemTelvotecDeviceWizardEnabled { get; set; }

    [Description("Gets/sets the toolStripMenuItemTelvotecDeviceWizard.Visible value")]
    [Category("Values")]
    [DefaultValue(false)]
    public Boolean ToolStripMenuItemTelvotecDeviceWizardVisible { get; set; }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public bool ToolStripMenuItemDeviceEnabled { get; set; }

    [Description("Gets/sets the toolStripMenuItemDevice.Visible value")]
    [Category("Values")]
    [DefaultValue(false)]
    public Boolean ToolStripMenuItemDeviceVisible { get; set; }

    /// <summary>
    /// Unlike the auto-property Enabled flags, this one reads and writes the actual
    /// toolStripMenuItemMode.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public bool ToolStripMenuItemModeEnabled
    {
      get
      {
        // Before InitializeComponent runs the item does not exist, so an early read reports
        // disabled instead of throwing NullReferenceException.
        if (this.toolStripMenuItemMode == null)
        {
          return false;
        }
        return this.toolStripMenuItemMode.Enabled;
      }
      set
      {
        // Hands the item and value to the base helper SetControlEnableState.
        // HandleDevicePropertyChanged relies on this setter to switch Mode back on after calling
        // Disable.
        this.SetControlEnableState(this.toolStripMenuItemMode, value);
      }
    }

    /// <summary>
    /// Backed by toolStripMenuItemModeVisible rather than the item. The getter therefore returns
    /// the last value set here, whatever toolStripMenuItemMode.Visible currently holds.
    /// </summary>
    [Description("Gets/sets the toolStripMenuItemMode.Visible value")]
    [Category("Values")]
    [DefaultValue(false)]
    public bool ToolStripMenuItemModeVisible
    {
      get { return this.toolStripMenuItemModeVisible; }
      set
      {
        this.toolStripMenuItemModeVisible = value;
      }
    }

    /// <summary>
    /// Reads and writes the real item's Text. The constructor sets it to "Advanced Mode" after
    /// InitializeComponent has assigned the resource string Mode.
    /// </summary>
    [Description("Gets/sets the toolStripMenuItemMode.Text value")]
    [Category("Values")]
    [DefaultValue("Mode")]
    public String ToolStripMenuItemModeText
    {
      get
      {
        // Before the item is created the getter returns an empty string rather than null, so
        // callers can use the result without a null check.
        if (this.toolStripMenuItemMode == null)
        {
          return string.Empty;
        }
        return this.toolStripMenuItemMode.Text;
      }
      set
      {
        // Passed to the base helper SetControlText together with the item. If the item is still
        // null, the getter above will keep returning empty until it exists.
        this.SetControlText(this.toolStripMenuItemMode, value);
      }
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public bool ToolStripMenuItemSystemStatusEnabled { get; set; }

    [Description("Gets/sets the toolStripMenuItemSystemStatus.Visible value")]
    [Category("Values")]
    [DefaultValue(false)]
    public bool ToolStripMenuItemSystemStatusVisible { get; set; }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public bool ToolStripMenuItemCapAlertsEnabled { get; set; }

    [Description("Gets/sets the toolStripMenuItemCapAlerts.Visible value")]
    [Category("Values")]
    [DefaultValue(false)]
    public bool ToolStripMenuItemCapAlertsVisible { get; set; }

    #endregion

    #region Constructors/Destructors

    /// <summary>
    /// Builds the Mode item first and then seeds the properties. The order matters:
    /// ToolStripMenuItemModeText and ToolStripMenuItemModeEnabled work through
    /// toolStripMenuItemMode. Moving these assignments above InitializeComponent would hand a null
    /// item to the base helpers.
    /// </summary>
    public RalriTecMenuStripBasicMode() : base()
    {
      // Label joined to className for a Verbose Method_Called trace; every method in this class
      // repeats the same two steps on entry.
      String methodName = "::" + nameof(RalriTecMenuStripBasicMode);
      Debugging.TRACE_EVENT(TraceEventType.Verbose,
        (int)TraceEventId.Method_Called, className + methodName);

      InitializeComponent();

      // Every visibility flag starts at DEFAULT_TOOL_STRIP_MENU_ITEM_VISIBLE_STATE, which is
      // false, except System and Mode, which are set to true further down.
      this.ToolStripMenuItemAboutVisible = DEFAULT_TOOL_STRIP_MENU_ITEM_VISIBLE_STATE;
      this.ToolStripMenuItemConfigureVisible = DEFAULT_TOOL_STRIP_MENU_ITEM_VISIBLE_STATE;
      this.ToolStripMenuItemSystemConnectVisible = DEFAULT_TOOL_STRIP_MENU_ITEM_VISIBLE_STATE;
      this.ToolStripMenuItemDeviceConnectVisible = DEFAULT_TOOL_STRIP_MENU_ITEM_VISIBLE_STATE;
      this.ToolStripMenuItemPowerVisible = DEFAULT_TOOL_STRIP_MENU_ITEM_VISIBLE_STATE;
      this.ToolStripMenuItemExitVisible = DEFAULT_TOOL_STRIP_MENU_ITEM_VISIBLE_STATE;
      this.ToolStripMenuItemHelpVisible = DEFAULT_TOOL_STRIP_MENU_ITEM_VISIBLE_STATE;
      this.ToolStripMenuItemUnicastVisible = DEFAULT_TOOL_STRIP_MENU_ITEM_VISIBLE_STATE;
      this.ToolStripMenuItemManageDeviceListVisible = DEFAULT_TOOL_STRIP_MENU_ITEM_VISIBLE_STATE;
      this.ToolStripMenuItemOptionsAndSettingsVisible = DEFAULT_TOOL_STRIP_MENU_ITEM_VISIBLE_STATE;
      this.ToolStripMenuItemToolbarsVisible = DEFAULT_TOOL_STRIP_MENU_ITEM_VISIBLE_STATE;
      this.ToolStripMenuItemStatusVisible = DEFAULT_TOOL_STRIP_MENU_ITEM_VISIBLE_STATE;
      // Uses true rather than the default constant, so System starts out visible while its
      // neighbours start hidden.
      this.ToolStripMenuItemSystemVisible = true;
      this.ToolStripMenuItemToolsVisible = DEFAULT_TOOL_STRIP_MENU_ITEM_VISIBLE_STATE;
      this.ToolStripMenuItemViewVisible = DEFAULT_TOOL_STRIP_MENU_ITEM_VISIBLE_STATE;
      this.ToolStripMenuItemViewChangeLogVisible = DEFAULT_TOOL_STRIP_MENU_ITEM_VISIBLE_STATE;
      this.ToolStripMenuItemManageGroupsVisible = DEFAULT_TOOL_STRIP_MENU_ITEM_VISIBLE_STATE;
      this.ToolStripMenuItemAutomationVisible = DEFAULT_TOOL_STRIP_MENU_ITEM_VISIBLE_STATE;
      this.ToolStripMenuItemGroupsVisible = DEFAULT_TOOL_STRIP_MENU_ITEM_VISIBLE_STATE;
      this.ToolStripMenuItemBroadcastVisible = DEFAULT_TOOL_STRIP_MENU_ITEM_VISIBLE_STATE;
      this.ToolStripMenuItemMulticastVisible = DEFAULT_TOOL_STRIP_MENU_ITEM_VISIBLE_STATE;
      this.ToolStripMenuItemTelvotecDeviceWizardVisible = DEFAULT_TOOL_STRIP_MENU_ITEM_VISIBLE_STATE;
      this.ToolStripMenuItemDeviceVisible = DEFAULT_TOOL_STRIP_MENU_ITEM_VISIBLE_STATE;
      this.ToolStripMenuItemSystemStatusVisible = DEFAULT_TOOL_STRIP_MENU_ITEM_VISIBLE_STATE;
      this.ToolStripMenuItemCapAlertsVisible = DEFAULT_TOOL_STRIP_MENU_ITEM_VISIBLE_STATE;
      // Mode is the item actually placed on the strip, and its flag starts out true.
      this.ToolStripMenuItemModeVisible = true;
      // Replaces the resource string that InitializeComponent put on the item. This only works
      // because the item already exists at this point.
      this.ToolStripMenuItemModeText = "Advanced Mode";
    }

    #endregion

    #region UserControlBase Members

    /// <summary>
    /// Handles device availability and connectivity events.
    /// </summary>
    protected override void HandleDevicePropertyChanged()
    {
      string methodName = "::" + nameof(HandleDevicePropertyChanged);
      Debugging.TRACE_EVENT(TraceEventType.Verbose,
        (int)TraceEventId.Method_Called, className + methodName);

      // Telvotec is null both when no device is set and when Device holds a type that does not
      // implement ITelvotecBase, so both situations take this branch.
      if (Telvotec == null)
      {
        // Disable everything and enable the Mode menu only.
        Disable();
        // Placed after Disable so that call cannot undo it; swapping the two lines would leave
        // Mode unusable whenever there is no device.
        this.ToolStripMenuItemModeEnabled = true;
      }
      else
      {
        // Enable everything.
        Enable();
      }
    }

    #endregion

    #region Methods

    #region Event Handlers

    /// <summary>
    /// Pattern shared by every On... method below: with no subscribers the base
    /// ShowNotImplementedDialog appears. Otherwise the event fires with this strip as sender and
    /// the same EventArgs. Being protected virtual, a derived strip can override either path.
    /// </summary>
    protected virtual void OnToolStripItemModeClick(EventArgs e)
    {
      string methodName = "::" + nameof(OnToolStripItemModeClick);
      Debugging.TRACE_EVENT(TraceEventType.Verbose,
        (int)TraceEventId.Method_Called, className + methodName);

      // A null delegate means no handler is attached. For example, a host that subscribes only to
      // ToolStripItemExitClick still gets the not-implemented dialog when Mode is clicked.
      if (ToolStripItemModeClick == null)
      {
        base.ShowNotImplementedDialog();
      }
      else
        ToolStripItemModeClick(this, e);
    }

    /// <summary>
    /// Same raise-or-dialog pattern as OnToolStripItemModeClick, applied to
    /// ToolStripItemAboutClick.
    /// </summary>
    protected virtual void OnToolStripItemAboutClick(EventArgs e)
    {
      string methodName = "::" + nameof(OnToolStripItemAboutClick);
      Debugging.TRACE_EVENT(TraceEventType.Verbose,
        (int)TraceEventId.Method_Called, className + methodName);

      if (ToolStripItemAboutClick == null)
      {
        base.ShowNotImplementedDialog();
      }
      else
        ToolStripItemAboutClick(this, e);
    }

    protected virtual void OnToolStripItemViewChangeLogClick(EventArgs e)
    {
      string methodName = "::" + nameof(OnToolStripItemViewChangeLogClick);
      Debugging.TRACE_EVENT(TraceEventType.Verbose,
        (int)TraceEventId.Method_Called, className + methodName);

      if (ToolStripItemViewChangeLogClick == null)
      {
        base.ShowNotImplementedDialog();
      }
      else
        ToolStripItemViewChangeLogClick(this, e);
    }

    /// <summary>
    /// Raises ToolStripItemConfigureClick, falling back to the not-implemented dialog when nothing
    /// is subscribed.
    /// </summary>
    protected virtual void OnToolStripItemConfigureClick(EventArgs e)
    {
      string methodName = "::" + nameof(OnToolStripItemConfigureClick);
      Debugging.TRACE_EVENT(TraceEventType.Verbose,
        (int)TraceEventId.Method_Called, className + methodName);

      if (ToolStripItemConfigureClick == null)
      {
        base.ShowNotImplementedDialog();
      }
      else
        ToolStripItemConfigureClick(this, e);
    }

    /// <summary>
    /// Raises ToolStripItemPowerClick. The power state and images stay unchanged here, so a
    /// subscriber has to update ToolStripMenuItemPowerState itself.
    /// </summary>
    protected virtual void OnToolStripItemPowerClick(EventArgs e)
    {
      string methodName = "::" + nameof(OnToolStripItemPowerClick);
      Debugging.TRACE_EVENT(TraceEventType.Verbose,
        (int)TraceEventId.Method_Called, className + methodName);

      if (ToolStripItemPowerClick == null)
      {
        base.ShowNotImplementedDialog();
      }
      else
        ToolStripItemPowerClick(this, e);
    }

    /// <summary>
    /// Raises ToolStripItemSystemConnectClick. As with power, ToolStripMenuItemSystemConnectState
    /// is only changed by whoever handles the event.
    /// </summary>
    protected virtual void OnToolStripItemSystemConnectClick(EventArgs e)
    {
      string methodName = "::" + nameof(OnToolStripItemSystemConnectClick);
      Debugging.TRACE_EVENT(TraceEventType.Verbose,
        (int)TraceEventId.Method_Called, className + methodName);

      if (ToolStripItemSystemConnectClick == null)
      {
        base.ShowNotImplementedDialog();
      }
      else
        ToolStripItemSystemConnectClick(this, e);
    }

    /// <summary>
    /// Raises ToolStripItemDeviceConnectClick, with the same not-implemented fallback when there is
    /// no subscriber.
    /// </summary>
    protected virtual void OnToolStripItemDeviceConnectClick(EventArgs e)
    {
      string methodName = "::" + nameof(OnToolStripItemDeviceConnectClick);
      Debugging.TRACE_EVENT(TraceEventType.Verbose,
        (int)TraceEventId.Method_Called, className + methodName);

      if (ToolStripItemDeviceConnectClick == null)
      {
        base.ShowNotImplementedDialog();
      }
      else
        ToolStripItemDeviceConnectClick(this, e);
    }

    /// <summary>
    /// Raises ToolStripItemExitClick. With no subscriber the strip shows the dialog, and the
    /// application keeps running.
    /// </summary>
    protected virtual void OnToolStripItemExitClick(EventArgs e)
    {
      string methodName = "::" + nameof(OnToolStripItemExitClick);
      Debugging.TRACE_EVENT(TraceEventType.Verbose,
        (int)TraceEventId.Method_Called, className + methodName);

      if (ToolStripItemExitClick == null)
      {
        base.ShowNotImplementedDialog();
      }
      else
        ToolStripItemExitClick(this, e);
    }

    protected virtual void OnToolStripItemManageDeviceListClick(EventArgs e)
    {
      string methodName = "::" + nameof(OnToolStripItemManageDeviceListClick);
      Debugging.TRACE_EVENT(TraceEventType.Verbose,
        (int)TraceEventId.Method_Called, className + methodName);

      if (ToolStripItemManageDeviceListClick == null)
      {
        base.ShowNotImplementedDialog();
      }
      else
        ToolStripItemManageDeviceListClick(this, e);
    }

    protected virtual void OnToolStripItemOptionsAndSettingsClick(EventArgs e)
    {
      string methodName = "::" + nameof(OnToolStripItemOptionsAndSettingsClick);
      Debugging.TRACE_EVENT(TraceEventType.Verbose,
        (int)TraceEventId.Method_Called, className + methodName);

      if (ToolStripItemOptionsAndSettingsClick == null)
      {
        base.ShowNotImplementedDialog();
      }
      else
        ToolStripItemOptionsAndSettingsClick(this, e);
    }

    protected virtual void OnToolStripItemStatusClick(EventArgs e)
    {
      string methodName = "::" + nameof(OnToolStripItemStatusClick);
      Debugging.TRACE_EVENT(TraceEventType.Verbose,
        (int)TraceEventId.Method_Called, className + methodName);

      if (ToolStripItemStatusClick == null)
      {
        base.ShowNotImplementedDialog();
      }
      else
        ToolStripItemStatusClick(this, e);
    }

    protected virtual void OnToolStripItemToolsClick(EventArgs e)
    {
      string methodName = "::" + nameof(OnToolStripItemToolsClick);
      Debugging.TRACE_EVENT(TraceEventType.Verbose,
        (int)TraceEventId.Method_Called, className + methodName);

      if (ToolStripItemToolsClick == null)
      {
        base.ShowNotImplementedDialog();
      }
      else
        ToolStripItemToolsClick(this, e);
    }

    /// <summary>
    /// Named OnToolStripMenuItem... unlike most of its siblings, yet it raises
    /// ToolStripItemManageGroupsClick. An override in a derived class must use this exact name.
    /// </summary>
    protected virtual void OnToolStripMenuItemManageGroupsClick(EventArgs e)
    {
      string methodName = "::" + nameof(OnToolStripMenuItemManageGroupsClick);
      Debugging.TRACE_EVENT(TraceEventType.Verbose,
        (int)TraceEventId.Method_Called, className + methodName);

      if (ToolStripItemManageGroupsClick == null)
      {
        base.ShowNotImplementedDialog();
      }
      else
        ToolStripItemManageGroupsClick(this, e);
    }

    /// <summary>
    /// Also uses the OnToolStripMenuItem... naming and raises ToolStripItemAutomationClick, with
    /// the same not-implemented fallback.
    /// </summary>
    protected virtual void OnToolStripMenuItemAutomationClick(EventArgs e)
    {
      string methodName = "::" + nameof(OnToolStripMenuItemAutomationClick);
      Debugging.TRACE_EVENT(TraceEventType.Verbose,
        (int)TraceEventId.Method_Called, className + methodName);

      if (ToolStripItemAutomationClick == null)
      {
        base.ShowNotImplementedDialog();
      }
      else
        ToolStripItemAutomationClick(this, e);
    }

    /// <summary>
    /// Raises ToolStripItemTelvotecDeviceWizardClick, or shows the dialog when it has no handler.
    /// </summary>
    protected virtual void OnToolStripItemTelvotecDeviceWizardClick(EventArgs e)
    {
      string methodName = "::" + nameof(OnToolStripItemTelvotecDeviceWizardClick);
      Debugging.TRACE_EVENT(TraceEventType.Verbose,
        (int)TraceEventId.Method_Called, className + methodName);

      if (ToolStripItemTelvotecDeviceWizardClick == null)
      {
        base.ShowNotImplementedDialog();
      }
      else
        ToolStripItemTelvotecDeviceWizardClick(this, e);
    }

    protected virtual void OnToolStripItemSystemStatusClick(EventArgs e)
    {
      string methodName = "::" + nameof(OnToolStripItemSystemStatusClick);
      Debugging.TRACE_EVENT(TraceEventType.Verbose,
        (int)TraceEventId.Method_Called, className + methodName);

      if (ToolStripItemSystemStatusClick == null)
      {
        base.ShowNotImplementedDialog();
      }
      else
        ToolStripItemSystemStatusClick(this, e);
    }

    protected virtual void OnToolStripItemCapAlertsClick(EventArgs e)
    {
      string methodName = "::" + nameof(OnToolStripItemCapAlertsClick);
      Debugging.TRACE_EVENT(TraceEventType.Verbose,
        (int)TraceEventId.Method_Called, className + methodName);

      if (ToolStripItemCapAlertsClick == null)
      {
        base.ShowNotImplementedDialog();
      }
      else
        ToolStripItemCapAlertsClick(this, e);
    }

    /// <summary>
    /// Follows the click pattern even though it reports a visibility change. Raising it with no
    /// subscriber therefore opens the not-implemented dialog.
    /// </summary>
    protected virtual void OnToolStripItemVisibleChanged(EventArgs e)
    {
      string methodName = "::" + nameof(OnToolStripItemVisibleChanged);
      Debugging.TRACE_EVENT(TraceEventType.Verbose,
        (int)TraceEventId.Method_Called, className + methodName);

      if (ToolStripItemVisibleChanged == null)
      {
        base.ShowNotImplementedDialog();
      }
      else
        ToolStripItemVisibleChanged(this, e);
    }

    /// <summary>
    /// Attached to toolStripMenuItemMode.Click in InitializeComponent. It only traces and forwards
    /// e, so custom Mode behaviour belongs in an override of OnToolStripItemModeClick rather than
    /// in this private handler.
    /// </summary>
    private void toolStripMenuItemMode_Click(object sender, EventArgs e)
    {
      string methodName = "::" + nameof(toolStripMenuItemMode_Click);
      Debugging.TRACE_EVENT(TraceEventType.Verbose,
        (int)TraceEventId.Method_Called, className + methodName);

      // Passes the item's EventArgs through unchanged. The sender becomes this strip rather than
      // the menu item once OnToolStripItemModeClick raises the event.
      OnToolStripItemModeClick(e);
    }

    #endregion

    #region Others

    /// <summary>
    /// Cleans up the components in this UserControl.
    /// </summary>
    /// <param name="disposing">Indicates whether to dispose/destroy the Form.</param>
    protected override void Dispose(bool disposing)
    {
      // components is released only on the explicit path where disposing is true, and only if it
      // was ever assigned.
      if (disposing && (this.components != null))
      {
        this.components.Dispose();
      }
      // Runs on both paths so the base menu strip always gets to release its own resources.
      base.Dispose(disposing);
    }

    #region Visual Component Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.toolStripMenuItemMode = new System.Windows.Forms.ToolStripMenuItem();
      this.SuspendLayout();
      // 
      // toolStripMenuItemMode
      //
      this.toolStripMenuItemMode.Name = "toolStripMenuItemMode";
      this.toolStripMenuItemMode.Size = new System.Drawing.Size(185, 22);
      this.toolStripMenuItemMode.Text = CommonControls.StringResourceManager.Instance.Mode;
      this.toolStripMenuItemMode.ToolTipText = CommonControls.StringResourceManager.Instance.Mode;
      this.toolStripMenuItemMode.Click += new System.EventHandler(this.toolStripMenuItemMode_Click);
      // 
      // DeviceMenuStripMain
      this.BackColor = System.Drawing.Color.Transparent;
      this.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.toolStripMenuItemMode });
      this.Location = new System.Drawing.Point(0, 0);
      this.Name = "DeviceMenuStripMain";
      this.Padding = new System.Windows.Forms.Padding(6, 1, 0, 1);
      this.Size = new System.Drawing.Size(1339, 24);
      this.TabIndex = 9;
      this.Text = CommonControls.StringResourceManager.Instance.MainMenuStrip;
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    #endregion

    #endregion
  }
}
