/*
 * Turns a client's _IMbusRequest calls into queued work for one MSerialManager, and its
 * OnTransactionOver events back into calls on the client's IMbusResponse handle. Request methods
 * return enmSuccess once the work is queued. Results arrive later on the worker thread as
 * TransactionResponse, LiveListResponse or ConnectResponse, chosen by the request type carried
 * with each item.
 */
using System;
using System.Runtime.CompilerServices;
using System.Diagnostics;
using ABBCMInterfaceNet;
namespace DRAVEVIO.COMDTM.MODBUS
{
    public sealed class ModbusManager : IMbusRequest, _IMbusRequest, IDisposable
    {
        MSerialManager objMProcess;	
        public ModbusManager()
        {
            objMProcess = new MSerialManager();				
            Trace.WriteLine("MbManager->MSerialManager Initialised");			
            // Subscribed once here and removed in GoingOffline when no ports remain; after that,
            // completed requests reach no client.
            objMProcess.OnTransactionOver += new MSerialManager.TransResponseEventHandler(objMProcess_OnTransactionOver);	
        }
		
        /// <summary>
        /// Response bytes and status are passed to the client as uppercase hex strings. Request
        /// types without a case are ignored. Any exception, such as a failing client call, is
        /// traced and swallowed so the worker thread keeps going.
        /// </summary>
        private void objMProcess_OnTransactionOver(enmRequestType reqType, IMbusResponse clientHandle, byte[] respData, byte[] respCode, string comref, string invokeid)
        {
            try
            {
                switch (reqType)
                {
                    case enmRequestType.enmReqTransactionRequest:
                        {
                            Trace.WriteLine("objMProcess_OnTransactionOver_Event:" + respData[0] + ":" + respData[1]);
                        string tmpCmdStat = ModbusUtility.ByteArrayToHexString(respCode);
                        string tmpData = ModbusUtility.ByteArrayToHexString(respData);				
                        // The equipment error is always EQMT_VALIDATION_SUCCESS here; a
                        // short-reply failure shows up only in the tmpCmdStat string.
                        clientHandle.TransactionResponse(invokeid, tmpData, tmpCmdStat, comref, (Int16)enmEquipmentError.EQMT_VALIDATION_SUCCESS);
                         break;
                        }
                    case enmRequestType.enmReqLiveListRequest:
                            {
                        string tmpData = ModbusUtility.ByteArrayToHexString(respData);	
                        Trace.WriteLine("objMProcess_OnTransactionOver_Event::LiveList:" + tmpData);
                        clientHandle.LiveListResponse(comref, tmpData,false);
                        break;
                            }
                    case enmRequestType.enmReqConnectRequest:
                            {								
                        if (respData.Length > 0)
                        {
                            string tmpData = ModbusUtility.ByteArrayToHexString(respData);									
                            // A reply counts as a good connect only if its second byte echoes the
                            // report-slave-id function code and it is longer than four bytes. Byte
                            // 0 is passed on as the answering slave address.
                            if (respData[1] == SerialConstants.MODBUSREPORTSLAVEID && respData.Length>4)//(Slaveid and 0x11 should only be there in a good response)
                            {
                                clientHandle.ConnectResponse(invokeid, respData[0],tmpData, (Int16)enmEquipmentError.EQMT_VALIDATION_SUCCESS);
                            }                           
                            else
                            {
                                clientHandle.ConnectResponse(invokeid, respData[0], tmpData, (Int16)enmEquipmentError.EQMT_INTERNAL_ERROR);
                            }
                        }
                        else
                        {								
                            // With no reply bytes at all, the client gets address 0 and empty
                            // data.
                            clientHandle.ConnectResponse(invokeid, 0, "", (Int16)enmEquipmentError.EQMT_VALIDATION_FAILED);
                        }
                        break;
                            }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("reqType " + reqType.ToString() + " is Not handled "+ex.Message);
            }
        }

        enmGeneral _IMbusRequest.TransactionRequest(IMbusResponse clientHandle, ref byte[] bytArray, string InvokeID, string comref, short slaveID, string comPortInfo)
        {              
            // The incoming Array is copied into a new byte[]; its elements must be boxed bytes for
            // the unboxing cast in ArrayToByteArray.
            byte[] bytData = ModbusUtility.ArrayToByteArray(bytArray);
            objMProcess.TransactionRequest(enmRequestType.enmReqTransactionRequest, clientHandle, bytData,InvokeID,comref,slaveID,comPortInfo);
            return enmGeneral.enmSuccess;
        }

        enmGeneral _IMbusRequest.DisconnectRequest(IMbusResponse clientHandle, byte slaveID, string comref, string InvokeID)
        {
            MSerialManager.DisconnectRequest(slaveID);
            return enmGeneral.enmSuccess;
        }
	
        enmGeneral _IMbusRequest.GoingOffline(string comref)
        {					
            // comref is used as the name of the port to close.
            enmGeneral success = objMProcess.ClosePort(comref);
            if (MSerialManager.hTablePort.Count == 0)
            {
                // A new delegate for the same instance and method compares equal, so this removes
                // the constructor's subscription.
                objMProcess.OnTransactionOver -= new MSerialManager.TransResponseEventHandler(objMProcess_OnTransactionOver);
            }
            return success;
        }
 
        enmGeneral _IMbusRequest.ConnectRequest(IMbusResponse clientHandle, byte slaveID, string InvokeID, string comPortInfo)
        {           
            // The frame holds only the function code; the slave id travels separately to the
            // transport call.
            byte[] bytReqArray = { SerialConstants.MODBUSREPORTSLAVEID };
            objMProcess.TransactionRequest(enmRequestType.enmReqConnectRequest, clientHandle, bytReqArray, InvokeID, "", slaveID,comPortInfo);
            return enmGeneral.enmSuccess;
        }		

        enmGeneral _IMbusRequest.SetConfiguration(string comPort, string baud, string parity, string timeout, string stopbits, string retry, string transmissionMode, string wireSelection, string delayBeforeRtsRelease, string delayAfterRtsEnable, string logFilePath, string reserved)
        {
            return objMProcess.SetConfiguration(comPort, baud, parity, timeout, stopbits, retry, transmissionMode,wireSelection,  delayBeforeRtsRelease,  delayAfterRtsEnable, logFilePath, reserved);
        }

        enmGeneral _IMbusRequest.LiveListRequest(IMbusResponse clientHandle, string commDTMSysTag, byte startAddr, byte endAddr, string comPortInfo)
        {
            Trace.WriteLine("ModbusManager::LiveListRequest: with " + comPortInfo);
            byte[] bytReqArray = { SerialConstants.MODBUSREPORTSLAVEID };
            // startAddr is queued first, then the caller sleeps 250 ms before queuing the rest.
            // For startAddr 1 and endAddr 3, this queues 1, waits, then queues 2 and 3. If endAddr
            // is below startAddr, only startAddr is queued. All items share one request array.
            objMProcess.TransactionRequest(enmRequestType.enmReqLiveListRequest, clientHandle, bytReqArray, "", commDTMSysTag, startAddr, comPortInfo);
            System.Threading.Thread.Sleep(250);
            for (int i = startAddr + 1; i <= endAddr; i++)
            {
                 objMProcess.TransactionRequest(enmRequestType.enmReqLiveListRequest, clientHandle, bytReqArray, "", commDTMSysTag, (Int16)i, comPortInfo);
            }
            return enmGeneral.enmSuccess;
        }

        public void Dispose()
        {
            objMProcess.Dispose();
            objMProcess = null;
            GC.SuppressFinalize(this);
        }	
    }
}
