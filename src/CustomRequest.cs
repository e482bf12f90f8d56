using System;
using System.Collections.Generic;

namespace DRAVEVIO.COMDTM.MODBUS
{
    /// <summary>
    /// Outgoing message defined as
    /// 1. A sequence of 8 bit bytes
    /// 2. A 8 bit slaveAddress
    /// 3. A 8 bit function code
    /// 4. A 16 bits CRC 
    /// 5. Optional bytes specifying the number bytes followed
    /// 6. Optional data bytes
    /// </summary>

    class CustomRequest
    {
        private SerialConstants.TypeofMessage _msgType;
        private byte _functionCode;
        private byte _slaveAddress;
        private byte _numberOfBytesFollows;

        //Class member variables
        private byte[] _pdu;    //Contains Protocol Data Unit for DLL
        private byte[] _crcBytes;     //Contains crc bytes for error check

        //Constructor
        public CustomRequest()
        {
        }
        /// <summary>
        /// A one-byte input is only a function code: report slave id or exception status. Any other
        /// single byte throws. Longer input is function code, byte count, data. The count goes to
        /// NumberOfBytesFollows but not into the PDU. For slave 5, {3,4,0,1,0,2} gives PDU
        /// {3,0,1,0,2} and frame {5,3,0,1,0,2}.
        /// </summary>
        public CustomRequest(Int16 slaveAddress,Byte[] inputdata)
        {
            //Initialize slave address
            _slaveAddress = (byte)slaveAddress;

            //Initialize Message Type of Message, Function Code, NumberOfBytesFollows
            Byte[] PDUwithSlaveAddress;
            if (inputdata.Length == 1) //Live List /clear link error code
            {
                PDUwithSlaveAddress = new Byte[inputdata.Length + 1];
                _pdu = new Byte[inputdata.Length];

                _functionCode = inputdata[0];
                if (_functionCode == SerialConstants.MODBUSREPORTSLAVEID)
                {
                    _msgType = SerialConstants.TypeofMessage.REQUEST_LIVELIST;
                }
                else if (_functionCode == SerialConstants.MODBUSEXCEPTIONSTATUS) //for exception status
                {
                    _msgType = SerialConstants.TypeofMessage.REQUEST_EXCEPTION;
                }
                else
                {
                    _msgType = SerialConstants.TypeofMessage.REQUEST_UNKNOWN;
                    // _msgType is already REQUEST_UNKNOWN when this throws.
                    throw new ArgumentOutOfRangeException("functionCode not defined");
                }

                //Reinitialize _pdu PDUwithSlaveAddress
                PDUwithSlaveAddress[0] = (byte)slaveAddress;
                _pdu[0] = PDUwithSlaveAddress[1] = _functionCode = inputdata[0];
            }
            else //for read/write
            {
                PDUwithSlaveAddress = new Byte[inputdata.Length];
                // An empty input throws here on the negative array length.
                _pdu = new Byte[inputdata.Length - 1];
                _msgType = SerialConstants.TypeofMessage.REQUEST_TRANSACTION;

                //Reinitialize _pdu PDUwithSlaveAddress
                PDUwithSlaveAddress[0] = (byte)slaveAddress;
                _pdu[0] = PDUwithSlaveAddress[1] = _functionCode = inputdata[0];

                _numberOfBytesFollows = inputdata[1];
                for (int i = 2; i < inputdata.Length; i++)
                {
                    _pdu[i - 1] = PDUwithSlaveAddress[i] = inputdata[i];
                }

            }

            // The CRC is computed once, over the address and PDU. Setting SlaveAddress or
            // FunctionCode later does not recompute it.
            _crcBytes = ModbusUtility.CalculateCrc(PDUwithSlaveAddress);

        } //End of Constructor CustomRequest

        public SerialConstants.TypeofMessage MsgType
        {
            get { return _msgType; }
            set { _msgType = value; }
        }

        public byte FunctionCode
        {
            get { return _functionCode; }
            set { _functionCode = value; }
        }

        public byte NumberOfBytesFollows
        {
            get { return _numberOfBytesFollows; }
            set { _numberOfBytesFollows = value; }
        }

        public byte SlaveAddress
        {
            get { return _slaveAddress; }
            set { _slaveAddress = value; }
        }
        /// <summary>
        /// Uses the current SlaveAddress, which may differ from the address the CRC was computed
        /// with.
        /// </summary>
        public Byte[] MessageFrame
        {
            get
            {
                List<byte> _byteList = new List<byte>();
                _byteList.Add(SlaveAddress);
                _byteList.AddRange(_pdu);
                return _byteList.ToArray();
            }
        }
        public Byte[] PDU
        {
            get { return _pdu; }
        }
        public Byte[] PDUwithCRC
        {
            get
            {
                List<byte> _byteList = new List<byte>();
                _byteList.AddRange(_pdu);	// PDU
                _byteList.AddRange(_crcBytes);	//CRC Bytes
                return _byteList.ToArray();
            }
        }
        public Byte[] PDUwithSlaveAddressAndCRC
        {
            get
            {
                List<byte> _byteList = new List<byte>();
                _byteList.Add(SlaveAddress); //Append SlaveAddress in the beginning
                _byteList.AddRange(_pdu);	// PDU
                _byteList.AddRange(_crcBytes);	//CRC Bytes
                return _byteList.ToArray();
            }
        }
        /// <summary>
        /// Needs a PDU of at least five bytes, so one-byte requests throw IndexOutOfRangeException.
        /// For the frame {5,3,0,1,0,2} this gives all six bytes.
        /// </summary>
        public byte[] FirstSixbytes
        {
            get
            {
                byte[] FirstSix=new byte[6];
                FirstSix[0] = _slaveAddress;
                FirstSix[1] = _functionCode;
                FirstSix[2] = _pdu[1];
                FirstSix[3] = _pdu[2];
                FirstSix[4] = _pdu[3];
                FirstSix[5] = _pdu[4];

                return FirstSix;
            }

        }
    } //End of class CustomRequest
} //End of namespace DRAVEVIO.COMDTM.MODBUS
