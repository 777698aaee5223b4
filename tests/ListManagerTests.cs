/*
 * Exercises the device list manager window and the device manager behind it: discovery from a
 * network description file, adding discovered devices with or without a type dialog, adding single
 * devices and address ranges through dialogs, export and import, and the prompt to save on close.
 * Each test saves a starting device list with saveList, then opens the window through run, which
 * answers modal dialogs from a queue and records each one's caption and message in messages. Test
 * bodies run in the window's Shown handler on the UI thread, so a click whose handler shows a
 * dialog returns only after the timer has answered that dialog.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using CommonControls.Forms;
using CommonLibrary;
using CommonLibrary.Devices;
using RalriTec.Forms;
using RalriTec.UserControls;
using TelvotecLibrary.Devices;
using Xunit;

namespace RalriTec.Tests
{
    /// <summary>Part D: the device list manager.</summary>
    public class ListManagerTests
    {
        /// <summary>
        /// Six responses that the tests address by index: 0 and 1 are of two other kinds, and 2 to
        /// 5 share a third kind with different type strings. Later tests rely on this order, such
        /// as index 2 being the device whose address and MAC a saved list reuses.
        /// </summary>
        private const string network = "{ 'devices': [ "
            + "{ 'kind': 'barix', 'ip': '127.0.0.31', 'mac': '00:08:E1:00:00:31', 'name': 'Gate', 'type': 'RalriTec' }, "
            + "{ 'kind': 'mikrotik', 'ip': '127.0.0.32', 'mac': '4C:5E:0C:00:00:32', 'name': 'Tower' }, "
            + "{ 'kind': 'telvotec', 'ip': '127.0.0.33', 'mac': '00:50:C2:00:00:33', 'name': 'Relays', 'type': 'IO_DEVICE' }, "
            + "{ 'kind': 'telvotec', 'ip': '127.0.0.34', 'mac': '00:50:C2:00:00:34', 'name': 'Wave', 'type': 'LRADx_Wave' }, "
            + "{ 'kind': 'telvotec', 'ip': '127.0.0.35', 'mac': '00:50:C2:00:00:35', 'name': 'Sirius', 'type': 'SOUT_SRC' }, "
            + "{ 'kind': 'telvotec', 'ip': '127.0.0.36', 'mac': '00:50:C2:00:00:36', 'name': 'Pole', 'type': 'RalriTec' } ] }";

        /// <summary>
        /// xUnit builds a new instance for each test, so this starts empty in every test and
        /// gathers the dialogs of every run call within it.
        /// </summary>
        private readonly List<string> messages = new List<string>();

        /// <summary>Saves a device list of the given devices.</summary>
        private static void saveList(params TelvotecNetworkDevice[] devices)
        {
            StringCollection list = new StringCollection();
            foreach (TelvotecNetworkDevice device in devices)
            {
                list.Add(device.TelvotecType.ToString());
                list.Add(device.Stringify());
            }
            CommonControls.Properties.Settings.Default.SettingNetworkDeviceList = list;
            CommonControls.Properties.Settings.Default.Save();
        }

        /// <summary>
        /// A null text, or no visible button with that text, cancels the dialog.
        /// </summary>
        private static void press(Form dialog, string text)
        {
            Button button = text == null ? null : Ui.Find<Button>(dialog, b => b.Visible && b.Text == text);
            if (button != null)
            {
                button.PerformClick();
            }
            else
            {
                dialog.DialogResult = DialogResult.Cancel;
            }
        }

        /// <summary>
        /// The cast throws InvalidCastException if the dialog answered in that turn is of another
        /// type.
        /// </summary>
        private static Action<Form> on<T>(Action<T> action) where T : Form
        {
            return dialog => action((T)dialog);
        }

        /// <summary>
        /// Opens the list manager as the main windows do (new, then ShowDialog) and runs body once it is shown; a window
        /// body leaves open is closed ignoring its changes. Each dialog that opens meanwhile is answered in turn by the next
        /// answer: a button text to press, or an action on the dialog; with none left the dialog is cancelled.
        /// </summary>
        private void run(Action<RalriTecFormListManager> body, params object[] answers)
        {
            Queue<object> queue = new Queue<object>(answers);
            Exception failure = null;
            using (RalriTecFormListManager form = new RalriTecFormListManager())
            using (Timer timer = new Timer { Interval = 50 })
            {
                // The window itself is marked as seen, so it never receives an answer.
                HashSet<Form> seen = new HashSet<Form> { form };
                System.Diagnostics.Stopwatch watch = System.Diagnostics.Stopwatch.StartNew();
                timer.Tick += (sender, e) =>
                {
                    // After 60 s the first failure, or else a timeout, is kept and every modal
                    // form is cancelled, the list window included, so ShowDialog returns.
                    if (watch.ElapsedMilliseconds > 60000)
                    {
                        failure = failure ?? new TimeoutException("A dialog was left open.");
                        foreach (Form open in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                        {
                            open.DialogResult = DialogResult.Cancel;
                        }
                    }
                    // seen.Add both filters and marks, so each dialog is picked on exactly one
                    // tick; the snapshot is taken before any answer can change the open forms.
                    foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible && seen.Add(f)).ToList())
                    {
                        // For a form that isn't a MessageDialog, the null message concatenates as
                        // empty, giving for example "Caption: ".
                        messages.Add(dialog.Text + ": " + (dialog as MessageDialog)?.Message);
                        object answer = queue.Count > 0 ? queue.Dequeue() : null;
                        // The answer is posted to the dialog's message queue and runs after this
                        // tick returns, so the loop over the snapshot finishes first; a further
                        // dialog that the answer opens, such as an error box, is found on a later
                        // tick.
                        dialog.BeginInvoke((Action)(() =>
                        {
                            if (answer is Action<Form>)
                            {
                                ((Action<Form>)answer)(dialog);
                            }
                            else
                            {
                                press(dialog, (string)answer);
                            }
                        }));
                    }
                };
                // Runs inside the window's modal loop; an exception from the body is kept rather
                // than thrown into the loop, and a window the body left visible is closed with
                // Ignore so ShowDialog returns.
                form.Shown += (sender, e) =>
                {
                    try
                    {
                        body(form);
                    }
                    catch (Exception exception)
                    {
                        failure = exception;
                    }
                    if (form.Visible)
                    {
                        form.DialogResult = DialogResult.Ignore;
                    }
                };
                timer.Start();
                form.ShowDialog();
            }
            // Rethrown after the using blocks have disposed the window and timer, with the body's
            // original stack.
            if (failure != null)
            {
                ExceptionDispatchInfo.Capture(failure).Throw();
            }
        }

        /// <summary>
        /// The response list is a private field of the list manager control nested in the window.
        /// </summary>
        private static ListBox responses(RalriTecFormListManager form)
        {
            return Ui.Field<ListBox>(Ui.Find<RalriTecListManager>(form), "listBoxDiscoveryResponses");
        }

        private static void click(Control parent, string text)
        {
            Ui.Find<Button>(parent, b => b.Text == text).PerformClick();
        }

        /// <summary>
        /// Looks the item up by name in the drop-down of the status strip's advanced button.
        /// </summary>
        private static ToolStripItem advancedItem(RalriTecFormListManager form, string name)
        {
            return ((ToolStripDropDownButton)Ui.Field<StatusStrip>(form, "StatusStripFormMain").Items["toolStripDropDownButtonAdvanced"]).DropDownItems[name];
        }

        /// <summary>Answers a file dialog: types the path as the file name and presses its Open or Save button.</summary>
        private static Action<Form> fileName(string path)
        {
            return dialog =>
            {
                // The editable combo box (DropDown style) holds the file name; the button pressed
                // is whichever one is labelled Open or Save.
                Ui.Find<ComboBox>(dialog, c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                press(dialog, Ui.Find<Button>(dialog, b => b.Text == "Open" || b.Text == "Save").Text);
            };
        }

        /// <summary>
        /// Both discovery settings are turned on and the saved list is empty, so all six responses
        /// appear, each listed as a name and an address. Closing the window with nothing changed
        /// shows no dialog, which the empty messages list confirms.
        /// </summary>
        [Fact]
        public void OpeningDiscoversTheNetworksDevices()
        {
            AudioStreamerLibrary.DataManager.Instance.SettingDefaultBarixDiscoveryEnabled = true;
            RouterLibrary.DataManager.Instance.SettingDefaultMikroTikDiscoveryEnabled = true;
            saveList();
            using (new Network(network))
            {
                run(form =>
                {
                    ListBox list = responses(form);
                    // WaitFor gives up after its default 5 s, which fails the assertion if
                    // discovery hasn't listed six responses by then.
                    Assert.True(Ui.WaitFor(() => list.Items.Count == 6));
                    Assert.Equal(new[] { "Gate (127.0.0.31)", "Tower (127.0.0.32)", "Relays (127.0.0.33)" }, list.Items.Cast<string>().Take(3));
                    form.Close();
                    Assert.False(form.Visible);
                });
            }
            Assert.Empty(messages);
        }

        /// <summary>
        /// The saved device has the address and MAC of response 2, so discovery must reuse its Guid
        /// for that response and for no other. The expected classes follow the responses by index:
        /// 0, 1 and 5 become the same class, 2 becomes the IO class, and 3 and 4 become the Gen2
        /// class.
        /// </summary>
        [Fact]
        public void DiscoveryBuildsTheDiscoveredDevicesByTypeAndKeepsAKnownDevicesGuid()
        {
            AudioStreamerLibrary.DataManager.Instance.SettingDefaultBarixDiscoveryEnabled = true;
            RouterLibrary.DataManager.Instance.SettingDefaultMikroTikDiscoveryEnabled = true;
            TelvotecIoDevice known = new TelvotecIoDevice { RemoteIpAddress = "127.0.0.33", MacAddress = "00:50:C2:00:00:33" };
            saveList(known);
            using (Network file = new Network(network))
            using (RalriTecDeviceManager manager = new RalriTecDeviceManager())
            {
                int completed = 0;
                // Counts completed discoveries; each StartDiscovery then waits for the count to
                // reach 1, 2 and 3 in turn.
                manager.DiscoveryCompleted += (sender, e) => completed++;
                manager.LoadDeviceList();
                manager.StartDiscovery();
                Assert.True(Ui.WaitFor(() => completed == 1));
                Assert.Equal(new[] { typeof(TelvotecMnsDevice), typeof(TelvotecMnsDevice), typeof(TelvotecIoDevice), typeof(TelvotecMnsDeviceGen2),
                    typeof(TelvotecMnsDeviceGen2), typeof(TelvotecMnsDevice) }, manager.DiscoveredDevices.Select(d => d.GetType()));
                Assert.Equal(known.Guid, manager.DiscoveredDevices[2].Guid);
                Assert.Single(manager.DiscoveredDevices, d => d.Guid == known.Guid);

                // The same answers again keep the discovered devices; none at all clears them.
                ICommunicationsDevice gate = manager.DiscoveredDevices[0];
                manager.StartDiscovery();
                Assert.True(Ui.WaitFor(() => completed == 2));
                // Checks for the same instance, not an equal copy: identical answers leave the
                // existing device objects in place.
                Assert.Same(gate, manager.DiscoveredDevices[0]);
                // An empty device list in the file makes the next discovery clear every discovered
                // device.
                file.Write("{ 'devices': [] }");
                manager.StartDiscovery();
                Assert.True(Ui.WaitFor(() => completed == 3));
                Assert.Empty(manager.DiscoveredDevices);
            }
        }

        /// <summary>
        /// Response 0 opens the type dialog, which records the two offered types and the
        /// preselected speaker, then chooses a type and presses OK. Responses 2 and 3 are added
        /// with no dialog, so messages holds only one entry.
        /// </summary>
        [Fact]
        public void AddingADiscoveredDeviceAsksItsTypeUnlessItIsAnIoOrLradxDevice()
        {
            AudioStreamerLibrary.DataManager.Instance.SettingDefaultBarixDiscoveryEnabled = true;
            RouterLibrary.DataManager.Instance.SettingDefaultMikroTikDiscoveryEnabled = true;
            saveList();
            string[] offered = null;
            string speaker = null;
            using (new Network(network))
            {
                run(form =>
                {
                    ListBox list = responses(form);
                    Assert.True(Ui.WaitFor(() => list.Items.Count == 6));
                    list.SelectedIndex = 0;
                    click(form, "Add >>");
                    TelvotecMnsDevice gate = Assert.IsType<TelvotecMnsDevice>(form.DeviceManager.SelectedDevice);
                    Assert.Equal(TelvotecDeviceTypes.StreamerPack, gate.TelvotecType);
                    Assert.Equal(SpeakerTypes.Speaker_360Series_Double, gate.SpeakerType);
                    Assert.Equal("127.0.0.31", gate.RemoteIpAddress);
                    // Adding moves the selection to the next response, from 0 to 1.
                    Assert.Equal(1, list.SelectedIndex);

                    list.SelectedIndex = 2;
                    click(form, "Add >>");
                    Assert.Equal("127.0.0.33", Assert.IsType<TelvotecIoDevice>(form.DeviceManager.SelectedDevice).RemoteIpAddress);
                    // No index is set here: the previous add moved the selection from 2 to 3, so
                    // this adds response 3 and moves the selection on to 4.
                    click(form, "Add >>");
                    Assert.Equal("127.0.0.34", Assert.IsType<TelvotecMnsDeviceGen2>(form.DeviceManager.SelectedDevice).RemoteIpAddress);
                    Assert.Equal(4, list.SelectedIndex);
                    Assert.Equal(3, form.DeviceManager.DeviceCount);
                }, on<FormSelectDeviceType>(dialog =>
                {
                    offered = Ui.Field<ComboBox>(dialog, "comboBoxDeviceType").Items.Cast<string>().ToArray();
                    speaker = (string)Ui.Field<ComboBox>(dialog, "comboBoxSpeakerType").SelectedItem;
                    dialog.DeviceType = TelvotecDeviceTypes.StreamerPack;
                    press(dialog, "OK");
                }));
            }
            Assert.Equal(new[] { "Mid size MSN cabinet", "Streamer pack" }, offered);
            Assert.Equal("360X double-stack", speaker);
            Assert.Single(messages);
        }

        /// <summary>
        /// Two answers are used in order: the dialog for response 1 records its choices and is
        /// cancelled, and the dialog for response 5 records its choices and is accepted. Response 4
        /// is added without a dialog, so only two dialogs are recorded.
        /// </summary>
        [Fact]
        public void SelectDeviceTypeOffersTypesByResponseKindAndCancelAddsNothing()
        {
            AudioStreamerLibrary.DataManager.Instance.SettingDefaultBarixDiscoveryEnabled = true;
            RouterLibrary.DataManager.Instance.SettingDefaultMikroTikDiscoveryEnabled = true;
            saveList();
            List<string[]> offered = new List<string[]>();
            Action<Form> record = dialog => offered.Add(Ui.Field<ComboBox>(dialog, "comboBoxDeviceType").Items.Cast<string>().ToArray());
            using (new Network(network))
            {
                run(form =>
                {
                    ListBox list = responses(form);
                    Assert.True(Ui.WaitFor(() => list.Items.Count == 6));
                    list.SelectedIndex = 1;
                    click(form, "Add >>");
                    Assert.Equal(0, form.DeviceManager.DeviceCount);
                    list.SelectedIndex = 5;
                    click(form, "Add >>");
                    // Response 5 was offered only "unknown", so accepting the dialog leaves the
                    // type unspecified.
                    Assert.Equal(TelvotecDeviceTypes.DeviceTypeNotSpecified, Assert.IsType<TelvotecMnsDevice>(form.DeviceManager.SelectedDevice).TelvotecType);
                    list.SelectedIndex = 4;
                    click(form, "Add >>");
                    Assert.Equal("127.0.0.35", Assert.IsType<TelvotecMnsDeviceGen2>(form.DeviceManager.SelectedDevice).RemoteIpAddress);
                }, (Action<Form>)(dialog => { record(dialog); press(dialog, "Cancel"); }), (Action<Form>)(dialog => { record(dialog); press(dialog, "OK"); }));
            }
            Assert.Equal(new[] { "Full size MSN cabinet", "Portable 7U MNS" }, offered[0]);
            Assert.Equal(new[] { "unknown" }, offered[1]);
            Assert.Equal(2, messages.Count);
        }

        /// <summary>
        /// The answers are the add dialog's action, then OK for each of the two error boxes that
        /// its invalid addresses raise; messages.Skip(1) drops the add dialog's own entry. Control
        /// port 12303 becomes both the device's remote port and the streamer's control port, stream
        /// port 4041 becomes both the streamer's RTP port and its remote port, and protocol index 1
        /// gives TCP.
        /// </summary>
        [Fact]
        public void AddNewBuildsTheStreamerDeviceFromItsFields()
        {
            saveList();
            bool portsShown = false;
            List<bool> openAfterInvalid = new List<bool>();
            run(form =>
            {
                click(form, "Add New...");
                TelvotecMnsDevice device = Assert.IsType<TelvotecMnsDevice>(form.DeviceManager.DeviceList.Single());
                AudioStreamerLibrary.Devices.BarixStreamingDevice streamer = (AudioStreamerLibrary.Devices.BarixStreamingDevice)device.AudioStreamer;
                Assert.Equal(TelvotecDeviceTypes.RalriTec, device.TelvotecType);
                Assert.Equal(SpeakerTypes.Speaker_360Series_Quad, device.SpeakerType);
                Assert.Equal("127.0.0.51", device.RemoteIpAddress);
                Assert.Equal(12303, device.RemotePort);
                Assert.Equal(new object[] { 12303, 4041, 4041, CommonLibrary.IO.NetworkProtocolType.TCP },
                    new object[] { streamer.ControlPort, streamer.RtpStreamPort, streamer.RemotePort, streamer.ControlNetworkProtocol });
            }, on<FormAddNewRalriTec>(dialog =>
            {
                // Each press of OK with an invalid address shows an error box, which the next
                // queued OK answers while this action waits, and the dialog stays open afterwards.
                foreach (string invalid in new[] { "300.1.2.3", string.Empty })
                {
                    dialog.IpAddress = invalid;
                    press(dialog, "OK");
                    openAfterInvalid.Add(dialog.Visible);
                }
                dialog.IpAddress = "127.0.0.51";
                Ui.Field<ComboBox>(dialog, "comboBoxTelvotecType").SelectedIndex = 2;
                // Read after type index 2 is chosen, when the port fields must be showing.
                portsShown = Ui.Field<Panel>(dialog, "panelPorts").Visible;
                Ui.Field<ComboBox>(dialog, "comboBoxSpeakerType").SelectedItem = "360X quad-stack";
                Ui.Field<CommonControls.Components.TextBoxNumericInput>(dialog, "textBoxNumericInputControlPort").Value = 12303;
                Ui.Field<CommonControls.Components.TextBoxNumericInput>(dialog, "textBoxNumericInputStreamPort").Value = 4041;
                Ui.Field<ComboBox>(dialog, "comboBoxProtocol").SelectedIndex = 1;
                press(dialog, "OK");
            }), "OK", "OK");
            Assert.True(portsShown);
            Assert.Equal(new[] { true, true }, openAfterInvalid);
            Assert.Equal(new[] { "Error: Please enter a valid IP address.", "Error: Please enter a valid IP address." }, messages.Skip(1));
        }

        /// <summary>
        /// Adds one device per remaining type index, skipping 2, which is covered above, with an
        /// address ending in 52 plus the index: 52, 53, 55, 56 and 57. Each click is answered by
        /// its own action, built from the same indices in the same order. Index 4 turns the speaker
        /// list into IO device names, and the chosen name is serialized under IoDevices; index 5
        /// builds the Gen2 class; index 0 keeps the default double speaker.
        /// </summary>
        [Fact]
        public void AddNewBuildsEachOtherTypeItOffers()
        {
            saveList();
            int[] types = { 0, 1, 3, 4, 5 };
            List<string> ioTypes = new List<string>();
            run(form =>
            {
                foreach (int type in types)
                {
                    click(form, "Add New...");
                }
                IList<ICommunicationsDevice> devices = form.DeviceManager.DeviceList;
                Assert.Equal(new[] { TelvotecDeviceTypes.TELVOTEC_5000RX, TelvotecDeviceTypes.TELVOTEC_1000RX, TelvotecDeviceTypes.TELVOTEC_450RX,
                    TelvotecDeviceTypes.TelvotecInputOutput, TelvotecDeviceTypes.TELVOTEC_Device_2 }, devices.Cast<ITelvotecBase>().Select(d => d.TelvotecType).ToArray());
                Assert.Equal(new[] { "127.0.0.52", "127.0.0.53", "127.0.0.55", "127.0.0.56", "127.0.0.57" }, devices.Cast<INetworkDevice>().Select(d => d.RemoteIpAddress));
                Assert.Contains("\"IoDevices\":[\"WebRelay\"]", Assert.IsType<TelvotecIoDevice>(devices[3]).Stringify());
                Assert.IsType<TelvotecMnsDeviceGen2>(devices[4]);
                Assert.Equal(SpeakerTypes.Speaker_360Series_Double, ((ITelvotecBase)devices[0]).SpeakerType);
            }, types.Select(type => (object)on<FormAddNewRalriTec>(dialog =>
            {
                dialog.IpAddress = "127.0.0." + (52 + type);
                ComboBox speakers = Ui.Field<ComboBox>(dialog, "comboBoxSpeakerType");
                Ui.Field<ComboBox>(dialog, "comboBoxTelvotecType").SelectedIndex = type;
                if (type == 4)
                {
                    ioTypes.AddRange(speakers.Items.Cast<string>());
                    speakers.SelectedItem = "WebRelay";
                }
                press(dialog, "OK");
            })).ToArray());
            Assert.Equal(new[] { "Barionet", "WebRelay" }, ioTypes);
        }

        /// <summary>
        /// Start 63 and end 61 are given in reverse, yet three devices come out in ascending order,
        /// one per address including both ends, each with the type, ports and protocol set in the
        /// dialog. The dialog's SpeakerType60degreeHorn comes back from each device as
        /// Speaker_60DegreeHorn_Single.
        /// </summary>
        [Fact]
        public void AddDeviceRangeAddsOneDevicePerAddress()
        {
            saveList();
            run(form =>
            {
                advancedItem(form, "toolStripMenuItemAddDeviceRange").PerformClick();
                IList<ICommunicationsDevice> devices = form.DeviceManager.DeviceList;
                Assert.Equal(new[] { "127.0.0.61", "127.0.0.62", "127.0.0.63" }, devices.Cast<INetworkDevice>().Select(d => d.RemoteIpAddress));
                foreach (TelvotecMnsDevice device in devices)
                {
                    AudioStreamerLibrary.Devices.BarixStreamingDevice streamer = (AudioStreamerLibrary.Devices.BarixStreamingDevice)device.AudioStreamer;
                    Assert.Equal(new object[] { TelvotecDeviceTypes.TELVOTEC_500X, SpeakerTypes.Speaker_60DegreeHorn_Single, 12304, 4042, CommonLibrary.IO.NetworkProtocolType.TCP },
                        new object[] { device.TelvotecType, device.SpeakerType, streamer.ControlPort, streamer.RtpStreamPort, streamer.ControlNetworkProtocol });
                }
            }, on<FormAddNewRalriTecRange>(dialog =>
            {
                dialog.IpAddress = "127.0.0.63";
                dialog.IpAddressEnd = "127.0.0.61";
                Ui.Field<ComboBox>(dialog, "comboBoxTelvotecType").SelectedIndex = 2;
                dialog.SpeakerType = SpeakerTypes.SpeakerType60degreeHorn;
                dialog.ControlPort = 12304;
                dialog.StreamPort = 4042;
                Ui.Field<ComboBox>(dialog, "comboBoxProtocol").SelectedIndex = 1;
                press(dialog, "OK");
            }));
        }

        /// <summary>
        /// Each dialog sets start and end to the same address, 64 plus the type index, so each
        /// dialog adds one device; index 4 gets an IO device list and index 5 the Gen2 class.
        /// </summary>
        [Fact]
        public void AddDeviceRangeBuildsEachTypeTheDialogOffers()
        {
            saveList();
            int[] types = { 0, 1, 3, 4, 5 };
            run(form =>
            {
                foreach (int type in types)
                {
                    advancedItem(form, "toolStripMenuItemAddDeviceRange").PerformClick();
                }
                IList<ICommunicationsDevice> devices = form.DeviceManager.DeviceList;
                Assert.Equal(new[] { TelvotecDeviceTypes.TELVOTEC_360X, TelvotecDeviceTypes.TELVOTEC_420X, TelvotecDeviceTypes.TELVOTEC_1000X,
                    TelvotecDeviceTypes.TelvotecInputOutput, TelvotecDeviceTypes.TELVOTEC_Device_2 }, devices.Cast<ITelvotecBase>().Select(d => d.TelvotecType).ToArray());
                Assert.Contains("\"IoDevices\":[\"WebRelay\"]", Assert.IsType<TelvotecIoDevice>(devices[3]).Stringify());
                Assert.IsType<TelvotecMnsDeviceGen2>(devices[4]);
                Assert.Equal(new[] { "127.0.0.64", "127.0.0.65", "127.0.0.67", "127.0.0.68", "127.0.0.69" }, devices.Cast<INetworkDevice>().Select(d => d.RemoteIpAddress));
            }, types.Select(type => (object)on<FormAddNewRalriTecRange>(dialog =>
            {
                dialog.IpAddress = dialog.IpAddressEnd = "127.0.0." + (64 + type);
                Ui.Field<ComboBox>(dialog, "comboBoxTelvotecType").SelectedIndex = type;
                if (type == 4)
                {
                    Ui.Field<ComboBox>(dialog, "comboBoxSpeakerType").SelectedItem = "WebRelay";
                }
                press(dialog, "OK");
            })).ToArray());
        }

        /// <summary>
        /// Three invalid ranges are tried in turn: the start has 300 in its last octet, the end is
        /// not an address, and the third range's ends differ in the third octet. Each press shows
        /// an error answered by a queued OK and leaves DialogResult at None, so the dialog stays
        /// open; Cancel then adds nothing. messages.Skip(1) drops the range dialog's own entry.
        /// </summary>
        [Fact]
        public void AddDeviceRangeSaysWhatIsWrongAndStaysOpen()
        {
            saveList();
            List<DialogResult> results = new List<DialogResult>();
            run(form =>
            {
                advancedItem(form, "toolStripMenuItemAddDeviceRange").PerformClick();
                Assert.Equal(0, form.DeviceManager.DeviceCount);
            }, on<FormAddNewRalriTecRange>(dialog =>
            {
                foreach (string[] range in new[] { new[] { "127.0.0.300", "127.0.0.5" }, new[] { "127.0.0.1", "end" }, new[] { "127.0.0.1", "127.0.1.5" } })
                {
                    dialog.IpAddress = range[0];
                    dialog.IpAddressEnd = range[1];
                    press(dialog, "OK");
                    results.Add(dialog.DialogResult);
                }
                press(dialog, "Cancel");
            }), "OK", "OK", "OK");
            Assert.Equal(new[] { DialogResult.None, DialogResult.None, DialogResult.None }, results.ToArray());
            Assert.Equal(new[] { "Error: Please enter a valid starting IP address.", "Error: Please enter a valid ending IP address.",
                "Error: Start and end IP addresses must be on the same subnet." }, messages.Skip(1));
        }

        /// <summary>
        /// Four devices of four classes are saved, with the IO device holding one device entry.
        /// Exporting to a temp file, removing every device and importing again must give back the
        /// same classes, Guids and IO entry in the same order. The same file name answers both the
        /// save dialog and the open dialog, and the file has one line per device.
        /// </summary>
        [Fact]
        public void ExportWritesALinePerDeviceAndImportReadsThemBack()
        {
            CommonLibrary.DataManager.Instance.SettingDefaultDocumentDirectory = Path.GetTempPath();
            TelvotecIoDevice io = new TelvotecIoDevice { RemoteIpAddress = "127.0.0.72" };
            io.AddDevice(DeviceTypes.Barionet);
            TelvotecNetworkDevice[] saved = { new TelvotecMnsDevice { RemoteIpAddress = "127.0.0.71", DeviceName = "Gate" }, io,
                new TelvotecMnsDeviceGen2 { RemoteIpAddress = "127.0.0.73" }, new TelvotecRxDevice { RemoteIpAddress = "127.0.0.74" } };
            saveList(saved);
            string file = Path.Combine(Path.GetTempPath(), "ralritec-" + Guid.NewGuid().ToString("N") + ".telvotec");
            string[] lines = null;
            run(form =>
            {
                advancedItem(form, "toolStripMenuItemExportDevices").PerformClick();
                lines = File.ReadAllLines(file);
                // Removes devices while looping over a copy, so the loop never enumerates the list
                // that it changes.
                foreach (ICommunicationsDevice device in form.DeviceManager.DeviceList.ToList())
                {
                    form.DeviceManager.RemoveDevice(device);
                }
                advancedItem(form, "toolStripMenuItemImportDevices").PerformClick();
                Assert.Equal(saved.Select(d => d.GetType()), form.DeviceManager.DeviceList.Select(d => d.GetType()));
                Assert.Equal(saved.Select(d => d.Guid), form.DeviceManager.DeviceList.Select(d => d.Guid));
                Assert.Contains("\"IoDevices\":[\"Barionet\"]", ((TelvotecIoDevice)form.DeviceManager.DeviceList[1]).Stringify());
            }, fileName(file), fileName(file));
            File.Delete(file);
            Assert.Equal(saved.Length, lines.Length);
        }

        /// <summary>
        /// The file holds a line of an unknown class, a blank line, a JSON line cut short and a
        /// valid IO device. Only the IO device is imported, and the log gains exactly two import
        /// warnings.
        /// </summary>
        [Fact]
        public void ImportSkipsALineOfAnUnknownClassOrAMalformedLineWithATrace()
        {
            CommonLibrary.DataManager.Instance.SettingDefaultDocumentDirectory = Path.GetTempPath();
            saveList();
            string file = Path.Combine(Path.GetTempPath(), "ralritec-" + Guid.NewGuid().ToString("N") + ".telvotec");
            File.WriteAllText(file, "{\"Class\":\"CameraDevice\",\"RemoteIpAddress\":\"127.0.0.75\"}\r\n\r\n"
                + "{\"Class\":\"TelvotecMnsDevice\",\"RemoteIpAddress\":\r\n"
                + new TelvotecIoDevice { RemoteIpAddress = "127.0.0.76" }.Stringify() + "\r\n");
            // Made before the import, so only log text written from here on is searched.
            TraceLog trace = new TraceLog();
            run(form =>
            {
                advancedItem(form, "toolStripMenuItemImportDevices").PerformClick();
                Assert.Equal("127.0.0.76", Assert.IsType<TelvotecIoDevice>(form.DeviceManager.DeviceList.Single()).RemoteIpAddress);
            }, fileName(file));
            File.Delete(file);
            Assert.Equal(2, Regex.Matches(trace.Text, "Warning 4 RalriTecFormListManager::toolStripMenuItemImportDevices_Click").Count);
        }

        /// <summary>
        /// First run: removing one of two devices and closing asks to save; Cancel keeps the window
        /// open, the second close asks again, and No closes it with the change dropped, so the
        /// saved list still has four entries for two devices. Second run: Yes saves the removal,
        /// leaving two entries, the second of which holds the remaining device's address. There are
        /// three prompts in all, each with the same caption and text.
        /// </summary>
        [Fact]
        public void ClosingWithChangesAsksToSave()
        {
            saveList(new TelvotecMnsDevice { RemoteIpAddress = "127.0.0.81" }, new TelvotecMnsDevice { RemoteIpAddress = "127.0.0.82" });
            bool openAfterCancel = false;
            run(form =>
            {
                form.DeviceManager.SelectedDeviceIndex = 0;
                click(form, "Remove");
                form.Close();
                openAfterCancel = form.Visible;
                form.Close();
                Assert.False(form.Visible);
                Assert.False(form.DeviceListModified);
                Assert.Equal(2, form.DeviceManager.DeviceCount);
            }, "Cancel", "No");
            Assert.True(openAfterCancel);
            Assert.Equal(4, CommonControls.Properties.Settings.Default.SettingNetworkDeviceList.Count);

            run(form =>
            {
                form.DeviceManager.SelectedDeviceIndex = 0;
                click(form, "Remove");
                form.Close();
                Assert.False(form.Visible);
                Assert.True(form.DeviceListModified);
            }, "Yes");
            StringCollection list = CommonControls.Properties.Settings.Default.SettingNetworkDeviceList;
            Assert.Equal(2, list.Count);
            Assert.Contains("127.0.0.82", list[1]);
            Assert.Equal(3, messages.Count);
            Assert.All(messages, m => Assert.Equal("Manage Device List: The device list was modified. Would you like to save the changes?", m));
        }
    }
}
