/*
 * Opens the DTM's windows through the Frame, drives their controls on the UI thread through
 * FrameHost.OnUi, and then checks what the windows show and what reaches the channel and the
 * slave. Controls are looked up by name, so renaming a control in a window breaks these tests. The
 * tests cover the communication monitor (MbPktAnalyzer) and the child address window
 * (MbChangeChildAddress).
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ABBCMFDTComponentNet;
using ABBCMInterfaceNet;
using DRAVEVIO.COMDTM.MODBUS;
using Jigfdt.Fdt100;
using Xunit;

namespace ModbusCommDTM.Tests
{
    /// <summary>The DTM's windows, opened by the frame stand-in through Init on the real DTM.</summary>
    [Collection("serial")]
    public class WindowTests
    {
        private static T Find<T>(Control window, string name) where T : Control
        {
            // Searches nested controls too and takes the first match; a name that is not found
            // throws IndexOutOfRangeException.
            return (T)window.Controls.Find(name, true)[0];
        }

        private static void Click(Control window, string button)
        {
            Find<Button>(window, button).PerformClick();
        }

        /// <summary>Clicks the first row of the monitor's grid whose first cell holds the text; returns the XML shown.</summary>
        private static string ClickRow(FrameHost host, Control monitor, string firstCell)
        {
            return host.OnUi(() =>
            {
                DataGridView grid = Find<DataGridView>(monitor, "grid");
                // Matches on the value of the reqRes column; First throws if no row holds the
                // text.
                int row = grid.Rows.Cast<DataGridViewRow>().First(r => firstCell.Equals(r.Cells["reqRes"].Value)).Index;
                System.Drawing.Rectangle cell = grid.GetCellDisplayRectangle(0, row, false);
                // OnMouseClick is protected, so it is called through reflection with a left click
                // 5 pixels inside the row's first cell, which runs the grid's own click handling.
                typeof(Control).GetMethod("OnMouseClick", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(grid, new object[] { new MouseEventArgs(MouseButtons.Left, 1, cell.X + 5, cell.Y + 5, 0) });
                return Find<RichTextBox>(monitor, "richTextXML").Text;
            });
        }

        [Fact]
        public void Monitor_InGermanFallsBackToEnglish_ShowsARowForARealRequest_ItsXmlOnAClick_AndWritesItToTheLog()
        {
            using (FrameHost host = new FrameHost(string.Empty, "dev1:1"))
            {
                // Switches to language 1031, yet the caption check below expects the English text.
                host.Frame.Dtm.SetLanguage(1031);
                string log = Path.Combine(host.Frame.Dtm.g_AppPath, "Resource", "Modbus-LogPort.csv");
                // Deletes the log first so that the content check at the end sees only this test's
                // rows.
                File.Delete(log);
                Control monitor = host.Frame.OpenWindow(new MbPktAnalyzer(), "monitor-1", "Communication Monitor");
                DataGridView grid = Find<DataGridView>(monitor, "grid");
                Assert.Equal("Communication Monitor", host.OnUi(() => Find<Label>(monitor, "lblWindowCaption").Text));
                host.OnUi(() => Find<CheckBox>(monitor, "chkWriteToFile").Checked = true);
                host.Run("connect dev1", "[connect-");
                host.Run("read dev1 0 2", "[read-");

                // The Rx row's Data cell holds the reply without address, function code or CRC:
                // byte count 04, then four zero bytes for the two registers read.
                Assert.Equal("0400000000", host.OnUi(() => grid.Rows.Cast<DataGridViewRow>().First(r => "Rx - 1".Equals(r.Cells["reqRes"].Value)).Cells["Data"].Value));
                Assert.Contains("<DataExchangeResponse functionCode=\"3\"", ClickRow(host, monitor, "Rx - 1"));
                // Clicking a ConnectRequest row shows no XML, unlike a data exchange row.
                Assert.Equal(string.Empty, ClickRow(host, monitor, "ConnectRequest"));
                // The log row holds the same data hex together with function 3 and the CRC FA33
                // shown for that reply.
                Assert.Contains(",,Rx - 1,3,5,0400000000,FA33,0000", File.ReadAllText(log));
            }
        }

        [Fact]
        public void Monitor_Close_ClosesTheWindowThroughTheKernel_AndUnregistersIt()
        {
            using (FrameHost host = new FrameHost(string.Empty, "dev1:1"))
            {
                Control monitor = host.Frame.OpenWindow(new MbPktAnalyzer(), "monitor-1", "Communication Monitor");
                // m_objMonitor is private, so reflection reads it to see that the channel
                // registered the window and later cleared it.
                FieldInfo registered = typeof(cSerialCommDTMChannel).GetField("m_objMonitor", BindingFlags.NonPublic | BindingFlags.Instance);
                Assert.Same(monitor, registered.GetValue(host.Frame.Channel));
                // Clicking btnRingF must make the frame print its closed line, after which the
                // window is disposed and the channel's reference is null.
                host.OnUi(() => { Click(monitor, "btnRingF"); return true; });
                host.Expect("closed Communication Monitor (monitor-1)");
                Assert.True(monitor.IsDisposed);
                Assert.Null(registered.GetValue(host.Frame.Channel));
            }
        }

        [Fact]
        public void Windows_ANotificationTheyCannotRead_AnswerFailure()
        {
            using (FrameHost host = new FrameHost(string.Empty, "dev1:1"))
            {
                Control monitor = host.Frame.OpenWindow(new MbPktAnalyzer(), "monitor-1", "Communication Monitor");
                Control address = host.Frame.OpenWindow(new MbChangeChildAddress(), "address-1", "Device DTM Address");
                host.OnUi(() =>
                {
                    foreach (_IUINotify window in new[] { monitor, address })
                    {
                        string info = "<StatusInfo dataState=\"Dataset\"/>";
                        // Both windows must answer a StatusInfo notification they cannot use with
                        // enmFailure.
                        Assert.Equal(enmGeneral.enmFailure, window.SetAddressInfo(ref info));
                    }
                    string invokeId = "read-1", response = "<FDT><DataExchangeRequest/></FDT>", sysTime = null, crc = string.Empty;
                    short slaveId = 1;
                    int byteCount = 0;
                    // TransactionNotify returns object, so the boxed false is compared with Equal;
                    // a DataExchangeRequest with no content is refused.
                    Assert.Equal(false, ((_IUINotify)monitor).TransactionNotify(ref invokeId, ref response, ref slaveId, ref sysTime, ref crc, ref byteCount));
                    return true;
                });
            }
        }

        [Fact]
        public void Address_WithoutChildDevices_Opens()
        {
            using (FrameHost host = new FrameHost(string.Empty))
            {
                // Init is called directly on the UI thread with no child devices and must still
                // return true.
                Assert.True(host.OnUi(() => ((IDtmActiveXControl)new MbChangeChildAddress()).Init("address-1", string.Empty, host.Frame.Dtm)));
            }
        }

        [Fact]
        public void Address_Apply_ChangesTheSelectedChildsAddress_WhichTheChannelThenUses()
        {
            using (FrameHost host = new FrameHost("--slaves 1,2,7", "dev1:1", "dev2:2"))
            {
                Control window = host.Frame.OpenWindow(new MbChangeChildAddress(), "address-1", "Device DTM Address");
                // Selecting, setting the new value and clicking all run in one UI call, so they
                // happen in order before the list is read back.
                string[] addresses = host.OnUi(() =>
                {
                    Find<ComboBox>(window, "cbOldAddr").SelectedIndex = 0;
                    Find<NumericUpDown>(window, "numUpDown").Value = 7;
                    Click(window, "btnRingF");
                    return Find<ComboBox>(window, "cbOldAddr").Items.Cast<object>().Select(item => item.ToString()).ToArray();
                });
                Assert.Equal("OK", host.OnUi(() => Find<Button>(window, "btnIndexF").Text));
                // The combo box now lists 7 where 1 was, and the channel's tag list agrees.
                Assert.Equal(new[] { "7", "2" }, addresses);
                Assert.Equal("7*dev1;2*dev2", host.Frame.Channel.GetChildAddressWithSystemTag());

                host.Run("connect dev1", "[connect-");
                Assert.Contains("DataExchangeResponse", host.Run("read dev1 0 1", "[read-"));
                // The read reaches the slave at address 7, which the slave process answers because
                // it was started with slaves 1, 2 and 7.
                Assert.Equal(1, host.Slave.Received("07 03"));
            }
        }

        [Fact]
        public void Address_ValidateInput_TellsTheFrameOfTheSameOrAUsedAddress()
        {
            using (FrameHost host = new FrameHost(string.Empty, "dev1:1", "dev2:2"))
            {
                Control window = host.Frame.OpenWindow(new MbChangeChildAddress(), "address-1", "Device DTM Address");
                // Address 1 equals dev1's current address and 2 belongs to dev2; each must bring
                // up a frame dialog and leave both addresses unchanged.
                foreach (int address in new[] { 1, 2 })
                {
                    host.OnUi(() =>
                    {
                        Find<ComboBox>(window, "cbOldAddr").SelectedIndex = 0;
                        Find<NumericUpDown>(window, "numUpDown").Value = address;
                        Click(window, "btnRingF");
                        return true;
                    });
                }
                Assert.EndsWith("TextLine fdt:string=Old and New address are same", host.Expect("[dialog ModbusCommDTM]"));
                Assert.EndsWith("TextLine fdt:string=Address already exist, please enter distinct address.", host.Expect("[dialog ModbusCommDTM]"));
                Assert.Equal("1*dev1;2*dev2", host.Frame.Channel.GetChildAddressWithSystemTag());
            }
        }
    }
}
