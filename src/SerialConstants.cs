using System;

namespace DRAVEVIO.COMDTM.MODBUS
{
    /// <summary>
    /// Five bytes is the shortest frame VerifyResponseData2 accepts: slave, function code, one byte
    /// and a two-byte CRC.
    /// </summary>
    class SerialConstants
    {
        //Constants
        public const int MinimumFrameSize = 5; //Minimum message frame size in bytes

        public const Byte MODBUSREPORTSLAVEID = 0x11;
        public const Byte MODBUSEXCEPTIONSTATUS = 0x07;
        /// <summary>
        /// A function code at or above this value is treated as an exception reply by
        /// VerifyResponseData2.
        /// </summary>
        public const Byte MODBUSERROR=0x80; //Exception byte

        


        //Message type enumeration
        internal enum TypeofMessage : int
        {
            REQUEST_UNKNOWN = 0,
            REQUEST_LIVELIST = 1,
            REQUEST_EXCEPTION = 2,
            REQUEST_TRANSACTION = 3,
            REQUEST_INVALID = 4,
            RESPONSE_UNKNOWN = 5,
            RESPONSE_VALID = 6,
            RESPONSE_VALIDEXCEPTION = 7,
            RESPONSE_VALIDWRITE = 8,
            RESPONSE_VALIDREAD = 9,
            RESPONSE_INVALID = 10,
            RESPONSE_INVALIDCRC = 11,
            RESPONSE_NOTCOMPLETE = 12,   //RESPONSE_NOTCOMPLETE=Incomplete response
            INITIAL = 13   //INITIAL=No response frame taken in yet
        }
    } //End of SerialConstants
} //End of namespace DRAVEVIO.COMDTM.MODBUS
