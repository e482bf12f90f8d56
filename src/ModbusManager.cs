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
            Trace.WriteLine("MbManager->MHARTManager Initialised");			
            objMProcess.OnTransactionOver += new MSerialManager.TransResponseEventHandler(MHARTManager_OnTransactionOver);	
        }
		
        private void MHARTManager_OnTransactionOver(enmRequestType reqType, IMbusResponse clientHandle, byte[] respData, byte[] respCode, string comref, string invokeid)
        {
            try
            {
                switch (((enmRequestType)(reqType)))
                {
                    case enmRequestType.enmReqTransactionRequest:
                        {
                            Trace.WriteLine("MHARTManager_OnTransactionOver_Event:" + respData[0] + ":" + respData[1]);
                        string tmpCmdStat = ModbusUtility.IntegerArrayToString(respCode);
                        string tmpData = ModbusUtility.IntegerArrayToString(respData);				
                        ((_IMbusResponse)(clientHandle)).TransactionResponse(invokeid, tmpData, tmpCmdStat, comref, (Int16)enmEquipmentError.EQMT_VALIDATION_SUCCESS);
                         break;
                        }
                    case enmRequestType.enmReqLiveListRequest:
                            {
                        string tmpData = ModbusUtility.IntegerArrayToString(respData);	
                        Trace.WriteLine("MHARTManager_OnTransactionOver_Event::LiveList:" + tmpData);
                        ((_IMbusResponse)(clientHandle)).LiveListResponse(comref, tmpData,false);
                        break;
                            }
                    case enmRequestType.enmReqConnectRequest:
                            {								
                        if (respData.Length > 0)
                        {
                            string tmpData = ModbusUtility.IntegerArrayToString(respData);									
                            if (respData[1] == 17 && respData.Length>4)//(Slaveid and 0x11 should only be there in a good response)
                            {
                                ((_IMbusResponse)(clientHandle)).ConnectResponse(invokeid, respData[0],tmpData, (Int16)enmEquipmentError.EQMT_VALIDATION_SUCCESS);
                            }                           
                            else
                            {
                                ((_IMbusResponse)(clientHandle)).ConnectResponse(invokeid, respData[0], tmpData, (Int16)enmEquipmentError.EQMT_INTERNAL_ERROR);
                            }
                        }
                        else
                        {								
                            ((_IMbusResponse)(clientHandle)).ConnectResponse(invokeid, (byte)0, "", (Int16)enmEquipmentError.EQMT_VALIDATION_FAILED);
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
            byte[] bytData = ModbusUtility.ArrayToByteArray(bytArray);
            OnTranResponse methodInvoker = new OnTranResponse(objMProcess.TransactionRequest);
            methodInvoker.Invoke(enmRequestType.enmReqTransactionRequest, clientHandle, bytData,InvokeID,comref,slaveID,comPortInfo);
            return enmGeneral.enmSuccess;
        }

        enmGeneral _IMbusRequest.DisconnectRequest(IMbusResponse clientHandle, byte slaveID, string comref, string InvokeID)
        {
            MSerialManager.DisconnectRequest(slaveID);
            return enmGeneral.enmSuccess;
        }
	
        enmGeneral _IMbusRequest.GoingOffline(string comref)
        {					
            enmGeneral success = objMProcess.ClosePort(comref);
            if (MSerialManager.hTablePort.Count == 0)
            {
                objMProcess.OnTransactionOver -= new MSerialManager.TransResponseEventHandler(MHARTManager_OnTransactionOver);
            }
            return success;
        }
 
        enmGeneral _IMbusRequest.ConnectRequest(IMbusResponse clientHandle, byte slaveID, string InvokeID, string comPortInfo)
        {           
            byte[] bytReqArray = { 17 };
            OnTranResponse methodInvoker = new OnTranResponse(objMProcess.TransactionRequest);
            methodInvoker.Invoke(enmRequestType.enmReqConnectRequest, clientHandle, bytReqArray, InvokeID, "", slaveID,comPortInfo);
            return enmGeneral.enmSuccess;
        }		

        enmGeneral _IMbusRequest.SetConfiguration(string comPort, string baud, string parity, string timeout, string stopbits, string retry, string transmissionMode, string wireSelection, string delayBeforeRtsRelease, string delayAfterRtsEnable, string logFilePath, string reserved)
        {
            enmGeneral tmpStatus;
            tmpStatus = objMProcess.SetConfiguration(comPort, baud, parity, timeout, stopbits, retry, transmissionMode,wireSelection,  delayBeforeRtsRelease,  delayAfterRtsEnable, logFilePath, reserved);
            return tmpStatus;
        }

        enmGeneral _IMbusRequest.LiveListRequest(IMbusResponse clientHandle, string commDTMSysTag, byte startAddr, byte endAddr, string comPortInfo)
        {
            Trace.WriteLine("ModbusManager::LiveListRequest: with " + comPortInfo);
            Trace.WriteLine("ModbusManager::LiveListRequest: with " + comPortInfo);
            byte[] bytReqArray = { 17 };
            OnTranResponse methodInvoker  = new OnTranResponse(objMProcess.TransactionRequest);
            methodInvoker.Invoke(enmRequestType.enmReqLiveListRequest, clientHandle, bytReqArray, "", commDTMSysTag, startAddr, comPortInfo);
            System.Threading.Thread.Sleep(250);
            for (int i = startAddr + 1; i <= endAddr; i++)
            {
                 methodInvoker.Invoke(enmRequestType.enmReqLiveListRequest, clientHandle, bytReqArray, "", commDTMSysTag, (Int16)i, comPortInfo);
            }
            return enmGeneral.enmSuccess;
        }

        private delegate void OnTranResponse(enmRequestType reqType, IMbusResponse clientHandle, byte[] bytArray, string invokeID, string comref, Int16 slaveId, string comPortInfo);

        public void Dispose()
        {
            objMProcess.Dispose();
            objMProcess = null;
            GC.SuppressFinalize(this);
        }	
    }
}
