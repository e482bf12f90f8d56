/*
 * Validates a raw Modbus RTU reply against the request that produced it and classifies the reply
 * by setting the message type. Initialize strips leading zero bytes, checks the length and slave
 * address, then compares function codes to pass the frame to one of three private routines:
 * exception, write echo or read. Each routine copies the bytes the CRC covers into _tPdu, computes
 * the CRC over them and compares it with the two bytes that follow in the frame. _pdu is filled
 * only when that check passes, so the PDU and frame properties should be read after Initialize has
 * produced a valid outcome.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace DRAVEVIO.COMDTM.MODBUS
{
    class CustomResponse
    {
        private byte _exceptionCode;
        private byte _functionCode;
        private byte _slaveAddress;
        private byte _noofBytes;
        private bool bNoLeadingZeros;

        /// <summary>
        /// Starts as a single zero byte. Each Initialize replaces it with the response after its
        /// leading zeros are removed, and the private routines index into it.
        /// </summary>
        byte[] ReadResponseFrame = new Byte[1] { 0 };

        private SerialConstants.TypeofMessage _msgType = SerialConstants.TypeofMessage.INITIAL;

        private byte[] _pdu;
        private byte[] _crcBytes;
        /// <summary>
        /// Holds the bytes the CRC is computed over, slave address included. _pdu keeps the same
        /// content without the address.
        /// </summary>
        private byte[] _tPdu;

        //Constructor
        public CustomResponse()
        {
        } //End of Constructor CustomResponse

        /// <summary>
        /// Exceptions raised inside are caught and traced rather than passed on, so the caller
        /// learns the result only from MsgType.
        /// </summary>
        public void Initialize(byte[] response, CustomRequest oRequest)
        {
            // Example: 00 00 01 03 ... becomes 01 03 ...; zero bytes after the first non-zero byte
            // stay.
            ReadResponseFrame = PrepareResponseDataRemoveLeadingZeros(response);
            try
            {
                //Validate Response [SlaveAddress,FunctionCode,CRCBYTES] as minimum frame size is 5 bytes
                if (ReadResponseFrame.Length < SerialConstants.MinimumFrameSize) //Invalid Response
                {
                    // The type is set before throwing because the catch below only traces, so this
                    // value remains the result.
                    _msgType = SerialConstants.TypeofMessage.RESPONSE_INVALID;
                    throw new ArgumentException("response is not sufficient, less than MinimumFrameSize");
                }

                //Validate SlaveAddress of the Request and Response
                if (oRequest.SlaveAddress != ReadResponseFrame[0])
                {
                    _msgType = SerialConstants.TypeofMessage.RESPONSE_INVALID;
                    throw new ArgumentException("SlaveAddress did not match");
                }

                _slaveAddress = ReadResponseFrame[0];

                // Setting bit 0x80 of the request's function code marks a Modbus exception reply;
                // for example, request 0x03 answered with 0x83.
                if ((oRequest.FunctionCode | SerialConstants.MODBUSERROR) == ReadResponseFrame[1])
                {
                    SetValidException();
                }
                else if (oRequest.FunctionCode == ReadResponseFrame[1])
                {
                    _msgType = SerialConstants.TypeofMessage.RESPONSE_VALID;
                    _functionCode = ReadResponseFrame[1];

                    //Distinguish between write or read response
                    if (oRequest.MessageFrame.Length >= 6 && ReadResponseFrame.Length >= 6 )
                    {
                     
                        // A write reply echoes the request's slave address, function code and next
                        // four bytes, so a six-byte match is taken as a write. Any difference, or
                        // a request or frame shorter than six bytes, is handled as a read.
                        if (oRequest.FirstSixbytes[0] == ReadResponseFrame[0] && oRequest.FirstSixbytes[1] == ReadResponseFrame[1] && oRequest.FirstSixbytes[2] == ReadResponseFrame[2] && oRequest.FirstSixbytes[3] == ReadResponseFrame[3] && oRequest.FirstSixbytes[4] == ReadResponseFrame[4] && oRequest.FirstSixbytes[5] == ReadResponseFrame[5])
                        {
                            SetValidWrite();
                        }
                        else
                        {
                            SetValidRead();
                        }
                    }
                    else
                    {
                        SetValidRead();
                    }
                }
                else //Unknown
                {
                    Trace.WriteLine("CustomResponse: FunctionCode do not match");
                    // A function code that is neither the request's code nor its exception form
                    // leaves the frame unparsed and _pdu unchanged.
                    _msgType = SerialConstants.TypeofMessage.RESPONSE_UNKNOWN;
                } //End of round FunctionCode
            }
            catch (Exception ex)
            {
                Trace.WriteLine("CustomResponse:" + ex.Message);
            }
        }

        //SetValidException
        private void SetValidException()
        {
            //Valid Exception Response
            try
            {
                _msgType = SerialConstants.TypeofMessage.RESPONSE_VALIDEXCEPTION;
                // Three bytes: address, function code and exception code. Example: 01 83 02 c1 c2
                // gives _tPdu 01 83 02, checked against c1 c2. The length check in Initialize
                // guarantees that indices 3 and 4 exist.
                _tPdu = new Byte[SerialConstants.MinimumFrameSize - 2];
                _tPdu[0] = _slaveAddress;
                _tPdu[1] = _functionCode = ReadResponseFrame[1];
                _tPdu[2] = _exceptionCode = ReadResponseFrame[2];

                //CRC for PDU
                _crcBytes = ModbusUtility.CalculateCrc(_tPdu);

                //Cross checking CRC for PDU
                if (_crcBytes[0] == ReadResponseFrame[3] && _crcBytes[1] == ReadResponseFrame[4])
                {
                    _msgType = SerialConstants.TypeofMessage.RESPONSE_VALIDEXCEPTION;
                    // Keeps only the function code and exception code, two bytes without the
                    // address.
                    _pdu = new Byte[SerialConstants.MinimumFrameSize - 3];
                    _pdu[0] = _tPdu[1];
                    _pdu[1] = _tPdu[2];
                }
                else
                {
                    _msgType = SerialConstants.TypeofMessage.RESPONSE_INVALIDCRC;
                }
            } //End of try
            catch (Exception ex)
            {
                Trace.WriteLine("SetValidException:" + ex.Message);
                _msgType = SerialConstants.TypeofMessage.RESPONSE_UNKNOWN;
            } //End of catch
        } //End of function SetValidException

        //SetValidWrite
        private void SetValidWrite()
        {
            //Valid Write Response
            try
            {
                _msgType = SerialConstants.TypeofMessage.RESPONSE_VALIDWRITE;
                // Six bytes: address, function code and the four echoed bytes. The CRC is expected
                // at indices 6 and 7, so a frame shorter than eight bytes throws and ends as
                // RESPONSE_UNKNOWN in the catch.
                _tPdu = new Byte[SerialConstants.MinimumFrameSize + 1];

                for (int i = 0; i < (SerialConstants.MinimumFrameSize + 1); i++)
                {
                    _tPdu[i] = ReadResponseFrame[i];
                }
                _crcBytes = ModbusUtility.CalculateCrc(_tPdu);  //CRC for PDU
                if (_crcBytes[0] == ReadResponseFrame[6] && _crcBytes[1] == ReadResponseFrame[7])//Cross checking CRC for PDU
                {
                    _msgType = SerialConstants.TypeofMessage.RESPONSE_VALIDWRITE;
                    // Drops the slave address, leaving the function code plus the four echoed
                    // bytes.
                    _pdu = new Byte[SerialConstants.MinimumFrameSize];
                    for (int i = 0; i < SerialConstants.MinimumFrameSize; i++)
                    {
                        _pdu[i] = _tPdu[i + 1];
                    }
                }
                else
                {
                    _msgType = SerialConstants.TypeofMessage.RESPONSE_INVALIDCRC;
                }
            } //End of try
            catch (Exception ex)
            {
                Trace.WriteLine("SetValidWrite:" + ex.Message);
                _msgType = SerialConstants.TypeofMessage.RESPONSE_UNKNOWN;
            } //End of catch
        } //End of function SetValidWrite

        //SetValidRead
        private void SetValidRead()
        {
            //Valid Read Response
            int counter = 0;

            try
            {
                _msgType = SerialConstants.TypeofMessage.RESPONSE_VALIDREAD;
                _noofBytes = ReadResponseFrame[2];
                // Byte 2 is the data byte count. _tPdu holds address, function code, count and
                // data; for example, count 4 gives 7 bytes.
                _tPdu = new Byte[_noofBytes + 3];
                _tPdu[0] = _slaveAddress;
                _tPdu[1] = _functionCode;

                //Copy PDU
                for (counter = 2; counter < (ReadResponseFrame[2] + 3); counter++)
                {
                    _tPdu[counter] = ReadResponseFrame[counter];
                }

                // After the copy loop, counter equals count + 3, which is the index of the first
                // CRC byte. For count 4 the CRC sits at indices 7 and 8, so the frame needs 9
                // bytes.
                _crcBytes = ModbusUtility.CalculateCrc(_tPdu);  //CRC for PDU
                if ((_crcBytes[0] == ReadResponseFrame[counter]) && (_crcBytes[1] == ReadResponseFrame[counter + 1])) //Cross checking CRC for PDU
                {
                    _msgType = SerialConstants.TypeofMessage.RESPONSE_VALIDREAD;
                    // Keeps the function code, byte count and data, count + 2 bytes, without the
                    // address.
                    _pdu = new Byte[_noofBytes + 2];
                    for (int i = 0; i < (_noofBytes + 2); i++)
                    {
                        _pdu[i] = _tPdu[i + 1];
                    }
                }
                else
                {
                    _msgType = SerialConstants.TypeofMessage.RESPONSE_INVALIDCRC;
                }
            } //End of try
            catch (IndexOutOfRangeException ex)//Incomplete response data
            {
                // A frame shorter than its byte count announces makes indexing fail, and this is
                // reported as RESPONSE_NOTCOMPLETE rather than unknown.
                System.Diagnostics.Trace.WriteLine("SetValidRead;" + ex.Message);
                _msgType = SerialConstants.TypeofMessage.RESPONSE_NOTCOMPLETE;
            }
            catch (Exception ex)
            {

                System.Diagnostics.Trace.WriteLine("SetValidRead;" + ex.Message);
                _msgType = SerialConstants.TypeofMessage.RESPONSE_UNKNOWN;
            } //End of catch
        } //End of function SetValidRead

        public byte ExceptionCode
        {
            get { return _exceptionCode; }
            set { _exceptionCode = value; }
        }

        public byte FunctionCode
        {
            get { return _functionCode; }
            set { _functionCode = value; }
        }

        public byte SlaveAddress
        {
            get { return _slaveAddress; }
            set { _slaveAddress = value; }
        }
        public SerialConstants.TypeofMessage MsgType
        {
            get { return _msgType; }
            set { _msgType = value; }
        }


        /// <summary>
        /// Rebuilds the address plus _pdu on each access. _pdu is set only by a passed CRC check,
        /// and AddRange throws on null before that.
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
        /// <summary>
        /// _crcBytes is the locally computed CRC, which matches the received bytes when the latest
        /// check passed.
        /// </summary>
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
        /// RemoveAll is given a stateful predicate. Resetting the flag first makes each call strip
        /// only the zeros before the first non-zero byte.
        /// </summary>
        private byte[] PrepareResponseDataRemoveLeadingZeros(byte[] tReadResponseFrame)
        {
            bNoLeadingZeros = false;
            List<byte> responseBytes = new List<byte>(tReadResponseFrame);
            responseBytes.RemoveAll(IsLeadingZero);
            return responseBytes.ToArray();
        }

        /// <summary>
        /// Returns true for zeros until a non-zero byte is seen, then latches and returns false for
        /// every later byte. This relies on RemoveAll testing elements from the front in order.
        /// </summary>
        private bool IsLeadingZero(byte s)
        {
            if (bNoLeadingZeros == false)
            {
                if (s != 0x00)
                {
                    bNoLeadingZeros = true;

                    return false;
                }
                return true;
            }
            return false;
        }

    } //End of class CustomResponse
} //End of namespace DRAVEVIO.COMDTM.MODBUS
