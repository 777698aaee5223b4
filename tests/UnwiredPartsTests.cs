/*
 * Tests forms and strips that the program does not open itself, creating each directly as a caller
 * would. They check the speaker type choice, editing and discarding multicast groups saved as
 * address/port/flag triples, and how the main menu's Power item and the device tool strip enable
 * their items from the assigned device's type and connection state. Device tests run against a
 * network description whose power value is swapped between true and false.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Forms;
using CommonControls.Forms;
using RalriTec.Forms;
using RalriTec.MenuStrips;
using RalriTec.ToolStrips;
using TelvotecLibrary.Devices;
using Xunit;
using AudioStreamerData = AudioStreamerLibrary.DataManager;

namespace RalriTec.Tests
{
    /// <summary>Part F: the parts that nothing in the program opens yet, opened as a caller would.</summary>
    public class UnwiredPartsTests
    {
        [Fact]
        public void SelectSpeakerTypeListsTheSpeakersAndGivesBackTheChoice()
        {
            // The OK answer is used when ShowDialog runs below.
            using (FormSelectSpeakerType form = new FormSelectSpeakerType())
            using (new DialogAnswers("OK"))
            {
                ComboBox speakers = Ui.Find<ComboBox>(form);
                // The combo box lists twelve names, ending with "unknown".
                Assert.Equal(new[] { "360X single-stack", "360X double-stack", "360X quad-stack", "360X eight-stack", "360Xm single-stack",
                    "360Xm double-stack", "60° horn", "60° horn double-stack", "1000RX", "500RX", "RXL", "unknown" }, speakers.Items.Cast<string>());
                // Every distinct enum value must read back as set; Distinct drops values that the
                // enum repeats.
                foreach (SpeakerTypes type in Enum.GetValues(typeof(SpeakerTypes)).Cast<SpeakerTypes>().Distinct())
                {
                    form.SpeakerType = type;
                    Assert.Equal(type, form.SpeakerType);
                }
                // Choosing "500RX" and confirming gives Speaker_500RX, and the form is hidden
                // after ShowDialog returns.
                speakers.SelectedItem = "500RX";
                form.ShowDialog();
                Assert.False(form.Visible);
                Assert.Equal(SpeakerTypes.Speaker_500RX, form.SpeakerType);
            }
        }

        private static StringCollection saveGroups()
        {
            // Two groups as flat triples (address, port, flag), so index 4 holds the second
            // group's port.
            StringCollection groups = new StringCollection { "239.1.1.1", "5000", "True", "239.1.1.2", "5002", "False" };
            AudioStreamerData.Instance.SettingMulticastList = groups;
            AudioStreamerData.Instance.Save();
            return groups;
        }

        [Fact]
        public void ManageGroupsLoadsTheGroupsAndSavesAChangedListOnOk()
        {
            saveGroups();
            bool modified = false;
            using (FormManageGroups form = new FormManageGroups())
            {
                DataGridView grid = Ui.Find<DataGridView>(form);
                // Rows other than the grid's new-entry row show one group each, with the address
                // in the first cell.
                Assert.Equal(new[] { "239.1.1.1", "239.1.1.2" }, grid.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => (string)r.Cells[0].Value));
                DialogResult result;
                using (new When<FormManageGroups>(shown =>
                {
                    // Only the second group's port changes; after OK the stored list has "5004" at
                    // index 4 and the rest as saved.
                    grid.Rows[1].Cells[1].Value = "5004";
                    Ui.Find<Button>(form, b => b.Text == "OK").PerformClick();
                }))
                {
                    result = form.ShowDialog();
                }
                Assert.Equal(DialogResult.OK, result);
                modified = form.Modified;
            }
            Assert.True(modified);
            AudioStreamerData.Instance.Reload();
            Assert.Equal(new[] { "239.1.1.1", "5000", "True", "239.1.1.2", "5004", "False" }, AudioStreamerData.Instance.SettingMulticastList.Cast<string>());
        }

        [Fact]
        public void ManageGroupsAsksBeforeDiscardingAChangedList()
        {
            // Edits a port and presses Cancel twice. The first confirmation is answered No, which
            // keeps the form open; the second is answered Yes, which closes it. The same discard
            // question is asked both times, Modified ends false, and the stored list is unchanged.
            StringCollection groups = saveGroups();
            List<string> asked = null;
            bool openAfterNo = false;
            bool modified = true;
            using (FormManageGroups form = new FormManageGroups())
            {
                using (new When<FormManageGroups>(shown =>
                {
                    Ui.Find<DataGridView>(form).Rows[0].Cells[1].Value = "5010";
                    using (DialogAnswers answers = new DialogAnswers("No", "Yes"))
                    {
                        Ui.Find<Button>(form, b => b.Text == "Cancel").PerformClick();
                        openAfterNo = form.Visible;
                        Ui.Find<Button>(form, b => b.Text == "Cancel").PerformClick();
                        asked = answers.Messages;
                    }
                }))
                {
                    form.ShowDialog();
                }
                modified = form.Modified;
            }
            Assert.Equal(Enumerable.Repeat("Group List Modified: The group list has been modified. Discard changes?", 2), asked);
            Assert.True(openAfterNo);
            Assert.False(modified);
            AudioStreamerData.Instance.Reload();
            Assert.Equal(groups.Cast<string>(), AudioStreamerData.Instance.SettingMulticastList.Cast<string>());
        }

        /// <summary>
        /// %power is replaced with true or false to set the device's reported power state.
        /// </summary>
        private const string RelayNetwork = "{ 'devices': [ { 'kind': 'telvotec', 'ip': '127.0.0.41', 'type': 'PAN_TILT', 'power': %power } ] }";

        [Fact]
        public void MainMenuPowerFollowsAConnectedRelayDevice()
        {
            // The Power item starts disabled while the relay is disconnected. It turns enabled and
            // checked once the relay connects with power on, stays enabled but unchecked after the
            // network reports power off, and is disabled for a connected MNS device and again once
            // the relay disconnects.
            RalriTecMenuStripMain menu = new RalriTecMenuStripMain();
            ToolStripItem power = menu.Items["toolStripMenuItemPower"];
            Func<string> state = () => (power.Enabled ? "enabled" : "disabled") + (((ToolStripMenuItem)power).Checked ? ", checked" : string.Empty);
            TelvotecRxDevice relay = new TelvotecRxDevice { RemoteIpAddress = "127.0.0.41" };
            TelvotecMnsDevice mns = new TelvotecMnsDevice { RemoteIpAddress = "127.0.0.41" };
            using (Network network = new Network(RelayNetwork.Replace("%power", "true")))
            {
                menu.Device = relay;
                string whileDisconnected = state();
                relay.Connect();
                Assert.True(Ui.WaitFor(() => state() == "enabled, checked"));
                // Rewriting the network changes only the power value; the item must follow it
                // without a reconnect.
                network.Write(RelayNetwork.Replace("%power", "false"));
                Assert.True(Ui.WaitFor(() => state() == "enabled"));
                mns.Connect();
                Assert.True(Ui.WaitFor(() => !mns.NotConnected));
                menu.Device = mns;
                Assert.Equal("disabled", whileDisconnected);
                Assert.Equal("disabled", state());
                menu.Device = relay;
                relay.Disconnect();
                Assert.True(Ui.WaitFor(() => state() == "disabled"));
                mns.Disconnect();
            }
        }

        [Fact]
        public void DeviceToolStripEnablesItsItemsPerDevice()
        {
            // Records the enabled items at four points: "Status,Tools" with no device,
            // "Configure,Status,Tools" for the disconnected relay, "Power" added once it connects,
            // and "Status,Tools" for an IO device whose WebPagePort is 0.
            RalriTecToolStripDevice strip = new RalriTecToolStripDevice();
            Func<string> enabled = () => string.Join(",", strip.Items.Cast<ToolStripItem>().Where(i => i.Enabled).Select(i => i.Text));
            TelvotecRxDevice relay = new TelvotecRxDevice { RemoteIpAddress = "127.0.0.41" };
            List<string> seen = new List<string> { enabled() };
            using (new Network(RelayNetwork.Replace("%power", "true")))
            {
                strip.Device = relay;
                seen.Add(enabled());
                relay.Connect();
                Assert.True(Ui.WaitFor(() => enabled().EndsWith("Power")));
                seen.Add(enabled());
                strip.Device = new TelvotecIoDevice { RemoteIpAddress = "127.0.0.41", WebPagePort = 0 };
                seen.Add(enabled());
                relay.Disconnect();
            }
            Assert.Equal(new[] { "Status,Tools", "Configure,Status,Tools", "Configure,Status,Tools,Power", "Status,Tools" }, seen);
        }
    }
}
