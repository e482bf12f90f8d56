/*
 * Opens shared serial ports and runs Modbus requests over them one at a time on a background
 * thread. SetConfiguration opens a named port or a default one; named ports are recorded in the
 * static hTablePort. TransactionRequest puts a QueueItem on the process-wide queue and starts a
 * worker thread if none is running. ProcessQueueItems drains that queue, sends each frame through
 * SerialMaster on the item's port, and raises OnTransactionOver with the response and a two-byte
 * status. The queue, port table, running flag and lock are static and shared by all instances; the
 * SerialMaster, current port and handlers belong to each instance.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Threading;
using System.Runtime.CompilerServices;
using ABBCMInterfaceNet;
using System.Collections;
using System.Globalization;

namespace DRAVEVIO.COMDTM.MODBUS
{
    public sealed class MSerialManager : IDisposable 
    {		
        /// <summary>
        /// Maps a port name to its opened SerialPort and is shared by every instance, so a port
        /// opened once is reused by later configurations and by ProcessQueueItems lookups.
        /// </summary>
        public static Hashtable hTablePort = new Hashtable();
        public delegate void TransResponseEventHandler(enmRequestType reqType, IMbusResponse clientHandle, byte[] respData, byte[] respCode, string comref, string invokeId);	
        private TransResponseEventHandler TransResponseEventHandlerList;		
        /// <summary>
        /// True while no worker thread is draining the queue. It is read and changed only under
        /// queueLock, so TransactionRequest and ProcessQueueItems agree on whether a new thread
        /// must be started.
        /// </summary>
        private static bool activeLoop = true;
        private static readonly object queueLock = new object();
        private enmGeneral portStatus;
        SerialPort objPort;
        SerialMaster objSerialMaster;		
        Queue objQueue;
        Thread threadT;		
        private enmWireMode wireMode;	
        public event TransResponseEventHandler OnTransactionOver
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                TransResponseEventHandlerList += value;			
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                TransResponseEventHandlerList -= value;
            }
        }
        public enmWireMode WireMode
        {
            set { wireMode = value; }
            get { return wireMode; }
        }
        public MSerialManager()
        {
            objSerialMaster = new SerialMaster();			
        }						
        public enmGeneral SetConfiguration(string comPort, string baud, string parity, string timeOut, string stopBits, string retry, string transmissionMode, string wireSelection, string delayBeforeRtsRelease, string delayAfterRtsEnable, string logFilePath, string reserved)
        {
            // A null port name selects the fixed COM1 defaults of CreateRtuPort; any other name is
            // configured from the string arguments.
            if (comPort == null)
            {
                portStatus = CreateRtuPort();
            }
            else
            {
                portStatus = CreateRtuPortWithConfig(comPort, baud, parity, timeOut, stopBits, retry, transmissionMode, wireSelection, delayBeforeRtsRelease, delayAfterRtsEnable, logFilePath, reserved);
            }
            return portStatus;
        }

        /// <summary>
        /// Every setting arrives as a string. Unknown baud, parity and stop-bit text falls back to
        /// 19200, None and One. Numeric fields go through int.Parse, so non-numeric text ends in
        /// the general catch with enmFailure.
        /// </summary>
        private enmGeneral CreateRtuPortWithConfig(string comPort, string baud, string parity, string timeout, string stopbits, string retry, string transmissionMode, string wireSelection, string delayBeforeRtsRelease, string delayAfterRtsEnable, string logFilePath, string reserved)
        {									
            try
            {								                
                // A registered port is reused, so configuring the same name again changes the
                // settings of the open port instead of opening it a second time.
                if (hTablePort.Contains(comPort))
                    objPort = (SerialPort)hTablePort[comPort];
                else
                    objPort = new SerialPort(comPort);											
                // Only the listed rates are accepted; for example "14400" matches no case and the
                // port runs at 19200.
                string strBaud = baud.ToUpper(CultureInfo.InvariantCulture);
                switch (strBaud)
                {
                    case "19200":
                        objPort.BaudRate = 19200;
                        break;
                    case "9600":
                        objPort.BaudRate = 9600;
                        break;
                    case "2400":
                        objPort.BaudRate = 2400;
                        break;
                    case "4800":
                        objPort.BaudRate = 4800;
                        break;
                    case "38400":
                        objPort.BaudRate = 38400;
                        break;
                    case "56000":
                        objPort.BaudRate = 56000;
                        break;
                    case "57600":
                        objPort.BaudRate = 57600;
                        break;
                    case "115200":
                        objPort.BaudRate = 115200;
                        break;
                    default:
                        objPort.BaudRate = 19200;
                        break;
                }
                switch (parity.ToUpper(CultureInfo.InvariantCulture))
                {
                    case "NONE":
                        objPort.Parity = Parity.None;
                        break;
                    case "EVEN":
                        objPort.Parity = Parity.Even;
                        break;
                    case "ODD":
                        objPort.Parity = Parity.Odd;
                        break;
                    default:
                        objPort.Parity = Parity.None;
                        break;
                }
                // "NONE" is treated as one stop bit, the same as the default.
                switch (stopbits.ToUpper(CultureInfo.InvariantCulture))
                {
                    case "NONE":
                        objPort.StopBits = StopBits.One;
                        break;
                    case "ONE":
                        objPort.StopBits = StopBits.One;
                        break;
                    case "TWO":
                        objPort.StopBits = StopBits.Two;
                        break;
                    case "ONEPOINTFIVE":
                        objPort.StopBits = StopBits.OnePointFive;
                        break;
                    default:
                        objPort.StopBits = StopBits.One;
                        break;
                }
                // Timeout, retry count and the two RTS delays are held by this instance's
                // SerialMaster rather than the port, so they apply to every transfer this
                // instance's worker runs.
                objSerialMaster.TimeOut = int.Parse(timeout);				
                objSerialMaster.MaxRetryCount = int.Parse(retry);
                // Unlike the fields above, transmissionMode is compared case-sensitively with the
                // DTMConstants values; any other text means two-wire.
                switch (transmissionMode)
                {
                    case DTMConstants.TWO_WIRE_MODE:
                        wireMode = enmWireMode.enmTwo;
                        break;
                    case DTMConstants.FOUR_WIRE_MODE:
                        wireMode = enmWireMode.enmFour;
                        break;
                    default:
                        wireMode = enmWireMode.enmTwo;
                        break;
                }
                objSerialMaster.MaxDelayBeforeRTSRelease = int.Parse(delayBeforeRtsRelease);
				objSerialMaster.MaxDelayAfterRTSEnable=int.Parse(delayAfterRtsEnable);
                if (!objPort.IsOpen)
                {
                    objPort.Open();
                }
                if (objPort.IsOpen)
                {
                    if (hTablePort.Contains(comPort) == false)
                    {
                        hTablePort.Add(comPort, objPort);
                        System.Diagnostics.Trace.WriteLine("CreateRTUPort with Config-> port Opened and Added in hashTable");
                    }
                    System.Diagnostics.Trace.WriteLine("CreateRTUPort with Config-> port Open");
                    return enmGeneral.enmSuccess;
                }
                System.Diagnostics.Trace.WriteLine("Failure in opening Port");
                return enmGeneral.enmFailure;
            }
            catch (UnauthorizedAccessException)	
            {
                // Open failures are reported by exception type: access refusal becomes
                // enmPortBlocked, an I/O error becomes enmPortIsOpen and anything else becomes
                // enmFailure. Each path closes and drops objPort.
                objPort.Close();
                objPort = null;
               
                return enmGeneral.enmPortBlocked;
            }
            catch (System.IO.IOException)
            {
                objPort.Close();
                objPort = null;
               
                return enmGeneral.enmPortIsOpen;
            }			
            catch (Exception Ex)
            {
                System.Diagnostics.Trace.WriteLine("CreateRTUPort with Config-> " + Ex.Message);				
                objPort.Close();				
                objPort = null;				
                return enmGeneral.enmFailure;			
            }		
        }
        /// <summary>
        /// Opens COM1 at 19200 baud, 8N1, with RTS and DTR raised, in two-wire mode. The port is
        /// not added to hTablePort. ProcessQueueItems reaches it through objPort only when an
        /// item's port name is not in the table.
        /// </summary>
        public enmGeneral CreateRtuPort()
        {
            try
            {				
                objPort = new SerialPort("COM1");
                objPort.BaudRate = 19200;
                objPort.DataBits = 8;
                objPort.Parity = Parity.None;
                objPort.StopBits = StopBits.One;
                objPort.RtsEnable = true;
                objPort.DtrEnable = true;
                wireMode = enmWireMode.enmTwo;
                if (!objPort.IsOpen)
                {					
                    objPort.Open();
                }				
                return enmGeneral.enmSuccess;
            }
            catch (Exception Ex)
            {
                System.Diagnostics.Trace.WriteLine("CreateRTUPort-> " + Ex.Message);
                objPort.Close();
                objPort = null;
                return enmGeneral.enmFailure;
            }
        }
        /// <summary>
        /// Closes only ports registered in hTablePort, and removes the entry only when the port
        /// reports itself closed. objPort is left pointing at that port. An unknown name returns
        /// enmFailure.
        /// </summary>
        public enmGeneral ClosePort(string comPort)
        {			
            if (hTablePort.Contains(comPort) == true)
            {
                objPort = (SerialPort)hTablePort[comPort];
                objPort.Close();
                if (objPort.IsOpen == true)
                {
                    return enmGeneral.enmFailure;
                }
                else
                {
                    hTablePort.Remove(comPort);
                    return enmGeneral.enmSuccess;
                }                
            }
            else
            {
                System.Diagnostics.Trace.WriteLine("MSerialManager::ClosePort->Port is already null, can not close Port explicitely");
                return enmGeneral.enmFailure;
            }
        }
        /// <summary>
        /// Returns as soon as the item is queued; the response arrives later through
        /// OnTransactionOver on the worker thread. The request array is stored by reference, not
        /// copied.
        /// </summary>
        public void TransactionRequest(enmRequestType reqType, IMbusResponse clientHandle, byte[] bytRequestArray, string invokeId, string comref, short slaveId, string comPortInfo)
        {            
            QueueItem qItem = new QueueItem(reqType, clientHandle, ref bytRequestArray, invokeId, comref, slaveId,comPortInfo);
            // Enqueueing and the activeLoop test share the lock with the worker's empty check. As
            // a result, an item is either taken by a running worker before it exits or causes a
            // new thread to start.
            lock (queueLock)
            {
                objQueue = QueueProcessSingleton.Instance;
                objQueue.Enqueue(qItem);
                System.Diagnostics.Trace.WriteLine("QUEUE: TReq Added in Queue of Slaveid" + slaveId);
                if (activeLoop == true)
                {
                    System.Diagnostics.Trace.WriteLine("QUEUE: TReq inside ActiveLoop and about to start Thread");
                    activeLoop = false;
                    // The thread runs this instance's ProcessQueueItems, so every item it drains,
                    // whichever instance queued it, is sent with this instance's SerialMaster and
                    // raised on this instance's handlers.
                    threadT = new Thread(new ThreadStart(ProcessQueueItems));
                    threadT.Start();
                }
            }
        }

        public static void DisconnectRequest(short slaveId)
        {            
        }
		/// <summary>
		/// Runs until it finds the queue empty, then sets activeLoop back to true and ends the
		/// thread. Each item is handled outside the lock, so new requests can be queued while a
		/// transfer is in progress.
		/// </summary>
		private void ProcessQueueItems()
        {
            System.Diagnostics.Trace.WriteLine("QUEUE: TReq inside ProcessQueueItems and about to start dequeuing");
            while (true)
            {
                QueueItem tmpQitem;
                lock (queueLock)
                {
                    if (objQueue.Count == 0)
                    {
                        activeLoop = true;
                        break;
                    }
                    tmpQitem = (QueueItem)(objQueue.Dequeue());
                }
                System.Diagnostics.Trace.WriteLine("QUEUE: TReq inside ProcessQueueItems While with tmpQitem.SlaveId:" + tmpQitem.slaveid + " & Q.Count:" + objQueue.Count);
				byte[] actualResponse = new byte[0];				
                try
                {                    
                    System.Diagnostics.Trace.WriteLine("QUEUE: ProcessQueueItems-> tmpQitem.bytArray[0]:" + tmpQitem.bytArray[0] + " slaveId:" + tmpQitem.slaveid);
                    System.Diagnostics.Trace.WriteLine("QUEUE: ProcessQueueItems-> About to execute objSerialMaster.ReportSlaveID and slaveid:" + tmpQitem.slaveid + tmpQitem.comportinfo);									
		            // The item's port name selects the port from hTablePort; if the name is not
		            // registered, the port left by the previous item or configuration stays in
		            // use.
		            if(hTablePort.Contains(tmpQitem.comportinfo))
                        objPort = (SerialPort)hTablePort[tmpQitem.comportinfo];
         
                    if (tmpQitem.bytArray.Length >= 4)
                    {                     
                        System.Diagnostics.Trace.WriteLine("tmpQitem.bytArray.Length:" + tmpQitem.bytArray.Length);
                        System.Diagnostics.Trace.WriteLine("tmpQitem.bytArray[1]:" + tmpQitem.bytArray[1] + "::tmpQitem.bytArray[2]:" + tmpQitem.bytArray[2]);
                    }
                    actualResponse   = objSerialMaster.ModbusSerialTransport(tmpQitem.bytArray , objPort, tmpQitem.slaveid);
                    // The status stays 00 00 unless the response has two bytes or fewer.
                    byte[] tmpStatus = new byte[2];
                    // A response of at most two bytes is treated as short. For a live-list poll,
                    // its first two bytes are rewritten to the slave id and 00. Otherwise the
                    // status takes the second response byte followed by the EQMT_NOT_SUPPORTED
                    // code, so a reply 05 83 gives status 83 plus that code.
                    if (actualResponse.Length <= 2)
					{
						if (tmpQitem.requestType == enmRequestType.enmReqLiveListRequest)
						{
							actualResponse [0] = (byte)tmpQitem.slaveid;
							actualResponse [1] = 0x00;//ExceptionCode==00 specifies success in case of LiveList
						}
						else
						{
							tmpStatus[0] = actualResponse[1];
							tmpStatus[1] = (byte)enmErrorReturns.EQMT_NOT_SUPPORTED;
						}
					}
                    System.Diagnostics.Trace.WriteLine("QUEUE: TReq inside ProcessQueueItems and about to fire OnTransactionOver_Event & slaveId:" + actualResponse[0]);                    

                    // Handlers run synchronously on the worker thread, so the next queued item
                    // waits until every subscriber returns.
                    TransResponseEventHandlerList(tmpQitem.requestType, (IMbusResponse)tmpQitem.clientHandle, actualResponse, tmpStatus , tmpQitem.comref, tmpQitem.invokeid);
                    System.Diagnostics.Trace.WriteLine("QUEUE: TReq inside ProcessQueueItems and sent OnTransactionOver_Event & slaveId:" + actualResponse[0]);
				}
                catch (Exception Ex)
                {
                    // A failure on one item is traced and the loop moves on to the next, so the
                    // queue keeps draining. An item that fails before the event is raised gets no
                    // response.
                    System.Diagnostics.Trace.WriteLine("ProcessQueueItems While: " + Ex.Message);                    
                }
            }
            System.Diagnostics.Trace.WriteLine("QUEUE: coming out ProcessQueueItems & set activeLoop = true and q.Count=" + objQueue.Count);
        }
        /// <summary>
        /// Closes the port objPort currently refers to and drops this instance's references;
        /// entries in the shared hTablePort are not removed.
        /// </summary>
        public void Dispose()
        {
            objPort.Close();			
            objPort = null;
            objSerialMaster = null;
            objQueue = null;
            threadT = null;			
            GC.SuppressFinalize(this);
        }        
    }
}
