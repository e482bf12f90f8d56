/*
 * Exercises ModbusManager through _IMbusRequest, called the way the DTM calls it, with this class
 * receiving the response callbacks. Each test gets a fresh slave process and a driver configured
 * on that port in the constructor; Dispose takes the port offline and kills the slave. Every
 * callback becomes one "invokeId status reply-hex" string in a blocking queue, which Next reads in
 * order, and Transaction pairs one request with its answer. Several tests read
 * MSerialManager.hTablePort directly to inspect the SerialPort that was opened.
 */
using System;
using System.Collections.Concurrent;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using ABBCMInterfaceNet;
using DRAVEVIO.COMDTM.MODBUS;
using Xunit;

namespace ModbusCommDTM.Tests
{
    /// <summary>The driver's jobs, called as the DTM calls them, against the slave stand-in (slaves 1, 2, 3).</summary>
    [Collection("serial")]
    public class ModbusManagerTests : IMbusResponse, IDisposable
    {
        private readonly SlaveProcess slave;
        private readonly _IMbusRequest driver = new ModbusManager();
        private readonly BlockingCollection<string> responses = new BlockingCollection<string>();
        /// <summary>
        /// Field initializers cannot refer to this, so the constructor assigns it.
        /// </summary>
        private IMbusResponse self;

        /// <summary>
        /// Default tests pass no extra slave arguments and a timeout of "100", given as a string
        /// like every other setting.
        /// </summary>
        public ModbusManagerTests() : this(string.Empty, "100")
        {
        }

        private ModbusManagerTests(string slaveArguments, string timeout)
        {
            self = this;
            slave = new SlaveProcess(slaveArguments);
            // Every setting is passed as a string. Any result other than enmSuccess fails
            // construction, so each test starts with the port already open.
            Assert.Equal(enmGeneral.enmSuccess, driver.SetConfiguration(slave.Port, "19200", "None", timeout, "One", "3", "2 Wire Mode", string.Empty, "10", "10", string.Empty, string.Empty));
        }

        public void Dispose()
        {
            // Takes the port offline first, which removes its entry from hTablePort, and only then
            // ends the slave process.
            driver.GoingOffline(slave.Port);
            slave.Dispose();
        }

        void _IMbusResponse.ConnectResponse(string invokeId, byte slaveId, string response, short status)
        {
            // The status is cast to enmEquipmentError so that the queue holds its name, for
            // example EQMT_VALIDATION_SUCCESS or EQMT_INTERNAL_ERROR.
            responses.Add(invokeId + " " + (enmEquipmentError)status + " " + response);
        }

        void _IMbusResponse.TransactionResponse(string invokeId, string response, string commandStatus, string comref, short status)
        {
            // Records commandStatus, not status. The tests expect 0000 for any answered frame,
            // exception replies included, and 0001 when no attempt was answered.
            responses.Add(invokeId + " " + commandStatus + " " + response);
        }

        void _IMbusResponse.LiveListResponse(string comref, string response, bool scanFinished)
        {
            responses.Add(comref + " " + response);
        }

        private string Next()
        {
            string response;
            Assert.True(responses.TryTake(out response, 15000), "no response");
            return response;
        }

        private string Transaction(short slaveId, string invokeId, params byte[] request)
        {
            // The comref is always "ref" and the target is always the slave's port; only the slave
            // ID, invoke ID and request bytes vary between tests.
            driver.TransactionRequest(self, ref request, invokeId, "ref", slaveId, slave.Port);
            return Next();
        }

        [Fact]
        public void SetConfiguration_OpensThePort_GoingOfflineClosesIt()
        {
            SerialPort port = (SerialPort)MSerialManager.hTablePort[slave.Port];
            Assert.True(port.IsOpen);
            Assert.Equal(enmGeneral.enmSuccess, driver.GoingOffline(slave.Port));
            Assert.False(port.IsOpen);
        }

        [Fact]
        public void SetConfiguration_OfAPortThatCannotBeOpened_ReturnsItsCode()
        {
            _IMbusRequest other = new ModbusManager();
            Assert.Equal(enmGeneral.enmPortIsOpen, other.SetConfiguration("/dev/no-such-port", "9600", "Even", "100", "One", "1", "2 Wire Mode", string.Empty, "10", "10", string.Empty, string.Empty));
        }

        [Fact]
        public void SetConfiguration_WithStopBitsNoneOrUnlisted_OpensThePortWithOneStopBit()
        {
            foreach (string stopBits in new[] { "None", "1" })
            {
                _IMbusRequest other = new ModbusManager();
                Assert.Equal(enmGeneral.enmSuccess, other.SetConfiguration(slave.Port, "19200", "None", "100", stopBits, "3", "2 Wire Mode", string.Empty, "10", "10", string.Empty, string.Empty));
                Assert.Equal(StopBits.One, ((SerialPort)MSerialManager.hTablePort[slave.Port]).StopBits);
            }
        }

        [Fact]
        public void ConnectRequest_SucceedsForASlaveThatAnswers_FailsForOneThatDoesNot()
        {
            driver.ConnectRequest(self, 2, "c2", slave.Port);
            // A live slave's answer begins with its address and function code 11 hex; an absent
            // slave gives EQMT_INTERNAL_ERROR with reply 0000.
            Assert.StartsWith("c2 EQMT_VALIDATION_SUCCESS 021116", Next());
            driver.ConnectRequest(self, 9, "c9", slave.Port);
            Assert.Equal("c9 EQMT_INTERNAL_ERROR 0000", Next());
        }

        [Fact]
        public void TransactionRequest_WritesReadsAndReadsExceptionStatus_WithTheSlavesReplyFrames()
        {
            // Each request is a function code, then the number of data bytes that follow, then the
            // data: 4 for 00 05 12 34, 9 for the multiple-register write, and 0 for function 07.
            // The answer is the slave's whole reply frame in hex, CRC included.
            Assert.Equal("w1 0000 01060005123494BC", Transaction(1, "w1", 0x06, 4, 0x00, 0x05, 0x12, 0x34));
            Assert.Equal("w2 0000 011000060002A1C9", Transaction(1, "w2", 0x10, 9, 0x00, 0x06, 0x00, 0x02, 4, 0xAB, 0xCD, 0x00, 0x07));
            // Reading three registers from 5 returns 1234 ABCD 0007, the values the two writes
            // above stored, so the order of these calls matters.
            Assert.Equal("r1 0000 0103061234ABCD000763DA", Transaction(1, "r1", 0x03, 4, 0x00, 0x05, 0x00, 0x03));
            Assert.Equal("s1 0000 0107002230", Transaction(1, "s1", 0x07, 0));
        }

        [Fact]
        public void TransactionRequest_ModbusExceptionReply_ReachesTheCaller()
        {
            // A function 04 request answered with an exception still gets command status 0000, and
            // the exception frame 84 01 reaches the caller unchanged.
            Assert.Equal("x1 0000 01840182C0", Transaction(1, "x1", 0x04, 4, 0x00, 0x00, 0x00, 0x01));
        }

        [Fact]
        public void TransactionRequest_ToAnAbsentSlave_FailsAfterEveryRetry()
        {
            Assert.Equal("a1 0001 0000", Transaction(9, "a1", 0x03, 4, 0x00, 0x00, 0x00, 0x01));
            // One request produces four frames at the slave, the first attempt and its retries,
            // none of them answered.
            Assert.Equal(4, slave.Received("09 03"));
        }

        [Fact]
        public void TransactionRequest_ToASlaveThatAnswersLate_IsAnsweredOnARetry()
        {
            // The slave delays by 200 against a timeout of 100, so the first attempt times out.
            // The test passes only if the late reply is matched on a retry, and the slave must end
            // up having received exactly two frames.
            using (ModbusManagerTests late = new ModbusManagerTests("--delay 200", "100"))
            {
                Assert.Equal("l1 0000 0103020000B844", late.Transaction(1, "l1", 0x03, 4, 0x00, 0x00, 0x00, 0x01));
                Wait.Until(() => late.slave.Received("01 03") == 2);
            }
        }

        [Fact]
        public void TransactionRequest_FromSeveralDevicesAtOnce_AnswersEach()
        {
            // Twenty rounds raise the chance of overlapping calls; the barrier releases all three
            // threads together, so their TransactionRequest calls compete for the same port.
            for (int round = 0; round < 20; round++)
            {
                using (Barrier together = new Barrier(3))
                {
                    foreach (short slaveId in new short[] { 1, 2, 3 })
                    {
                        new Thread(delegate ()
                        {
                            byte[] request = { 0x03, 4, 0x00, 0x00, 0x00, 0x01 };
                            together.SignalAndWait();
                            driver.TransactionRequest(self, ref request, "d" + slaveId, "ref", slaveId, slave.Port);
                        }).Start();
                    }
                    // Answers may arrive in any order, so they are sorted before the comparison;
                    // each must still carry its own slave's reply frame.
                    Assert.Equal(new[] { "d1 0000 0103020000B844", "d2 0000 0203020000FC44", "d3 0000 0303020000C184" }, new[] { Next(), Next(), Next() }.OrderBy(response => response));
                }
            }
        }

        [Fact]
        public void LiveListRequest_AnswersEveryAddress_TellingLiveFromSilent()
        {
            // Scanning 2 to 4 gives one callback per address: slaves 2 and 3 answer with a reply
            // starting with their address and 11, while silent address 4 gives just 04 followed by
            // 00.
            driver.LiveListRequest(self, "scan", 2, 4, slave.Port);
            Assert.StartsWith("scan 021116", Next());
            Assert.StartsWith("scan 031116", Next());
            Assert.Equal("scan 0400", Next());
        }

        [Fact]
        public void ModbusExceptionRequest_SendsFunction7_AndReturnsTheReply()
        {
            // Called statically on the open SerialPort taken from hTablePort; only the first three
            // bytes of the reply (address 03, function 07, then 00) are compared.
            byte[] reply = SerialMaster.ModbusExceptionRequest(3, (SerialPort)MSerialManager.hTablePort[slave.Port]);
            Assert.Equal("030700", ModbusUtility.ByteArrayToHexString(reply).Substring(0, 6));
        }

        [Fact]
        public void ModbusCustomReadCommand_ReturnsTheSlavesReply()
        {
#pragma warning disable 612
            // Warning 612 reports use of an obsolete member and is silenced only for this call.
            // TimeOut is set to the same 100 the driver was configured with.
            byte[] reply = new SerialMaster { TimeOut = 100 }.ModbusCustomReadCommand(new byte[] { 0x03, 4, 0x00, 0x00, 0x00, 0x01 }, (SerialPort)MSerialManager.hTablePort[slave.Port], 1);
#pragma warning restore 612
            Assert.Equal("0103020000B844", ModbusUtility.ByteArrayToHexString(reply));
        }
    }
}
