/*
 * Routes requests from child device DTMs to a Modbus driver and sends the driver's answers back to
 * them. A connect or transaction is registered under its invoke id. The driver's ConnectResponse
 * or TransactionResponse then takes that entry out again to find the callback, system tag and
 * slave id. The port is opened on demand by GoOnline, which starts a new driver session with the
 * parameter manager's settings, and it is closed by GoingOffline. Requests and answers are wrapped
 * in FDT Modbus XML and copied to the Communication Monitor, and connection state is pushed to the
 * registered windows. A scan counts down the live-list answers it expects and reports the
 * addresses that answered once the count reaches zero.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using ABBCMInterfaceNet;
using DRAVEVIO.COMDTM.MODBUS;
using DRAVEVIOFdtINet;
using Jigfdt.Fdt100;

namespace ABBCMFDTComponentNet
{
    /// <summary>
    /// The serial channel of the Modbus RTU communication DTM. It keeps the child device DTMs by system tag
    /// with their bus address, carries their requests through the Modbus driver and answers each child,
    /// shows every request and response to the Communication Monitor and the connection state to the
    /// registered windows.
    /// </summary>
    public class cSerialCommDTMChannel : IMbusResponse, _IMbusResponse
    {
        /// <summary>
        /// Root opening tag of every XML document the channel builds; Xml adds the declaration in
        /// front and closes it with &lt;/FDT&gt;.
        /// </summary>
        private const string XmlHead = "<FDT xmlns=\"x-schema:FDTModbusCommunicationSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">";
        /// <summary>
        /// Fixed value reported as userRights in every status line sent to the windows.
        /// </summary>
        private const string UserRights = "Maintenance";

        /// <summary>
        /// What a driver answer needs to reach the right child, kept from the request until its
        /// response and keyed by invoke id.
        /// </summary>
        private class PendingRequest
        {
            internal IFdtCommunicationEvents Callback;
            internal string SystemTag;
            /// <summary>
            /// Copied from the child's address when the request is registered, so a later
            /// ChangeDTMAddress does not alter the address reported in the answer.
            /// </summary>
            internal short SlaveId;
            /// <summary>
            /// For transactions this is the requested function code, used in the error XML when the
            /// reply is too short; for connects it is the report-slave-id constant.
            /// </summary>
            internal byte FunctionCode;
        }

        private readonly cSerialCommDTMMain m_objDtm;
        private readonly cSerialCommDTMPM m_objParameterManager;
        /// <summary>
        /// System tag to bus address. Registering a tag again overwrites its address, and an
        /// unknown tag makes Register and DisconnectRequest throw KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<string, byte> m_Children = new Dictionary<string, byte>();
        /// <summary>
        /// Invoke id to pending request. It is only touched inside Register and Take, which lock
        /// it.
        /// </summary>
        private readonly Dictionary<string, PendingRequest> m_Requests = new Dictionary<string, PendingRequest>();
        /// <summary>
        /// Null until the first GoOnline, which replaces it with a new session every time it runs.
        /// </summary>
        private _IMbusRequest m_objModbus;
        /// <summary>
        /// True only after SetConfiguration returned enmSuccess; GoingOffline clears it.
        /// </summary>
        private bool m_bOnline;
        private object m_objMonitor;
        private object m_objAddressCtrl;
        private IDtmScanEvents m_objScanEvents;
        private string m_sScanInvokeId;
        /// <summary>
        /// Number of live-list answers still expected for the current scan; a new ScanRequest
        /// overwrites all of the scan fields.
        /// </summary>
        private int m_iScanPending;
        private List<byte> m_ScanLive;

        public cSerialCommDTMChannel(cSerialCommDTMMain objDtm, cSerialCommDTMPM objParameterManager)
        {
            m_objDtm = objDtm;
            m_objParameterManager = objParameterManager;
        }

        #region Child devices

        public void AddChild(string systemTag, string address)
        {
            // Text that is not a number gives FormatException; a value outside 0 to 255 gives
            // OverflowException.
            m_Children[systemTag] = byte.Parse(address, CultureInfo.InvariantCulture);
        }

        /// <summary>The children as "address*systemTag;address*systemTag".</summary>
        public string GetChildAddressWithSystemTag()
        {
            // Example: A at 5 and B at 12 give "5*A;12*B" in the dictionary's enumeration order.
            // With no children the result is an empty string.
            return string.Join(";", m_Children.Select(child => child.Value + "*" + child.Key).ToArray());
        }

        public void ChangeDTMAddress(string oldAddress, string systemTag, string newAddress)
        {
            // Sets the address, or adds the tag if it is new. Requests already pending keep the
            // slave id they were registered with.
            m_Children[systemTag] = byte.Parse(newAddress, CultureInfo.InvariantCulture);
        }

        #endregion

        #region Windows

        public void ProtocolAnalyzeRequest(ref object control)
        {
            m_objMonitor = control;
            // The new window is sent the current status at once, without waiting for the next
            // online or offline change.
            NotifyStatus(control);
        }

        public void ChangeChildAddrRequest(ref object control)
        {
            m_objAddressCtrl = control;
            NotifyStatus(control);
        }

        public void ResetCtrlHandle(string control)
        {
            // Names are compared exactly; any other name leaves both handles as they are.
            if (control == "CommunicationMonitor")
            {
                m_objMonitor = null;
            }
            else if (control == "ChangeChildDTMAddress")
            {
                m_objAddressCtrl = null;
            }
        }

        /// <summary>Calls a window through its own thread.</summary>
        private static void CallWindow(object window, Action<_IUINotify> call)
        {
            Control control = window as Control;
            // A control with a created handle gets the call posted with BeginInvoke: the caller
            // does not wait, and the window is touched only on its own UI thread.
            if (control != null && control.IsHandleCreated)
            {
                control.BeginInvoke(new MethodInvoker(delegate { call((_IUINotify)window); }));
            }
            else if (window != null)
            {
                call((_IUINotify)window);
            }
        }

        private void NotifyStatus(params object[] windows)
        {
            // Built once and shared by all windows. Each call copies it into its own local before
            // passing it by ref, so a window that changes the string does not affect the others.
            string statusInfo = "<StatusInfo dataState=\"" + DTMConstants.DATASET + "\" connectionState=\"" +
                (m_bOnline ? DTMConstants.CONNECTED : DTMConstants.NOTCONNECTED) + "\" port=\"" +
                m_objParameterManager.ComPort + "\" userRights=\"" + UserRights + "\"/>";
            foreach (object window in windows)
            {
                CallWindow(window, ui => { string info = statusInfo; ui.SetAddressInfo(ref info); });
            }
        }

        private void ShowTraffic(string invokeId, string response, short slaveId, string crc, int byteCount)
        {
            // The time is taken here, when the traffic happens, not later when the posted call
            // reaches the window.
            string sysTime = DateTime.Now.ToString("HH:mm:ss.fff", CultureInfo.InvariantCulture);
            CallWindow(m_objMonitor, ui => ui.TransactionNotify(ref invokeId, ref response, ref slaveId, ref sysTime, ref crc, ref byteCount));
        }

        #endregion

        #region Requests of the child devices

        public void ConnectRequest(string systemTag, IFdtCommunicationEvents callback, string invokeId)
        {
            // Registered before going online, so the failure answer below still finds the entry in
            // ConnectResponse and reaches the callback.
            PendingRequest request = Register(systemTag, callback, invokeId, SerialConstants.MODBUSREPORTSLAVEID);
            // The port is opened only when it is not already open. If opening fails, the child is
            // answered at once with EQMT_VALIDATION_FAILED and the driver is not called.
            if (!m_bOnline && !GoOnline())
            {
                ConnectResponse(invokeId, 0, string.Empty, (Int16)enmEquipmentError.EQMT_VALIDATION_FAILED);
                return;
            }
            ShowTraffic(invokeId, Xml("<ConnectRequest communicationReference=\"" + systemTag + "\" slaveAddress=\"" + request.SlaveId + "\"/>"), request.SlaveId, string.Empty, 0);
            // Narrowing back to byte loses nothing, because the slave id came from a byte address.
            m_objModbus.ConnectRequest(this, (byte)request.SlaveId, invokeId, m_objParameterManager.ComPort);
        }

        /// <param name="data">function code, byte count, data</param>
        public void TransactionRequest(string systemTag, IFdtCommunicationEvents callback, string invokeId, byte[] data)
        {
            // data[0] is the function code, data[1] the byte count (not checked) and the rest the
            // payload. Example: reading 2 registers from 100 is 03 04 00 64 00 02, so the payload
            // is 00 64 00 02.
            PendingRequest request = Register(systemTag, callback, invokeId, data[0]);
            byte[] payload = data.Skip(2).ToArray();
            // The RTU frame without its CRC, for example 05 03 00 64 00 02 for slave 5. The CRC is
            // computed here only to show it on the monitor.
            byte[] frame = new byte[] { (byte)request.SlaveId, data[0] }.Concat(payload).ToArray();
            ShowTraffic(invokeId, Xml("<DataExchangeRequest functionCode=\"" + data[0] + "\" communicationReference=\"" + systemTag + "\"><fdt:CommunicationData byteArray=\"" +
                ModbusUtility.ByteArrayToHexString(payload) + "\"/></DataExchangeRequest>"), request.SlaveId, ModbusUtility.ByteArrayToHexString(ModbusUtility.CalculateCrc(frame)), payload.Length);
            // Unlike a connect, a transaction never opens the port. When offline, it is answered
            // with an empty response, which TransactionResponse turns into the CommunicationError
            // XML.
            if (!m_bOnline)
            {
                TransactionResponse(invokeId, string.Empty, string.Empty, systemTag, (Int16)enmEquipmentError.EQMT_VALIDATION_FAILED);
                return;
            }
            // The driver gets the whole data array, function code and byte count included, plus
            // the slave id.
            m_objModbus.TransactionRequest(this, ref data, invokeId, systemTag, request.SlaveId, m_objParameterManager.ComPort);
        }

        public void DisconnectRequest(string systemTag, IFdtCommunicationEvents callback, string invokeId)
        {
            byte address = m_Children[systemTag];
            // The driver is called only if a session exists. The child's answer is built here and
            // given at once, without a pending entry and without waiting for the driver.
            if (m_objModbus != null)
            {
                m_objModbus.DisconnectRequest(this, address, systemTag, invokeId);
            }
            string response = Xml("<DisconnectResponse communicationReference=\"" + systemTag + "\" slaveAddress=\"" + address + "\"/>");
            ShowTraffic(invokeId, response, address, string.Empty, 0);
            callback.OnDisconnectResponse(invokeId, response);
        }

        /// <summary>Looks for live devices from startAddress to endAddress; the frame gets those that answered.</summary>
        public void ScanRequest(IDtmScanEvents callback, string invokeId, byte startAddress, byte endAddress)
        {
            m_objScanEvents = callback;
            m_sScanInvokeId = invokeId;
            // Example: a scan from 1 to 3 expects 3 answers. These fields are set before going
            // online so that ReportScan works on failure too.
            m_iScanPending = endAddress - startAddress + 1;
            m_ScanLive = new List<byte>();
            if (!m_bOnline && !GoOnline())
            {
                // With the port not opening, the frame at once gets a ScanResponse with no
                // devices.
                m_iScanPending = 0;
                ReportScan();
                return;
            }
            // LiveListResponse counts each answer against m_iScanPending and reports when it
            // reaches zero.
            m_objModbus.LiveListRequest(this, m_objDtm.systemTag, startAddress, endAddress, m_objParameterManager.ComPort);
        }

        /// <summary>Closes the port; the next connect opens it again.</summary>
        public void GoingOffline()
        {
            if (m_bOnline)
            {
                // m_objModbus is kept; the next GoOnline replaces it with a new session.
                enmGeneral status = m_objModbus.GoingOffline(m_objParameterManager.ComPort);
                ShowTraffic("PORT-ACCESS", m_objParameterManager.ComPort + " closed: " + status, 0, string.Empty, 0);
                m_bOnline = false;
                NotifyStatus(m_objMonitor, m_objAddressCtrl);
            }
        }

        /// <summary>Opens the port with the parameter manager's settings, served by a new driver session.</summary>
        private bool GoOnline()
        {
            cSerialCommDTMPM pm = m_objParameterManager;
            m_objModbus = new ModbusManager();
            // Every setting goes to the driver as the string held by the parameter manager; the
            // last two arguments are empty.
            enmGeneral status = m_objModbus.SetConfiguration(pm.ComPort, pm.BaudRate, pm.Parity, pm.TimeOut, pm.StopBits, pm.RetryCount,
                pm.TransmissionMode, pm.WireSelection, pm.DelayBeforeRtsRelease, pm.DelayAfterRtsEnable, string.Empty, string.Empty);
            ShowTraffic("PORT-ACCESS", pm.ComPort + " opened: " + status, 0, string.Empty, 0);
            // Any status other than enmSuccess counts as offline. On failure the windows are not
            // notified and keep the state they showed.
            m_bOnline = status == enmGeneral.enmSuccess;
            if (m_bOnline)
            {
                NotifyStatus(m_objMonitor, m_objAddressCtrl);
            }
            return m_bOnline;
        }

        private PendingRequest Register(string systemTag, IFdtCommunicationEvents callback, string invokeId, byte functionCode)
        {
            // An unknown system tag throws here, before anything is stored.
            PendingRequest request = new PendingRequest { Callback = callback, SystemTag = systemTag, SlaveId = m_Children[systemTag], FunctionCode = functionCode };
            lock (m_Requests)
            {
                // An invoke id that is already pending is replaced.
                m_Requests[invokeId] = request;
            }
            return request;
        }

        private PendingRequest Take(string invokeId)
        {
            lock (m_Requests)
            {
                PendingRequest request;
                if (m_Requests.TryGetValue(invokeId, out request))
                {
                    // Removal makes each entry answerable at most once; a second answer with the
                    // same id gets null and is dropped by the callers.
                    m_Requests.Remove(invokeId);
                }
                return request;
            }
        }

        private static string Xml(string element)
        {
            return "<?xml version=\"1.0\" encoding=\"UTF-8\"?>" + XmlHead + element + "</FDT>";
        }

        private static byte[] FromHex(string hex)
        {
            // Two hex digits per byte, and an odd trailing digit is ignored. Example: "0503" gives
            // 05 03 and an empty string gives an empty array; a non-hex digit throws
            // FormatException.
            byte[] bytes = new byte[hex.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] = Convert.ToByte(hex.Substring(2 * i, 2), 16);
            }
            return bytes;
        }

        #endregion

        #region IMbusResponse: answers of the driver

        public void ConnectResponse(string invokeId, byte slaveId, string response, Int16 status)
        {
            PendingRequest request = Take(invokeId);
            // Unknown or already answered ids are dropped without showing anything on the monitor.
            if (request == null)
            {
                return;
            }
            // The status shows as its enum name, for example 1 as EQMT_VALIDATION_FAILED, and the
            // reply hex is inserted as received.
            string xml = Xml("<ConnectResponse communicationReference=\"" + request.SystemTag + "\" slaveAddress=\"" + request.SlaveId + "\" status=\"" +
                (enmEquipmentError)status + "\"><fdt:CommunicationData byteArray=\"" + response + "\"/></ConnectResponse>");
            ShowTraffic(invokeId, xml, request.SlaveId, string.Empty, response.Length / 2);
            request.Callback.OnConnectResponse(invokeId, xml);
        }

        public void TransactionResponse(string invokeId, string response, string commandStatus, string comref, Int16 status)
        {
            PendingRequest request = Take(invokeId);
            if (request == null)
            {
                return;
            }
            // The reply is the whole RTU frame: slave, function code, data and a two-byte CRC.
            byte[] frame = FromHex(response);
            string xml;
            // More than 2 bytes counts as a reply; an empty, one-byte or two-byte frame gives the
            // error XML instead.
            if (frame.Length > 2)
            {
                // Drops slave and function code in front and the CRC behind. Example: a 9-byte
                // frame 05 03 04 00 01 00 0A c1 c2 gives 04 00 01 00 0A, byte count included; a
                // 3-byte frame gives nothing.
                byte[] payload = frame.Skip(2).Take(frame.Length - 4).ToArray();
                // The function code is read from the reply, not from the request.
                xml = Xml("<DataExchangeResponse functionCode=\"" + frame[1] + "\" communicationReference=\"" + request.SystemTag + "\"><fdt:CommunicationData byteArray=\"" +
                    ModbusUtility.ByteArrayToHexString(payload) + "\"/><ResponseStatus><Status commandStatus=\"" + commandStatus + "\"/></ResponseStatus></DataExchangeResponse>");
                // The last four hex digits, the CRC as received, are what the monitor shows as
                // crc.
                ShowTraffic(invokeId, xml, request.SlaveId, response.Substring(response.Length - 4), payload.Length);
            }
            else
            {
                // With no usable reply, the error names the requested function code and the slave
                // id registered with the request.
                xml = Xml("<fdt:CommunicationError functionCode=\"" + request.FunctionCode + "\" communicationReference=\"" + request.SystemTag +
                    "\" description=\"No valid reply from slave " + request.SlaveId + "\" commandStatus=\"" + commandStatus + "\"/>");
                ShowTraffic(invokeId, xml, request.SlaveId, string.Empty, 0);
            }
            request.Callback.OnTransactionResponse(invokeId, xml);
        }

        public void LiveListResponse(string comref, string response, bool scanFinished)
        {
            // frame[0] is the polled address, and a non-zero frame[1] counts it as live. A frame
            // shorter than 2 bytes throws IndexOutOfRangeException.
            byte[] frame = FromHex(response);
            lock (m_ScanLive)
            {
                if (frame[1] != 0x00)
                {
                    m_ScanLive.Add(frame[0]);
                }
                // Every answer, live or not, counts down; only the one that brings the count to
                // zero goes on to report.
                if (--m_iScanPending > 0)
                {
                    return;
                }
            }
            ReportScan();
        }

        private void ReportScan()
        {
            // Example: live addresses 3 and 7 give <ScanResponse><Device slaveAddress="3"/><Device
            // slaveAddress="7"/></ScanResponse> inside the FDT root, in the order the answers
            // arrived.
            m_objScanEvents.OnScanResponse(m_sScanInvokeId, Xml("<ScanResponse>" +
                string.Concat(m_ScanLive.Select(address => "<Device slaveAddress=\"" + address + "\"/>").ToArray()) + "</ScanResponse>"));
        }

        #endregion
    }
}
