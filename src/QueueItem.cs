/*
 * Carries everything the worker thread needs for one request, from the frame and target slave to
 * the values it hands back to the client with the response.
 */
using System;
using System.Security.Permissions;
using ABBCMInterfaceNet;


namespace DRAVEVIO.COMDTM.MODBUS
{
    class QueueItem
    {

        private _IMbusResponse m_clientHandle;
        private byte[] m_bytArray;
        private string m_sComRef;
        private string m_sInvokeId;
        private string m_sComPortInfo;
        private Int16 m_shortSlaveid;
        private enmRequestType m_reqType;

        /// <summary>
        /// byteArray is passed by ref, but only the reference is stored, so the item shares the
        /// caller's array.
        /// </summary>
        public QueueItem(enmRequestType reqType, IMbusResponse clntHandle, ref byte[] byteArray, string InvokeID, string comRef, Int16 slaveID, string comPort)
        {
            requestType = reqType;
            clientHandle=clntHandle;
            bytArray =byteArray;
            invokeid=InvokeID;
            comref=comRef;
            slaveid =slaveID;
            comportinfo = comPort;

        }

        /// <summary>
        /// Typed as _IMbusResponse; ProcessQueueItems casts it back to IMbusResponse before raising
        /// the event.
        /// </summary>
        public _IMbusResponse clientHandle
        {
            get { return m_clientHandle; }
            set { m_clientHandle = value; }
        }

        public byte[] bytArray
        {
            get { return m_bytArray; }
            set { m_bytArray = value; }
        }

        public string comref
        {
            set { m_sComRef = value; }
            get { return m_sComRef; }
        }

        public string invokeid
        {
            set { m_sInvokeId = value; }
            get { return m_sInvokeId; }
        }
        /// <summary>
        /// Kept as Int16; ProcessQueueItems casts it to byte when writing the slave address into a
        /// short live-list reply.
        /// </summary>
        public Int16 slaveid
        {
            get { return m_shortSlaveid; }
            set { m_shortSlaveid = value; }
        }

        public enmRequestType requestType
        {
            get { return m_reqType; }
            set { m_reqType = value; }
        }
        public string comportinfo
        {
            get { return m_sComPortInfo; }
            set { m_sComPortInfo = value; }
        }
    }
}
