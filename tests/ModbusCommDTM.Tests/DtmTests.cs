/*
 * Drives the DTM's serial channel end to end through FrameHost. Child devices are added by frame
 * commands, their requests reach the slave process, and results come back both as printed frame
 * lines and as notifications to this class, which registers itself as the protocol monitor. Each
 * _IUINotify callback pushes one string into a blocking queue, and Note takes them in arrival
 * order, so the assertions depend on the order in which the channel notifies. Tests in the serial
 * collection run one after another, so they do not compete for ports.
 */
using System.Collections.Concurrent;
using System.Linq;
using ABBCMInterfaceNet;
using DRAVEVIO.COMDTM.MODBUS;
using Xunit;

namespace ModbusCommDTM.Tests
{
    /// <summary>The DTM's channel, driven by the frame stand-in for its child devices, against the slave stand-in.</summary>
    [Collection("serial")]
    public class DtmTests : _IUINotify
    {
        /// <summary>
        /// The channel's callback threads add to this queue and the test thread takes from it;
        /// BlockingCollection lets Note wait for a notification instead of polling.
        /// </summary>
        private readonly BlockingCollection<string> monitor = new BlockingCollection<string>();

        object _IUINotify.SetAddressInfo(ref string addressInfo)
        {
            monitor.Add(addressInfo);
            return true;
        }

        object _IUINotify.TransactionNotify(ref string InvokeID, ref string response, ref short slaveID, ref string sysTime, ref string crc, ref int byteCount)
        {
            // Fields are joined by single spaces, so an empty crc gives two spaces in a row: slave
            // 0, crc "" and byteCount 0 become "PORT-ACCESS 0  0 ...", which the first test
            // checks.
            monitor.Add(InvokeID + " " + slaveID + " " + crc + " " + byteCount + " " + response);
            return true;
        }

        private string Note()
        {
            string note;
            // Fails the test if nothing arrives within 15 seconds, rather than blocking forever.
            Assert.True(monitor.TryTake(out note, 15000), "no notification");
            return note;
        }

        [Fact]
        public void ConnectAndRead_ReachTheDevice_AndComeBackToTheChildAndTheMonitor()
        {
            using (FrameHost host = new FrameHost(string.Empty, "dev2:2"))
            {
                object self = this;
                // Passing this object registers the test as the monitor, and the channel at once
                // reports its state, still Not Connected because nothing has connected yet.
                host.Frame.Channel.ProtocolAnalyzeRequest(ref self);
                Assert.Contains("connectionState=\"Not Connected\"", Note());

                Assert.Contains("status=EQMT_VALIDATION_SUCCESS", host.Run("connect dev2", "[connect-"));
                host.Run("write dev2 7 4660", "[write-");
                Assert.Contains("byteArray=021234", host.Run("read dev2 7 1", "[read-"));

                // Takes the next eight notifications in order: port opened, connected state, the
                // connect request and response, then the write and read traffic; indices 4 and 5
                // are taken but not inspected.
                string[] notes = Enumerable.Range(0, 8).Select(i => Note()).ToArray();
                Assert.StartsWith("PORT-ACCESS 0  0 " + host.Slave.Port + " opened: enmSuccess", notes[0]);
                Assert.Contains("connectionState=\"Connected\"", notes[1]);
                Assert.Contains("<ConnectRequest", notes[2]);
                Assert.Contains("<ConnectResponse", notes[3]);
                // The read notification carries invoke ID read-4, slave 2, CRC 35F8 and byte count
                // 4, for the 4-byte payload 00070001, which is register 7 and count 1 from the
                // command read dev2 7 1.
                Assert.StartsWith("read-4 2 35F8 4 ", notes[6]);
                Assert.Contains("<DataExchangeRequest functionCode=\"3\" communicationReference=\"dev2\"><fdt:CommunicationData byteArray=\"00070001\"/>", notes[6]);
                Assert.StartsWith("read-4 2 ", notes[7]);
                Assert.Contains("<DataExchangeResponse functionCode=\"3\" communicationReference=\"dev2\"><fdt:CommunicationData byteArray=\"021234\"/>", notes[7]);
            }
        }

        [Fact]
        public void ChangeDTMAddress_SendsTheChildsNextRequestToTheNewAddress()
        {
            using (FrameHost host = new FrameHost(string.Empty, "dev1:1", "dev2:2"))
            {
                host.Run("connect dev1", "[connect-");
                // Moves dev1 from address 1 to 3 after it has connected. The read that follows
                // must go to 3, which is checked by counting the frames the slave received that
                // begin with each address and function 03.
                host.Frame.Channel.ChangeDTMAddress("1", "dev1", "3");
                Assert.Equal("3*dev1;2*dev2", host.Frame.Channel.GetChildAddressWithSystemTag());
                Assert.Contains("DataExchangeResponse", host.Run("read dev1 0 1", "[read-"));
                Assert.Equal(1, host.Slave.Received("03 03"));
                Assert.Equal(0, host.Slave.Received("01 03"));
            }
        }

        [Fact]
        public void Scan_ReportsExactlyTheLiveAddresses()
        {
            using (FrameHost host = new FrameHost("--slaves 2,5"))
            {
                // The slave process answers only at 2 and 5, so a scan from 1 to 6 must list just
                // those two, in address order.
                Assert.EndsWith("] ScanResponse | Device slaveAddress=2 | Device slaveAddress=5", host.Run("scan 1 6", "[scan-"));
            }
        }

        [Fact]
        public void GoingOffline_ClosesThePort_AndALaterConnectOpensItAgain()
        {
            using (FrameHost host = new FrameHost(string.Empty, "dev1:1"))
            {
                host.Run("connect dev1", "[connect-");
                host.Frame.Execute("offline");
                // hTablePort is the static table of open ports keyed by port name. Going offline
                // must remove this port's entry, so the read that follows gets a communication
                // error until connect opens the port again.
                Assert.False(MSerialManager.hTablePort.ContainsKey(host.Slave.Port));
                Assert.Contains("fdt:CommunicationError", host.Run("read dev1 0 1", "[read-"));

                Assert.Contains("status=EQMT_VALIDATION_SUCCESS", host.Run("connect dev1", "[connect-"));
                Assert.Contains("DataExchangeResponse", host.Run("read dev1 0 1", "[read-"));
            }
        }

        [Fact]
        public void AChildThatIsNotOnTheBus_GetsTheFailureBack()
        {
            using (FrameHost host = new FrameHost(string.Empty, "dev1:1", "dev9:9"))
            {
                host.Run("connect dev1", "[connect-");
                // dev9 is at an address the slave process does not answer, so its connect fails
                // with an internal error and its read returns a CommunicationError, while dev1 on
                // the same port connected normally.
                Assert.Contains("status=EQMT_INTERNAL_ERROR", host.Run("connect dev9", "[connect-"));
                Assert.Contains("fdt:CommunicationError functionCode=3 communicationReference=dev9", host.Run("read dev9 0 1", "[read-"));
            }
        }
    }
}
