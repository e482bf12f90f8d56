using System;

namespace ABBCMInterfaceNet
{
    /// <summary>Return codes of the Modbus driver and of the DTM windows.</summary>
    public enum enmGeneral
    {
        /// <summary>
        /// None takes 0, so enmSuccess is 1. The channel treats only enmSuccess as success.
        /// </summary>
        None = 0,
        enmSuccess,
        enmFailure,
        enmPortBlocked,
        enmPortIsOpen,
        generalEOK
    }

    /// <summary>Kind of a queued driver request.</summary>
    public enum enmRequestType
    {
        /// <summary>
        /// Implicit values 0, 1, 2.
        /// </summary>
        enmReqConnectRequest,
        enmReqTransactionRequest,
        enmReqLiveListRequest
    }

    public enum enmWireMode
    {
        enmTwo,
        enmFour
    }

    /// <summary>Second byte of a transaction's command status: why a request got no valid reply.</summary>
    public enum enmErrorReturns
    {
        EQMT_NOT_SUPPORTED = 1
    }

    /// <summary>Status of a driver response.</summary>
    public enum enmEquipmentError
    {
        /// <summary>
        /// The channel casts the driver's Int16 status to this enum for display. A value with no
        /// name prints as its number.
        /// </summary>
        EQMT_VALIDATION_SUCCESS = 0,
        EQMT_VALIDATION_FAILED,
        EQMT_INTERNAL_ERROR
    }

    /// <summary>Requests of the communication DTM to the Modbus driver.</summary>
    public interface _IMbusRequest
    {
        /// <summary>
        /// Every setting goes as a string.
        /// </summary>
        enmGeneral SetConfiguration(string comPort, string baud, string parity, string timeout, string stopbits, string retry, string transmissionMode, string wireSelection, string delayBeforeRtsRelease, string delayAfterRtsEnable, string logFilePath, string reserved);
        enmGeneral ConnectRequest(IMbusResponse clientHandle, byte slaveID, string InvokeID, string comPortInfo);
        enmGeneral TransactionRequest(IMbusResponse clientHandle, ref byte[] bytArray, string InvokeID, string comref, short slaveID, string comPortInfo);
        enmGeneral DisconnectRequest(IMbusResponse clientHandle, byte slaveID, string comref, string InvokeID);
        enmGeneral LiveListRequest(IMbusResponse clientHandle, string commDTMSysTag, byte startAddr, byte endAddr, string comPortInfo);
        enmGeneral GoingOffline(string comref);
    }

    public interface IMbusRequest : _IMbusRequest
    {
    }

    /// <summary>Answers of the Modbus driver; data are the reply frames as hex strings.</summary>
    public interface _IMbusResponse
    {
        /// <summary>
        /// invokeId is the one given with the matching request.
        /// </summary>
        void ConnectResponse(string invokeId, byte slaveId, string response, Int16 status);
        void TransactionResponse(string invokeId, string response, string commandStatus, string comref, Int16 status);
        /// <summary>
        /// Carries no invoke id, so the channel counts answers against the addresses it asked for.
        /// </summary>
        void LiveListResponse(string comref, string response, bool scanFinished);
    }

    public interface IMbusResponse : _IMbusResponse
    {
    }

    /// <summary>Notifications of the communication DTM to its windows.</summary>
    public interface _IUINotify
    {
        /// <summary>
        /// The ref strings let the window change the values it is given.
        /// </summary>
        object SetAddressInfo(ref string addressInfo);
        object TransactionNotify(ref string InvokeID, ref string response, ref short slaveID, ref string sysTime, ref string crc, ref int byteCount);
    }

    public interface IUINotify : _IUINotify
    {
    }
}
