using CommonControls.UserControls;
using CommonControls.UserControls.DeviceManagers;
using TelvotecControls.UserControls;
using TelvotecLibrary.Devices;
using System;
using System.Diagnostics;

namespace RalriTec.UserControls {
   /// <summary>
   /// This user control defines the calls and properties of the device
   /// list manager. Basically it sits at the top of the user interface, and has
   /// two list boxes. The first list box contains all available networks that the PC
   /// is connect to. Choosing one of these networks loads all the ralritec device
   /// on this network in the second list box.
   /// </summary>
   public class RalriTecListManager : DeviceListManagerUserControl {
      /// <summary>
      /// Also used as the control's Name in InitializeComponent.
      /// </summary>
      const string className = "RalriTecListManager";

      private bool loginEnabled;

      /// <summary>
      /// Constructor
      /// </summary>
      public RalriTecListManager() {
         string methodName = "::RalriTecListManager";
         CommonLibrary.Debugging.TRACE_EVENT(TraceEventType.Verbose, CommonLibrary.Debugging.TraceSwitches.UserControlClasses, className + methodName);
         InitializeComponent();
         initializeProperties();
      } /* RalriTecListManager */

      /// <summary>
      /// this starts the discovery of all RalriTec Devices.
      /// </summary>
      public override void StartDiscovery() {
         string methodName = "::StartDiscovery";
         CommonLibrary.Debugging.TRACE_EVENT(TraceEventType.Verbose, CommonLibrary.Debugging.TraceSwitches.UserControlClasses, className + methodName);
         base.StartDiscovery();

         // After initializeProperties this clears the Telvotec discovered-device panel, so stale
         // details from an earlier discovery are not shown beside the new results.
         networkDevicePropertiesDiscoveryResponse.Clear();
      } /* StartDiscovery */

      /// <summary>
      /// the selected device is changing
      /// </summary>
      protected override void HandleSelectedDeviceChanged() {
         string methodName = "::HandleSelectedDeviceChanged";
         CommonLibrary.Debugging.TRACE_EVENT(TraceEventType.Verbose, CommonLibrary.Debugging.TraceSwitches.UserControlClasses, className + methodName);
         base.HandleSelectedDeviceChanged();

         // With no devices the label is left as it was rather than reset.
         if (DeviceManager == null || DeviceManager.DeviceCount <= 0) {
            return;
         }

         // see if this is an TELVOTEC device
         ITelvotecBase device = DeviceManager.SelectedDevice as ITelvotecBase;
         if (device == null) {
            telvotecDevicePropertiesDeviceList.TelvotecType = "unknown";
         } else {
            // Enum names are shown with underscores as spaces, so PAN_TILT displays as "PAN TILT".
            telvotecDevicePropertiesDeviceList.TelvotecType = device.TelvotecType.ToString().Replace('_', ' ');
            if (device.TelvotecType == TelvotecDeviceTypes.TELVOTEC_DEVICE) {
               if (device is ITelvotecRxDevice) {
                  // show the actual device type
                  ITelvotecRxDevice rxDevice = device as ITelvotecRxDevice;
                  // Only the first matching capability is shown. A device with both pan-tilt and
                  // an audio streamer reads "TELVOTEC DEVICE PAN TILT".
                  if (rxDevice.HasPanTilt) {
                     telvotecDevicePropertiesDeviceList.TelvotecType += " " + TelvotecDeviceTypes.PAN_TILT.ToString().Replace('_', ' ');
                  } else if (rxDevice.HasAudioStreamer) {
                     telvotecDevicePropertiesDeviceList.TelvotecType += " " + TelvotecDeviceTypes.AUDIO_STREAMER.ToString().Replace('_', ' ');
                  } else if (rxDevice.HasCameraController) {
                     telvotecDevicePropertiesDeviceList.TelvotecType += " Camera";
                  } else {
                     telvotecDevicePropertiesDeviceList.TelvotecType += " Device";
                  }
               } else if (device is ITelvotecMnsDevice) {
                  telvotecDevicePropertiesDeviceList.TelvotecType += " " + TelvotecDeviceTypes.MNS_DEVICE.ToString().Replace('_', ' ');
               } else if (device is ITelvotecIoDevice) {
                  telvotecDevicePropertiesDeviceList.TelvotecType += " " + TelvotecDeviceTypes.IO_DEVICE.ToString().Replace('_', ' ');
               } else {
                  // The label keeps just the base type text in this case.
                  CommonLibrary.Debugging.TRACE_EVENT(TraceEventType.Warning, CommonLibrary.Debugging.TraceEventId.Warning, className + methodName + ": TELVOTEC type not supported");
               }
            }
         }
      } /* HandleSelectedDeviceChanged */

      /// <summary>
      /// this adds an TelvotecDevice to the device list. The type of device that it
      /// typecasts the discovery response to is based on the TELVOTEC type.
      /// </summary>
      /// <param name="discoveryResponse">discovery response containing device info</param>
      protected override void AddDeviceToControl(CommonLibrary.Protocol.IDiscoveryResponse discoveryResponse) {
         string methodName = "::AddDeviceToControl";
         CommonLibrary.Debugging.TRACE_EVENT(TraceEventType.Verbose, CommonLibrary.Debugging.TraceSwitches.UserControlClasses,
            className + methodName);

         ITelvotecBase telvotecDevice = null;

         TelvotecDeviceTypes deviceType = TelvotecNxtDevice.GetTelvotecDeviceType(discoveryResponse);
         // Any type not matched below, including TELVOTEC_DEVICE, falls back to TelvotecMnsDevice.
         // SOUT_SRC and LRADx_Wave also get TelvotecMnsDevice here, while AddDiscoveredDevice
         // builds TelvotecMnsDeviceGen2 for them.
         if (deviceType == TelvotecDeviceTypes.PAN_TILT) {
            telvotecDevice = new TelvotecRxDevice(discoveryResponse);
         } else if ((deviceType == TelvotecDeviceTypes.SOUT_SRC) || (deviceType == TelvotecDeviceTypes.LRADx_Wave)) {
            telvotecDevice = new TelvotecMnsDevice(discoveryResponse);
         } else if (deviceType == TelvotecDeviceTypes.IO_DEVICE) {
            telvotecDevice = new TelvotecIoDevice(discoveryResponse);
         } else {
            telvotecDevice = new TelvotecMnsDevice(discoveryResponse);
         }

         base.AddDeviceToControl(telvotecDevice);
      } /* addDeviceToControl */

      /// <summary>
      /// this display the New Device dialog and load the new device into the control.
      /// </summary>
      protected override void AddNewDevice() {
         string methodName = "::AddNewDevice";
         CommonLibrary.Debugging.TRACE_EVENT(TraceEventType.Verbose, CommonLibrary.Debugging.TraceSwitches.UserControlClasses,
            className + methodName);

         // Without a device manager the dialog is not shown at all.
         if(DeviceManager == null) {
            return;
         }

         Forms.FormAddNewRalriTec newDeviceDialog = new Forms.FormAddNewRalriTec();
         // Cancelling adds nothing.
         if (newDeviceDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK) {
            return;
         }

         DeviceManager.AddDevice(newDeviceDialog.NetworkDevice);
      } /* addNewDevice */

      /// <summary>
      /// adds all the devices contained in the discovery dialog the DeviceList.
      /// </summary>
      protected override void AddDiscoveredDevice() {
         string methodName = "::AddDiscoveredDevice";
         CommonLibrary.Debugging.TRACE_EVENT(TraceEventType.Verbose, CommonLibrary.Debugging.TraceSwitches.UserControlClasses,
            className + methodName);

         // A discovery response must be selected. The list box index is used directly as the index
         // into DiscoveryResponseList, so the two must stay in the same order.
         CommonLibrary.Protocol.IDiscoveryResponse discoveryResponse = DeviceManager.DiscoveryResponseList[listBoxDiscoveryResponses.SelectedIndex];
         TelvotecDeviceTypes deviceType = TelvotecNxtDevice.GetTelvotecDeviceType(discoveryResponse);

         // special case for IO devices -- choose the right user control
         if (deviceType == TelvotecDeviceTypes.IO_DEVICE) {
            addDiscoveredDevice(new TelvotecIoDevice(discoveryResponse));
            return;
         }
         // special case for LRADx devices -- choose the right user control
         if ((deviceType == TelvotecDeviceTypes.SOUT_SRC) || (deviceType == TelvotecDeviceTypes.LRADx_Wave)) {
            addDiscoveredDevice(new TelvotecMnsDeviceGen2(discoveryResponse));
            return;
         }

         // user buil form to enter info not available in discovery response (HardwareType/ speaker type)
         RalriTec.Forms.FormSelectDeviceType selectDeviceTypeForm = CreateNewChildForm(typeof(RalriTec.Forms.FormSelectDeviceType)) as RalriTec.Forms.FormSelectDeviceType;
         // The form needs the response to offer choices that the discovery data does not carry.
         selectDeviceTypeForm.DiscoveryResponse = discoveryResponse;

         // The dialog is disposed on each early exit. If the user cancels, nothing is added and
         // the discovery selection does not move.
         if (selectDeviceTypeForm.ShowDialog() != System.Windows.Forms.DialogResult.OK) {
            selectDeviceTypeForm.Dispose();
            selectDeviceTypeForm = null;
            return;
         }

         // TELVOTEC_DEVICE cannot be built from this dialog, so the user is told and nothing is
         // added.
         if (selectDeviceTypeForm.DeviceType == TelvotecDeviceTypes.TELVOTEC_DEVICE) {
            selectDeviceTypeForm.Dispose();
            selectDeviceTypeForm = null;

            ShowNotImplementedDialog();
            return;
         }

         try {
            ITelvotecBase telvotecDevice = new TelvotecMnsDevice(selectDeviceTypeForm.DeviceType,
               selectDeviceTypeForm.DiscoveryResponse);
            // Speaker type is not part of the discovery response, so it comes only from the user's
            // choice in the form.
            telvotecDevice.SpeakerType = selectDeviceTypeForm.SpeakerType;
            selectDeviceTypeForm.Dispose();
            selectDeviceTypeForm = null;

            addDiscoveredDevice(telvotecDevice);
         } catch (Exception e) {
            // A failure while building the device is only traced. No device is added and the
            // selection does not advance.
            CommonLibrary.Debugging.TRACE_EVENT(TraceEventType.Error, CommonLibrary.Debugging.TraceEventId.Exception, className + methodName + ": " + e.Message);
         }
      } /* AddDiscoveredDevice */

      /// <summary>
      /// the device list has changed
      /// </summary>
      protected override void HandleDeviceListChanged() {
         string methodName = "::HandleDeviceListChanged";
         CommonLibrary.Debugging.TRACE_EVENT(TraceEventType.Verbose, CommonLibrary.Debugging.TraceSwitches.UserControlClasses,
            className + methodName);

         // Details of the old selection are cleared before the base class rebuilds the list.
         networkDevicePropertiesDeviceList.Clear();
         base.HandleDeviceListChanged();
      } /* HandleDeviceListChanged */

      #region private methods

      /// <summary>
      /// this initializes the properties of this control
      /// </summary>
      private void initializeProperties() {
         string methodName = "::initializeProperties";
         CommonLibrary.Debugging.TRACE_EVENT(TraceEventType.Verbose, CommonLibrary.Debugging.TraceSwitches.UserControlClasses,
            className + methodName);

         // enable the Login menu item:
         loginEnabled = CommonLibrary.DataManager.Instance.SettingLoginEnabled;

         // The base class shows its details through these two fields, so they are pointed at the
         // Telvotec panels here. This must follow InitializeComponent, which creates those panels;
         // run earlier, both fields would be set to null.
         networkDevicePropertiesDeviceList = telvotecDevicePropertiesDeviceList;
         networkDevicePropertiesDiscoveryResponse = telvotecDevicePropertiesDiscoverdDevices;
      } /* initializeProperties */

      /// <summary>
      /// this add a new device to the list and makes the index of the ListBox sync
      /// with the index of the DeviceList. It also advances the discovery response
      /// selection.
      /// </summary>
      /// <param name="device">network device to be added</param>
      private void addDiscoveredDevice(CommonLibrary.Devices.ICommunicationsDevice device) {
         string methodName = "::addDiscoveredDevice";
         CommonLibrary.Debugging.TRACE_EVENT(TraceEventType.Verbose, CommonLibrary.Debugging.TraceSwitches.UserControlClasses,
            className + methodName);
         DeviceManager.AddDevice(device);

         // select the new device
         DeviceManager.SelectedDeviceIndex = DeviceManager.DeviceCount - 1;

         // go to next discovered device
         int selectedIndex = listBoxDiscoveryResponses.SelectedIndex + 1;
         if (selectedIndex >= listBoxDiscoveryResponses.Items.Count) {
            selectedIndex = 0;
         }
         listBoxDiscoveryResponses.SelectedIndex = selectedIndex;

      } /* addDiscoveredDevice */

      /// <summary>
      /// The user selected a new discovered device
      /// </summary>
      /// <param name="sender">sender</param>
      /// <param name="e">event args</param>
      private void listBoxDiscoveredDevices_SelectedIndexChanged(object sender, EventArgs e) {
         string methodName = "::listBoxDiscoveredDevices_SelectedIndexChanged";
         CommonLibrary.Debugging.TRACE_EVENT(TraceEventType.Verbose, CommonLibrary.Debugging.TraceSwitches.UserControlClasses,
            className + methodName);

         // This runs during loading and when the selection is cleared, so both guards must come
         // before the list is indexed.
         if (listBoxDiscoveryResponses.SelectedItem == null) {
            return;
         }

         // if DeviceManager is null, properties aren't initialized yet so we are at form loading, so just return
         if (DeviceManager == null || DeviceManager.DiscoveryResponseList.Count <= 0) {
            return;
         }

         telvotecDevicePropertiesDiscoverdDevices.TelvotecType = TelvotecNxtDevice.GetTelvotecDeviceType(DeviceManager.DiscoveryResponseList[listBoxDiscoveryResponses.SelectedIndex]).ToString().Replace('_', ' ');
      } /* listBoxDiscoveredDevices_SelectedIndexChanged */

      #endregion

      #region Dispose

      /// <summary>
      /// Dispose the child controls
      /// and other properties stored as members
      /// </summary>
      /// <param name="disposing">BOOL enabled if disposing</param>
      protected override void Dispose(bool disposing) {
         if (disposing) {
            // InitializeComponent never assigns components, so it may still be null here.
            if (components != null) components.Dispose();
         }
         base.Dispose(disposing);
      }
      #endregion // Dispose

      #region Component Designer generated code
      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent() {
         telvotecDevicePropertiesDiscoverdDevices = new TelvotecDeviceProperties();
         telvotecDevicePropertiesDeviceList = new TelvotecDeviceProperties();
         PanelMain.SuspendLayout();
         SuspendLayout();
         // 
         // networkDevicePropertiesDeviceList
         // 
         networkDevicePropertiesDeviceList.Visible = false;
         // 
         // networkDevicePropertiesDiscoveryResponse
         // 
         networkDevicePropertiesDiscoveryResponse.Visible = false;
         // 
         // listBoxDiscoveryResponses
         // 
         listBoxDiscoveryResponses.SelectedIndexChanged += listBoxDiscoveredDevices_SelectedIndexChanged;
         // 
         // PanelMain
         // 
         PanelMain.Controls.Add(telvotecDevicePropertiesDeviceList);
         PanelMain.Controls.Add(telvotecDevicePropertiesDiscoverdDevices);
         PanelMain.Controls.SetChildIndex(listBoxDiscoveryResponses, 0);
         PanelMain.Controls.SetChildIndex(listBoxDeviceList, 0);
         PanelMain.Controls.SetChildIndex(networkDevicePropertiesDiscoveryResponse, 0);
         PanelMain.Controls.SetChildIndex(networkDevicePropertiesDeviceList, 0);
         PanelMain.Controls.SetChildIndex(telvotecDevicePropertiesDiscoverdDevices, 0);
         PanelMain.Controls.SetChildIndex(telvotecDevicePropertiesDeviceList, 0);
         // 
         // telvotecDevicePropertiesDiscoverdDevices
         // 
         telvotecDevicePropertiesDiscoverdDevices.Anchor = System.Windows.Forms.AnchorStyles.None;
         telvotecDevicePropertiesDiscoverdDevices.BackColor = System.Drawing.Color.Transparent;
         telvotecDevicePropertiesDiscoverdDevices.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
         telvotecDevicePropertiesDiscoverdDevices.Location = new System.Drawing.Point(8, 24);
         telvotecDevicePropertiesDiscoverdDevices.Margin = new System.Windows.Forms.Padding(1);
         telvotecDevicePropertiesDiscoverdDevices.Name = "telvotecDevicePropertiesDiscoverdDevices";
         telvotecDevicePropertiesDiscoverdDevices.Size = new System.Drawing.Size(146, 199);
         telvotecDevicePropertiesDiscoverdDevices.TabIndex = 28;
         // 
         // telvotecDevicePropertiesDeviceList
         // 
         telvotecDevicePropertiesDeviceList.Anchor = System.Windows.Forms.AnchorStyles.None;
         telvotecDevicePropertiesDeviceList.BackColor = System.Drawing.Color.Transparent;
         telvotecDevicePropertiesDeviceList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
         telvotecDevicePropertiesDeviceList.Location = new System.Drawing.Point(536, 22);
         telvotecDevicePropertiesDeviceList.Margin = new System.Windows.Forms.Padding(1);
         telvotecDevicePropertiesDeviceList.Name = "telvotecDevicePropertiesDeviceList";
         telvotecDevicePropertiesDeviceList.Size = new System.Drawing.Size(146, 199);
         telvotecDevicePropertiesDeviceList.TabIndex = 29;
         // 
         // RalriTecListManager
         // 
         AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         Name = className;
         PanelMain.ResumeLayout(false);
         PanelMain.PerformLayout();
         ResumeLayout(false);
      }
      #endregion // Component Designer generated code

      private System.ComponentModel.IContainer components;
      private TelvotecDeviceProperties telvotecDevicePropertiesDiscoverdDevices;
      private TelvotecDeviceProperties telvotecDevicePropertiesDeviceList;
   } /* RalriTecListManager */
} /* RalriTec.UserControls */
