/*
 * Builds Modbus RTU style request frames (slave address, function byte, payload, then the two CRC
 * bytes from ModbusUtility.CalculateCrc), writes them to a SerialPort, sleeps, and takes whatever
 * bytes the port has buffered as the reply. The main path is ModbusSerialTransport, which wraps
 * the caller's bytes in a CustomRequest and passes it to PortWriteAndRead; that method retries the
 * write and read, lets CustomResponse classify each reply, and acts on its MsgType. The methods
 * marked obsolete build frames themselves, and Modbus2WireRead checks replies through
 * ValidateResponse and VerifyResponseData2. Calls on one instance share the timing fields:
 * intWaitBeforeREAD is reset at the start of each send, while intWaitBeforeBufferRead keeps any
 * increase until a later reply resets it.
 */
using System;
using System.IO.Ports;
using System.Threading;
using System.Globalization;
using System.Diagnostics;
namespace DRAVEVIO.COMDTM.MODBUS
{

    /// <summary>
    /// Each instance keeps its own timing and retry settings; every delay is in milliseconds
    /// because each is passed to Thread.Sleep. The port belongs to the caller: some methods open it
    /// when it is closed, but none closes it.
    /// </summary>
    public class SerialMaster
    {
        /// <summary>
        /// Default and reset value of the buffer polling interval; the obsolete methods also use it
        /// directly as a fixed poll interval, and ModbusCustomReadCommand as the pause after
        /// clearing the buffers.
        /// </summary>
        private const int INITIALWAITBEFOREBUFFERREAD = 20;
        /// <summary>
        /// Starting wait between the end of a write and the first look at the receive buffer; read
        /// and written through TimeOut.
        /// </summary>
        private int intInitialWaitBeforeRead = 50;
        /// <summary>
        /// Working copy of that wait; each send method resets it from intInitialWaitBeforeRead and
        /// then lengthens it on retries, so its value only matters within one call.
        /// </summary>
        private int intWaitBeforeREAD;

        /// <summary>
        /// Interval between BytesToRead samples in PortWriteAndRead; it grows by 10 on each
        /// incomplete reply and keeps that growth across calls until PortWriteAndRead sets it back
        /// to 20 on a valid reply, a final failed attempt or an unhandled type.
        /// </summary>
        private int intWaitBeforeBufferRead = INITIALWAITBEFOREBUFFERREAD;
        /// <summary>
        /// Pause after raising RTS and before writing the frame.
        /// </summary>
        private int intDelayAfterRtsEnable = 20;
        /// <summary>
        /// Retries after the first attempt: the loops run from 0 through this value inclusive, so
        /// the default 3 gives four attempts, 0 gives one, and a negative value gives none.
        /// </summary>
        private int intDefaultRetryCount = 3;
        /// <summary>
        /// Pause between the write and dropping RTS again.
        /// </summary>
        private int intDelayBeforeRTSRelease = 10;
        /// <summary>
        /// Field to hold the TimeOut
        /// </summary>
        public int TimeOut
        {
            // Not a limit on the whole exchange: this value seeds intWaitBeforeREAD, the first
            // sleep after a write, and retries add to it.
            get { return intInitialWaitBeforeRead; }
            set { intInitialWaitBeforeRead = value; }
        }

        /// <summary>
        /// Field to hold the RetryCount
        /// </summary>
        public int MaxRetryCount
        {
            get { return intDefaultRetryCount; }
            set { intDefaultRetryCount = value; }
        }

        /// <summary>
        /// Field to hold the DelayBeforeRTSRelease
        /// </summary>
        public int MaxDelayBeforeRTSRelease
        {
            get { return intDelayBeforeRTSRelease; }
            set { intDelayBeforeRTSRelease = value; }
        }

        /// <summary>
        /// Field to hold the DelayAfterRTSEnable
        /// </summary>
        public int MaxDelayAfterRTSEnable
        {
            get { return intDelayAfterRtsEnable; }
            set { intDelayAfterRtsEnable = value; }
        }

        /// <summary>
        /// Field to hold the Number of ms to wait before reading the port buffer.
        /// </summary>
        public int WaitBeforeBufferRead
        {
            // Writes here change the same interval that PortWriteAndRead later raises by 10 and
            // resets to 20.
            get { return intWaitBeforeBufferRead; }
            set { intWaitBeforeBufferRead = value; }
        }

        /// <summary>
        /// Function Code 7 Send Request
        /// </summary>
        /// <param name="slaveId">Current Slave ID</param>
        /// <param name="port">SerialPort Instance</param>
        /// <returns>Returns the Request</returns>
        public static byte[] ModbusExceptionRequest(byte slaveId, System.IO.Ports.SerialPort port)
        {
            // Sends a fixed four-byte frame for the given slave with no retry; unlike the other
            // senders it neither opens the port nor drives RTS or DTR. With a null port the
            // initial single zero byte is returned unchanged.
            byte[] requestData = new byte[1];
            byte[] requestPDU = new byte[4];
            byte[] data = new byte[2];
            //1.Create PDU; 
            data[0] = slaveId;
            // The CRC covers only the address and function byte, which is everything in the frame
            // before the CRC itself.
            data[1] = SerialConstants.MODBUSEXCEPTIONSTATUS;
            byte[] requestcrc = ModbusUtility.CalculateCrc(data);


            requestPDU[0] = slaveId;
            requestPDU[1] = SerialConstants.MODBUSEXCEPTIONSTATUS;
            // CRC bytes go out in the order CalculateCrc returns them, index 0 first, the same
            // order VerifyResponseData2 expects in replies.
            requestPDU[2] = requestcrc[0];
            requestPDU[3] = requestcrc[1];
            if (port != null)
            {
                port.Write(requestPDU, 0, requestPDU.Length);
                // A flat 100 ms wait; whatever has arrived by then is taken as the whole reply,
                // and an empty array means no answer came in time.
                System.Threading.Thread.Sleep(100);
                requestData = new byte[port.BytesToRead];
                port.Read(requestData, 0, port.BytesToRead);
            }
            return requestData;
        }

        /// <summary>
        /// Sends a custom command to Modbus device
        /// </summary>
        /// <param name="requestBytes">It contains Register address,noofRegs and bytes,datavalues</param>
        /// <param name="port">Serial Port instance</param>
        /// <param name="slaveId">destination slaveId</param>
        /// <returns>It returns the response frame</returns>
        [Obsolete]
        public byte[] ModbusCustomReadCommand(byte[] requestBytes, SerialPort port, short slaveId)
        {
            // Stays a single zero byte when it is returned for null input, a null port or an
            // exception.
            byte[] readResponseFrame = new byte[1];
            byte[] requestFrame = new byte[1];
            byte[] crcData;
            byte[] data = new byte[1];
            Trace.WriteLine("ModbusCustomReadCommand -> Started Executing with slaveId: " + slaveId);
            try
            {
                if (requestBytes != null)
                {
                    // A one-byte request is just a function byte: data becomes {slave, function}
                    // and the frame four bytes, for example {0x11, function, crc0, crc1} for slave
                    // 0x11.
                    if (requestBytes.Length == 1)
                    {
                        data = new byte[requestBytes.Length + 1];
                        requestFrame = new byte[requestBytes.Length + 3];
                    }
                    else
                    {
                        // Otherwise requestBytes[1] is not copied; its slot is taken by the slave
                        // address, so data is as long as requestBytes and the frame two bytes
                        // longer. A six-byte request {function, x, a, b, c, d} gives data {slave,
                        // function, a, b, c, d} and an eight-byte frame with the CRC at indexes 6
                        // and 7.
                        data = new byte[requestBytes.Length];
                        requestFrame = new byte[requestBytes.Length + 2];
                    }

                    requestFrame[0] = data[0] = (byte)slaveId;
                    requestFrame[1] = data[1] = requestBytes[0];

                    // Copying starts at index 2 because indexes 0 and 1 were filled just above.
                    for (int i = 2; i < requestBytes.Length; i++)
                    {
                        requestFrame[i] = data[i] = requestBytes[i];
                    }

                    crcData = ModbusUtility.CalculateCrc(data);

                    // The CRC goes right after the copied bytes: at indexes 2 and 3 in the
                    // one-byte case, otherwise at requestBytes.Length and requestBytes.Length + 1.
                    if (requestBytes.Length == 1)
                    {
                        requestFrame[requestBytes.Length + 1] = crcData[0];
                        requestFrame[requestBytes.Length + 2] = crcData[1];
                    }
                    else
                    {
                        requestFrame[requestBytes.Length] = crcData[0];
                        requestFrame[requestBytes.Length + 1] = crcData[1];
                    }
                    // Reset so a wait lengthened during an earlier call does not carry into this
                    // one.
                    intWaitBeforeREAD = intInitialWaitBeforeRead;
                    Trace.WriteLine("SerialMaster::ModbusCustomReadCommand->TimeOut:" + intInitialWaitBeforeRead);
                    for (int retry = 0; retry <= MaxRetryCount; retry++)
                    {
                        if (port != null)
                        {
                            // Here both lines stay high for the whole exchange, and the port is
                            // used as it is without being opened.
                            port.DtrEnable = true;
                            port.RtsEnable = true;
                            // Clearing both buffers drops leftovers of an earlier reply so they
                            // are not read as this attempt's answer.
                            port.DiscardInBuffer();
                            port.DiscardOutBuffer();
                            Thread.Sleep(INITIALWAITBEFOREBUFFERREAD);

                            port.Write(requestFrame, 0, requestFrame.Length);
                            // One sleep, then everything buffered counts as the reply; this method
                            // does not poll for the end of the frame.
                            Thread.Sleep(intWaitBeforeREAD);
                            readResponseFrame = new byte[port.BytesToRead];
                            Trace.WriteLine("ModbusCustomReadCommand-> Read Value is " + port.BytesToRead.ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat));
                            try
                            {
                                port.Read(readResponseFrame, 0, port.BytesToRead);
                            }
                            catch (Exception ex)
                            {
                                Trace.WriteLine("ModbusCustomReadCommand-> port.BytesToRead Error" + ex.Message);
                            }
                            Trace.WriteLine("ModbusCustomReadCommand-> Length is:" + readResponseFrame.Length);
                            Trace.WriteLine("ModbusCustomReadCommand-> retry is " + retry + " & WaitBeforeREAD is:" + intWaitBeforeREAD);
                            if (ValidateResponse(readResponseFrame))
                            {
                                Trace.WriteLine("ModbusCustomReadCommand-> ValidateResponse is OK");
                                return readResponseFrame;
                            }
                            else if (retry == MaxRetryCount)
                            {
                                Trace.WriteLine("ModbusCustomReadCommand-> reached MAX_RETRY_COUNT limit");
                                // When nothing came back at all, the caller receives a two-byte
                                // array holding the request's slave address and function code.
                                if (readResponseFrame.Length == 0)
                                {
                                    readResponseFrame = new byte[2];
                                    readResponseFrame[0] = requestFrame[0];
                                    readResponseFrame[1] = requestFrame[1];
                                    Trace.WriteLine("ModbusCustomReadCommand->Manipulated Response frame");
                                }
                                return readResponseFrame;

                            }
                        }
                        else
                        {
                            Trace.WriteLine("SerialMaster::ModbusCustomReadCommand: Port is null");
                            return readResponseFrame;
                        }
                    }
                }
                else
                {
                    Trace.WriteLine("SerialMaster::ModbusCustomReadCommand: RequestByte is null");
                    return readResponseFrame;
                }
                Trace.WriteLine("ModbusCustomReadCommand-> returning response data with:" + readResponseFrame[0] + " & " + readResponseFrame[1]);
                return readResponseFrame;

            }
            catch (System.ArgumentNullException ex)
            {
                Trace.WriteLine("ArgumentNullException Error in executing ModbusCustomReadCommand with " + ex.Message);
                return readResponseFrame;
            }
            catch (Exception ex)
            {
                Trace.WriteLine("General Error in executing ModbusCustomReadCommand with " + ex.Message);
                return readResponseFrame;
            }
        }

        /// <summary>
        /// Validates the response
        /// </summary>
		[System.Obsolete("Not implemented, do not use it")]
        private bool ValidateResponse(byte[] ReadResponseFrame)
        {
            throw new Exception("ValidateResponse with one argument is not implemented.");
        }

        /// <summary>
        /// Prepare the CustomRequest Frame and Call Port Write Read 
        /// </summary>
        /// <param name="requestBytes">data of the frame to be sent</param>
        /// <param name="port">Modbus Port</param>
        /// <param name="slaveId">device address</param>
        public byte[] ModbusSerialTransport(byte[] requestBytes, SerialPort port, short slaveId)
        {
            //Hold the response Data
            byte[] readResponseFrame = new byte[1];

            // Returns the frame for the four valid message types, the raw MessageFrame for other
            // types when a PDU was parsed, two zero bytes when none was, and a single zero byte
            // for null input or any exception.
            try
            {
                if (requestBytes == null)
                {
                    // Thrown only to reach the matching catch below, which logs it; the method
                    // then returns the one-byte zero array instead of raising.
                    throw new ArgumentNullException("requestBytes");
                }

                /*Create a custom Read Request */
                CustomRequest objcustomRequest = new CustomRequest(slaveId, requestBytes);
                /*Get the Response Back for the Request */
                CustomResponse objResponse = PortWriteAndRead(objcustomRequest, port);

                // These are the same four types on which PortWriteAndRead stops retrying.
                if (objResponse.MsgType == SerialConstants.TypeofMessage.RESPONSE_VALID || objResponse.MsgType == SerialConstants.TypeofMessage.RESPONSE_VALIDREAD || objResponse.MsgType == SerialConstants.TypeofMessage.RESPONSE_VALIDWRITE || objResponse.MsgType == SerialConstants.TypeofMessage.RESPONSE_VALIDEXCEPTION)
                {
                    return objResponse.PDUwithSlaveAddressAndCRC;
                }
                else
                {
                    Trace.WriteLine("ModbusSerialTransport:Not Valid Type," + objResponse.MsgType);
                    // A reply without a parsed PDU is reported as two zero bytes.
                    if (objResponse.PDU == null)
                    {
                        readResponseFrame = new byte[2];
                        return readResponseFrame;
                    }
                    // Otherwise the caller receives MessageFrame as CustomResponse holds it, even
                    // though its type is not one of the valid ones.
                    readResponseFrame = objResponse.MessageFrame;
                }

            }
            catch (System.ArgumentNullException ex)
            {
                Trace.WriteLine("ModbusSerialTransport:ArgumentNullException" + ex.Message);
            }

            catch (System.ArgumentOutOfRangeException ex)
            {
                Trace.WriteLine("ModbusSerialTransport:ArgumentOutOfRangeException" + ex.Message);
            }
            catch (System.ArgumentException ex)
            {
                Trace.WriteLine("ModbusSerialTransport:ArgumentException" + ex.Message);
            }
            catch (Exception ex)
            {
                Trace.WriteLine("ModbusSerialTransport:Exception" + ex.Message);
            }
            return readResponseFrame;
        }

        /// <summary>
        /// Write and Read the Request and Response Respectively 
        /// </summary>
        /// <param name="objRequest">CustomRequest related to PDUwithslaveAddressandCrc</param>
        /// <param name="port">Port to be used</param>
        /// <returns>The response</returns>
        private CustomResponse PortWriteAndRead(CustomRequest objRequest, SerialPort port)
        {
            byte[] readResponseFrame = new byte[1];
            byte[] currentrequestBytes = new byte[1];
            // Reset per call; the retry loop below then adds to it cumulatively.
            intWaitBeforeREAD = intInitialWaitBeforeRead;

            // One response object is reused by every attempt; Initialize runs again on each reply
            // that has bytes.
            CustomResponse objResponse = new CustomResponse();

            try
            {
                for (int retry = 0; retry <= MaxRetryCount; retry++)
                {
                    if (port != null)
                    {
                        // A closed port is opened here and left open afterwards.
                        if (port.IsOpen == false)
                        {
                            port.Open();
                        }
                        // Clearing both buffers drops late or partial bytes of an earlier attempt
                        // so they are not taken as this attempt's reply.
                        port.DiscardInBuffer();
                        port.DiscardOutBuffer();
                        // RTS is raised and DTR lowered only around the write, then both are
                        // flipped back before waiting for the reply; on adapters that switch a
                        // two-wire line's direction from RTS this keeps the transmitter on only
                        // while sending.
                        port.RtsEnable = true;
                        port.DtrEnable = false;
                        Thread.Sleep(intDelayAfterRtsEnable);
                        byte[] sendData = objRequest.PDUwithSlaveAddressAndCRC;
                        int buffersize = objRequest.PDUwithSlaveAddressAndCRC.Length;
                        port.Write(sendData, 0, buffersize);
                        Thread.Sleep(intDelayBeforeRTSRelease);
                        port.RtsEnable = false;
                        port.DtrEnable = true;
                        // The increase is cumulative across attempts: with TimeOut 50 the four
                        // default attempts wait 50, 60, 80 and 110 ms.
                        intWaitBeforeREAD += retry * 10;
                        Thread.Sleep(intWaitBeforeREAD);
                        // The loop ends once two samples taken one interval apart show the same
                        // count, meaning no byte arrived during that interval; it always sleeps at
                        // least once. Samples 0, 5, 8, 8 end after three sleeps with 8 bytes
                        // buffered.
                        int previousBytesToRead = -1;
                        int currentBytesToRead = port.BytesToRead;
                        uint count = 1;
                        do
                        {
                            previousBytesToRead = currentBytesToRead;
                            Trace.WriteLine("PortWriteRead-> port.BytesToRead is :" + port.BytesToRead + " & Iteration is: " + count);
                            Thread.Sleep(intWaitBeforeBufferRead);
                            count++;
                            currentBytesToRead = port.BytesToRead;
                        } while (currentBytesToRead != previousBytesToRead);
                        // With no bytes nothing is classified; the attempt ends and the next one
                        // resends, and after the last one the loop falls through to return the
                        // unfilled response.
                        if (port.BytesToRead > 0)
                        {
                            readResponseFrame = new Byte[port.BytesToRead];
                            try
                            {
                                port.Read(readResponseFrame, 0, port.BytesToRead);

                            }
                            catch (Exception ex)
                            {
                                Trace.WriteLine("PortWriteRead-> port.BytesToRead Error: " + ex.Message);
                                // A read error ends the call at once, without further retries.
                                return objResponse;
                            }

                            Trace.WriteLine("PortWriteRead-> Data is:" + ByteArrayToString(readResponseFrame));

                            Trace.WriteLine("PortWriteRead-> retry is " + retry + " & WaitBeforeREAD is:" + intWaitBeforeREAD);

                            Trace.WriteLine("PortWriteRead-> WaitBeforeBufferRead: " + WaitBeforeBufferRead);

                            // Initialize compares the reply with the request and sets MsgType,
                            // which decides the branch below.
                            objResponse.Initialize(readResponseFrame, objRequest);

                            Trace.WriteLine("objResponse Initialization done with MsgType:" + objResponse.MsgType);
                            // Failed CRC, invalid, unknown or unclassified replies are retried by
                            // resending the request, until the last attempt.
                            if (objResponse.MsgType == SerialConstants.TypeofMessage.RESPONSE_INVALID || objResponse.MsgType == SerialConstants.TypeofMessage.RESPONSE_INVALIDCRC || objResponse.MsgType == SerialConstants.TypeofMessage.RESPONSE_UNKNOWN || objResponse.MsgType == SerialConstants.TypeofMessage.INITIAL)
                            {
                                if (retry != MaxRetryCount)
                                {
                                    continue;
                                }
                                Trace.WriteLine("PortWriteRead-> reached MAX_RETRY_COUNT limit");
                                // This length test is on the local one-byte array, so on the last
                                // failed attempt the request's slave address and function code are
                                // always copied into the response.
                                if (currentrequestBytes.Length <= 5)
                                {
                                    objResponse.SlaveAddress = objRequest.SlaveAddress;
                                    objResponse.FunctionCode = objRequest.FunctionCode;
                                    Trace.WriteLine("PortWriteRead->Manipulated Response frame");
                                }
                                WaitBeforeBufferRead = INITIALWAITBEFOREBUFFERREAD;
                                return objResponse;

                            }
                            else if (objResponse.MsgType == SerialConstants.TypeofMessage.RESPONSE_VALID || objResponse.MsgType == SerialConstants.TypeofMessage.RESPONSE_VALIDREAD || objResponse.MsgType == SerialConstants.TypeofMessage.RESPONSE_VALIDWRITE || objResponse.MsgType == SerialConstants.TypeofMessage.RESPONSE_VALIDEXCEPTION)
                            {
                                // Reset on success so the next call starts polling at 20 ms again.
                                WaitBeforeBufferRead = INITIALWAITBEFOREBUFFERREAD;
                                return objResponse;
                            }
                            else if (objResponse.MsgType == SerialConstants.TypeofMessage.RESPONSE_NOTCOMPLETE)
                            {
                                // On an incomplete reply the next attempt resends the request
                                // after clearing the buffers and samples further apart: 20, then
                                // 30, then 40 ms. If the final attempt is incomplete the loop ends
                                // with the raised interval still in place for the next call.
                                WaitBeforeBufferRead = WaitBeforeBufferRead + 10;
                                Trace.WriteLine("PortWriteRead: WaitBeforeBufferRead = " + WaitBeforeBufferRead);
                            }
                            else
                            {

                                // Any other type is retried with the interval reset; after the
                                // last attempt the loop falls through.
                                WaitBeforeBufferRead = INITIALWAITBEFOREBUFFERREAD;
                                Trace.WriteLine("PortWriteRead:Response Type not handled");
                            }
                        }

                    }
                    else
                    {
                        // A null port ends the call at once with the unfilled response.
                        Trace.WriteLine("SerialMaster::PortWriteRead: Port is null");
                        return objResponse;
                    }
                }
                // Reached when the last attempt got no bytes, an incomplete reply or an unhandled
                // type.
                return objResponse;
            }
            catch (Exception ex)
            {
                // Exceptions from Open, Write or Initialize end the call with the response as far
                // as it was filled.
                Trace.WriteLine("SerialMaster::PortWriteRead:" + ex.Message);
                return objResponse;
            }
        }


        /// <summary>
        /// Write and Read the Request and Response Respectively 
        /// </summary>
        /// <param name="objRequest">CustomRequest related to PDUwithslaveAddressandCrc</param>
        /// <param name="port">Port to be used</param>
        /// <returns>A byte array containg the response </returns>
        [Obsolete]
        private byte[] PortWriteRead(CustomRequest objRequest, SerialPort port)
        {
            // Byte-array form of PortWriteAndRead: it polls at a fixed 20 ms, reads even when
            // nothing arrived, builds a fresh CustomResponse per attempt and retries only invalid
            // and bad-CRC replies.
            byte[] readResponseFrame = new byte[1];
            // Holds one zero byte, the value returned for a null port, a read error or any
            // exception.
            byte[] currentrequestBytes = new byte[1];
            intWaitBeforeREAD = intInitialWaitBeforeRead;

            try
            {
                for (int retry = 0; retry <= MaxRetryCount; retry++)
                {
                    if (port != null)
                    {
                        if (port.IsOpen == false)
                        {
                            port.Open();
                        }
                        port.DiscardInBuffer();
                        port.DiscardOutBuffer();
                        port.RtsEnable = true;
                        port.DtrEnable = false;
                        Thread.Sleep(intDelayAfterRtsEnable);
                        byte[] sendData = objRequest.PDUwithSlaveAddressAndCRC;
                        int buffersize = objRequest.PDUwithSlaveAddressAndCRC.Length;
                        port.Write(sendData, 0, buffersize);
                        Thread.Sleep(intDelayBeforeRTSRelease);
                        port.RtsEnable = false;
                        port.DtrEnable = true;
                        // Cumulative as in PortWriteAndRead: 50, 60, 80, 110 ms with the defaults.
                        intWaitBeforeREAD += (retry * 10);
                        Thread.Sleep(intWaitBeforeREAD);
                        int previousBytesToRead = -1;
                        int currentBytesToRead = port.BytesToRead;
                        uint count = 1;
                        do
                        {
                            previousBytesToRead = currentBytesToRead;
                            Trace.WriteLine("PortWriteRead-> port.BytesToRead is :" + port.BytesToRead + " & Iteration is: " + count);
                            // Fixed interval; WaitBeforeBufferRead has no effect here.
                            Thread.Sleep(INITIALWAITBEFOREBUFFERREAD);
                            count++;
                            currentBytesToRead = port.BytesToRead;
                        } while (currentBytesToRead != previousBytesToRead);
                        // May be empty when nothing arrived; Initialize then receives a
                        // zero-length array.
                        readResponseFrame = new Byte[port.BytesToRead];
                        try
                        {
                            port.Read(readResponseFrame, 0, port.BytesToRead);

                        }
                        catch (Exception ex)
                        {
                            Trace.WriteLine("PortWriteRead-> port.BytesToRead Error" + ex.Message);
                            return currentrequestBytes;
                        }

                        Trace.WriteLine("PortWriteRead-> Data is:" + ByteArrayToString(readResponseFrame));

                        Trace.WriteLine("PortWriteRead-> retry is " + retry + " & WaitBeforeREAD is:" + intWaitBeforeREAD);

                        CustomResponse objResponse = new CustomResponse();

                        objResponse.Initialize(readResponseFrame, objRequest);

                        Trace.WriteLine("objResponse Initialization done with MsgType:" + objResponse.MsgType);
                        if (objResponse.MsgType == SerialConstants.TypeofMessage.RESPONSE_INVALID || objResponse.MsgType == SerialConstants.TypeofMessage.RESPONSE_INVALIDCRC)
                        {
                            if (retry != MaxRetryCount)
                            {
                                continue;
                            }
                            Trace.WriteLine("PortWriteRead-> reached MAX_RETRY_COUNT limit");
                            // On the last failed attempt the caller receives two bytes: the
                            // request's slave address and function code.
                            if (currentrequestBytes.Length <= 5)
                            {
                                currentrequestBytes = new byte[2];
                                currentrequestBytes[0] = objRequest.SlaveAddress;
                                currentrequestBytes[1] = objRequest.FunctionCode;
                                Trace.WriteLine("PortWriteRead->Manipulated Response frame");
                            }
                            return currentrequestBytes;

                        }
                        else if (objResponse.MsgType == SerialConstants.TypeofMessage.RESPONSE_VALID || objResponse.MsgType == SerialConstants.TypeofMessage.RESPONSE_VALIDREAD || objResponse.MsgType == SerialConstants.TypeofMessage.RESPONSE_VALIDWRITE || objResponse.MsgType == SerialConstants.TypeofMessage.RESPONSE_VALIDEXCEPTION)
                        {
                            Trace.WriteLine("PortWriteRead: Response Type Valid: " + objResponse.MsgType);
                            return objResponse.PDUwithSlaveAddressAndCRC;
                        }
                        else
                        {
                            Trace.WriteLine("PortWriteRead:Response Type not handled");
                            // Any other type, an incomplete reply included, throws; the catch
                            // below turns that into the one-byte zero array without another
                            // attempt.
                            throw new System.ArgumentException("Response Type not handled");
                        }

                    }
                    else
                    {
                        Trace.WriteLine("SerialMaster::PortWriteRead: Port is null");
                        return currentrequestBytes;
                    }
                }
                return currentrequestBytes;
            }
            catch (Exception ex)
            {
                Trace.WriteLine("SerialMaster::PortWriteRead:" + ex.Message);
                return currentrequestBytes;
            }
        }
        /// <summary>
        /// Send command and Read response.
        /// </summary>
        /// <param name="requestBytes">Command to be executed</param>
        /// <param name="port">SerialPort instance</param>
        /// <param name="slaveId">Slave address of the device</param>
        /// <returns>Retrived data</returns>
        [Obsolete]
        public byte[] Modbus2WireRead(byte[] requestBytes, SerialPort port, short slaveId)
        {
            // Sends the same frame layout as ModbusCustomReadCommand with the RTS and DTR
            // switching and end-of-frame polling of PortWriteAndRead, but checks each reply itself
            // through ValidateResponse.
            byte[] readResponseFrame = new byte[1];
            byte[] requestFrame = new byte[1];
            byte[] crcData;
            byte[] data = new byte[1];
            Trace.WriteLine("Modbus2WireRead -> Started Executing with slaveId: " + slaveId);
            try
            {
                if (requestBytes != null)
                {
                    // Same layout rules as ModbusCustomReadCommand: a one-byte request gets a
                    // four-byte frame, otherwise requestBytes[1] is replaced by the slave address.
                    if (requestBytes.Length == 1)
                    {
                        data = new byte[requestBytes.Length + 1];
                        requestFrame = new byte[requestBytes.Length + 3];
                    }
                    else
                    {
                        data = new byte[requestBytes.Length];
                        requestFrame = new byte[requestBytes.Length + 2];
                    }

                    requestFrame[0] = data[0] = (byte)slaveId;
                    requestFrame[1] = data[1] = requestBytes[0];

                    for (int i = 2; i < requestBytes.Length; i++)
                    {
                        requestFrame[i] = data[i] = requestBytes[i];
                    }

                    crcData = ModbusUtility.CalculateCrc(data);

                    if (requestBytes.Length == 1)
                    {
                        requestFrame[requestBytes.Length + 1] = crcData[0];
                        requestFrame[requestBytes.Length + 2] = crcData[1];
                    }
                    else
                    {
                        requestFrame[requestBytes.Length] = crcData[0];
                        requestFrame[requestBytes.Length + 1] = crcData[1];
                    }
                    // Retries add nothing here; instead ValidateResponse adds 10 ms per failed
                    // check, so with TimeOut 50 the attempts wait 50, 60, 70 and 80 ms.
                    intWaitBeforeREAD = intInitialWaitBeforeRead;
                    for (int retry = 0; retry <= MaxRetryCount; retry++)
                    {
                        if (port != null)
                        {
                            if (port.IsOpen == false)
                            {
                                port.Open();
                            }
                            port.DiscardInBuffer();
                            port.DiscardOutBuffer();
                            port.RtsEnable = true;
                            port.DtrEnable = false;
                            Thread.Sleep(intDelayAfterRtsEnable);
                            port.Write(requestFrame, 0, requestFrame.Length);
                            Thread.Sleep(intDelayBeforeRTSRelease);
                            port.RtsEnable = false;
                            port.DtrEnable = true;
                            Thread.Sleep(intWaitBeforeREAD);
                            int previousBytesToRead = -1;
                            int currentBytesToRead = port.BytesToRead;
                            uint count = 1;
                            do
                            {
                                previousBytesToRead = currentBytesToRead;
                                Trace.WriteLine("Modbus2WireRead-> port.BytesToRead is :" + port.BytesToRead + " & Iteration is: " + count);
                                // Fixed 20 ms poll interval regardless of WaitBeforeBufferRead.
                                Thread.Sleep(INITIALWAITBEFOREBUFFERREAD);
                                count++;
                                currentBytesToRead = port.BytesToRead;
                            } while (currentBytesToRead != previousBytesToRead);
                            readResponseFrame = new byte[port.BytesToRead];
                            Trace.WriteLine("Modbus2WireRead-> Read Value is " + port.BytesToRead.ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat));
                            try
                            {
                                port.Read(readResponseFrame, 0, port.BytesToRead);
                            }
                            catch (Exception ex)
                            {
                                // A read error is only logged; the attempt continues with a
                                // zero-filled array of the expected size.
                                Trace.WriteLine("ModbusCustomReadCommand-> port.BytesToRead Error" + ex.Message);
                            }
                            Trace.WriteLine("Modbus2WireRead-> Received Data from port is:" + ByteArrayToString(readResponseFrame));


                            Trace.WriteLine("Modbus2WireRead-> retry is " + retry + " & WaitBeforeREAD is:" + intWaitBeforeREAD);
                            byte[] rectifiedFrame = new byte[0];
                            // Valid replies come back trimmed of trailing bytes, but if the
                            // trimmed frame is shorter than SerialConstants.MinimumFrameSize the
                            // frame as received is returned instead.
                            if (ValidateResponse(readResponseFrame, ref rectifiedFrame))
                            {
                                Trace.WriteLine("Modbus2WireRead-> ValidateResponse is OK");
                                if (rectifiedFrame.Length >= SerialConstants.MinimumFrameSize)
                                {
                                    return rectifiedFrame;
                                }
                                else
                                {
                                    return readResponseFrame;
                                }
                            }
                            else if (retry == MaxRetryCount)
                            {
                                Trace.WriteLine("Modbus2WireRead-> reached MAX_RETRY_COUNT limit");
                                // On the last attempt an empty reply becomes the request's slave
                                // address and function code; any other invalid bytes are returned
                                // as received.
                                if (readResponseFrame.Length == 0)
                                {
                                    readResponseFrame = new byte[2];
                                    readResponseFrame[0] = requestFrame[0];
                                    readResponseFrame[1] = requestFrame[1];
                                    Trace.WriteLine("Modbus2WireRead->Manipulated Response frame");
                                }
                                return readResponseFrame;

                            }
                        }
                        else
                        {
                            Trace.WriteLine("SerialMaster::Modbus2WireRead: Port is null");
                            return readResponseFrame;
                        }
                    }
                }
                else
                {
                    Trace.WriteLine("SerialMaster::Modbus2WireRead: RequestByte is null");
                    return readResponseFrame;
                }
                Trace.WriteLine("SerialMaster::Modbus2WireRead-> returning response data with:" + readResponseFrame[0] + " & " + readResponseFrame[1]);
                return readResponseFrame;

            }
            catch (System.ArgumentNullException ex)
            {
                Trace.WriteLine("ArgumentNullException Error in executing ModbusCustomReadCommand with " + ex.Message);
                return readResponseFrame;
            }
            catch (Exception ex)
            {
                Trace.WriteLine("SerialMaster::Modbus2WireRead:Error in executing with " + ex.Message);
                return readResponseFrame;
            }
        }

        /// <summary>
        /// Frames of two bytes or fewer cannot hold address, function and a third byte, so they
        /// fail without parsing. Each failure adds 10 ms to intWaitBeforeREAD, which lengthens the
        /// next attempt's sleep in Modbus2WireRead, and a success restores it to TimeOut.
        /// </summary>
        private bool ValidateResponse(byte[] readframe, ref byte[] rectifiedResponseFrame)
        {

            if (readframe.Length <= 2)
            {
                intWaitBeforeREAD += 10;
                Trace.WriteLine("ValidateResponse-> WaitBeforeREAD: " + intWaitBeforeREAD);
                return false;
            }
            byte[] tempResponseFrame = new byte[0];
            if (VerifyResponseData2(readframe, ref tempResponseFrame))
            {
                intWaitBeforeREAD = intInitialWaitBeforeRead;
                Trace.WriteLine("ValidateResponse-> WaitBeforeREAD: " + intWaitBeforeREAD);

                // The caller receives its own copy of the trimmed frame.
                rectifiedResponseFrame = (byte[])tempResponseFrame.Clone();
                return true;
            }
            intWaitBeforeREAD += 10;
            Trace.WriteLine("ValidateResponse-> WaitBeforeREAD: " + intWaitBeforeREAD);
            return false;
        }

        /// <summary>
        /// Checks a reply by the byte count it carries rather than by its length, so bytes after
        /// the CRC are tolerated and cut off. Function codes below SerialConstants.MODBUSERROR are
        /// read as slave, function, count, that many data bytes, then CRC; others as a five-byte
        /// exception reply of slave, function, code and CRC. A frame too short for its count ends
        /// in IndexOutOfRangeException, caught below as false.
        /// </summary>
        private bool VerifyResponseData2(byte[] readframe, ref byte[] rectifiedFrame)
        {
            try
            {
                byte functionCode = readframe[1];
                int noofBytes = readframe[2];
                Trace.WriteLine("VerifyResponseData2-> noofBytes: " + noofBytes);
                byte[] crc;
                byte[] tempResponseFrame;
                if (functionCode < SerialConstants.MODBUSERROR)
                {

                    // For a count of 4 this is seven bytes; the CRC is expected at readframe[7]
                    // and [8] and the trimmed frame is nine bytes, so an eleven-byte read loses
                    // its last two bytes.
                    tempResponseFrame = new byte[3 + noofBytes];
                    tempResponseFrame[0] = readframe[0];
                    tempResponseFrame[1] = readframe[1];
                    tempResponseFrame[2] = readframe[2];
                    for (int i = 1; i <= noofBytes; i++)
                    {
                        Trace.WriteLine("VerifyResponseData2-> Counter: " + i);
                        if (readframe.Length >= i + 2)
                        {
                            tempResponseFrame[i + 2] = readframe[i + 2];
                        }
                        else
                        {
                            throw new IndexOutOfRangeException("Mismatch in numBytes");
                        }
                    }
                    crc = ModbusUtility.CalculateCrc(tempResponseFrame);
                    if (readframe.Length >= (noofBytes) + 4)
                    {
                        // The lower index must hold crc[0], the same byte order used when sending.
                        if (readframe[3 + noofBytes + 1] == crc[1] && (readframe[3 + noofBytes]) == crc[0])
                        {
                            Trace.WriteLine("VerifyResponseData2-> ReadFrameSize: " + readframe.Length);
                            Array.Resize(ref rectifiedFrame, noofBytes + 5);
                            Array.Copy(readframe, rectifiedFrame, noofBytes + 5);
                            Trace.WriteLine("VerifyResponseData2-> rectifiedFrameSize: " + (noofBytes + 5));

                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    throw new IndexOutOfRangeException("retrived data is not sufficient (readframe.Length)= " + readframe.Length);
                }
                else
                {
                    // Exception replies carry one code byte after the function, so only three
                    // bytes are covered by the CRC.
                    tempResponseFrame = new byte[3];
                    tempResponseFrame[0] = readframe[0];
                    tempResponseFrame[1] = readframe[1];
                    tempResponseFrame[2] = readframe[2];
                    crc = ModbusUtility.CalculateCrc(tempResponseFrame);

                    // Needs at least five bytes; a shorter frame throws here and yields false.
                    if (readframe[4] == crc[1] && readframe[3] == crc[0])
                    {
                        Array.Resize(ref rectifiedFrame, 5);
                        Array.Copy(readframe, rectifiedFrame, 5);
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            catch (IndexOutOfRangeException ex)
            {
                Trace.WriteLine("ValidateResponse2-> IndexOutOfRangeException: " + ex.Message);
                return false;
            }
            catch (Exception ex)
            {
                Trace.WriteLine("ValidateResponse2-> Exception: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Accepts a frame whose last two bytes are the CRC of everything before them; failing
        /// that, it takes the count at index 2 and looks for the CRC just after noofBytes + 3
        /// bytes, which also accepts frames with trailing bytes. Any exception, such as a frame
        /// shorter than its count claims, gives false.
        /// </summary>
        private static bool VerifyResponseData(byte[] ReadResponseFrame)
        {
            try
            {
                Trace.WriteLine("VerifyResponseData->ReadResponseFrame.Length = " + ReadResponseFrame.Length);
                // A frame shorter than two bytes gives a negative size here, which throws and ends
                // in false.
                byte[] tempResponseFrame = new byte[ReadResponseFrame.Length - 2];
                for (int i = 0; i < ReadResponseFrame.Length - 2; i++)
                {
                    tempResponseFrame[i] = ReadResponseFrame[i];
                }
                byte[] crc = ModbusUtility.CalculateCrc(tempResponseFrame);
                if (ReadResponseFrame[ReadResponseFrame.Length - 1] == crc[1] && ReadResponseFrame[ReadResponseFrame.Length - 2] == crc[0])
                {
                    return true;
                }
                Trace.WriteLine("PrepareResponseDataRemoveTrailingBytes->ReadResponseFrame.Length = " + ReadResponseFrame.Length);
                int i1;
                byte noofBytes = ReadResponseFrame[2];
                byte[] rectifiedResponseFrame = new byte[noofBytes + 3];
                for (i1 = 0; i1 < rectifiedResponseFrame.Length; i1++)
                {
                    rectifiedResponseFrame[i1] = ReadResponseFrame[i1];
                }
                byte[] rectifiedCrc = ModbusUtility.CalculateCrc(rectifiedResponseFrame);
                // After the copy loop i1 equals noofBytes + 3, so the CRC is expected at that
                // index and the next.
                if (ReadResponseFrame[i1 + 1] == rectifiedCrc[1] && ReadResponseFrame[i1] == rectifiedCrc[0])
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("VerifyResponseData Exception: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Check whether the device is connected to PC or not.
        /// </summary>
        /// <param name="requestBytes">The packet to be sent to device.</param>
        /// <param name="port">SerialPor instance</param>
        /// <returns>True if device is connected</returns>
        [Obsolete]
        public bool Modbus2WireConnectRequest(byte[] requestBytes, SerialPort port)
        {
            // Addresses slave 1; only more than three bytes counts as connected, so the two-byte
            // request echo returned after all retries fail, or the one-byte zero from an error,
            // gives false.
            byte[] readBuffer = Modbus2WireRead(requestBytes, port, 1);
            if (readBuffer.Length > 3)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// This Method sends few commands which return response with Register read Function Code Eg: Read comand, Startup command etc..
        /// </summary>
        /// <param name="requestBytes">Contains RegisterAddress, noofRegisters to be excuted.</param>
        /// <param name="port">Serial port to which the command is to be excuted</param>
        /// <param name="slaveId">Deivce Spcific address</param>
        /// <returns>Returns the response</returns>
        [Obsolete]
        public static byte[] ReadRegisters(byte[] requestBytes, SerialPort port, short slaveId)
        {
            // Sends once with no retry, does not open the port or touch RTS and DTR, and waits a
            // flat 100 ms. The frame follows the other senders' layout without the one-byte case;
            // only ArgumentNullException is caught here, so other errors from the port reach the
            // caller.
            byte[] readResponseFrame = new byte[1];
            byte[] sendCommandByte;
            byte[] data;
            try
            {
                if (requestBytes != null)
                {
                    sendCommandByte = new byte[requestBytes.Length + 2];
                    data = new byte[requestBytes.Length];
                    if (requestBytes != null)
                    {
                        sendCommandByte[0] = data[0] = (byte)slaveId;
                        sendCommandByte[1] = data[1] = requestBytes[0];
                        for (int i = 2; i < requestBytes.Length; i++)
                        {
                            sendCommandByte[i] = data[i] = requestBytes[i];
                        }
                        byte[] crc = ModbusUtility.CalculateCrc(data);
                        sendCommandByte[requestBytes.Length] = crc[0];
                        sendCommandByte[requestBytes.Length + 1] = crc[1];
                        if (port != null)
                        {
                            port.Write(sendCommandByte, 0, sendCommandByte.Length);
                            Thread.Sleep(100);
                            readResponseFrame = new byte[port.BytesToRead];
                            port.Read(readResponseFrame, 0, port.BytesToRead);
                        }
                        else
                        {
                            // Thrown to reach the catch below, which logs it and returns one zero
                            // byte.
                            throw new ArgumentNullException("port");
                        }
                    }
                }
                return readResponseFrame;
            }
            catch (ArgumentNullException ex)
            {
                Trace.WriteLine("SerialMaster-ReadRegister: Port not set->" + ex.Message);
                return readResponseFrame;
            }
        }
        /// <summary>
        /// Renders bytes as uppercase hex, two digits each with no separators, for trace output:
        /// {0x01, 0xAB, 0x0F} gives "01AB0F", and an empty array gives an empty string.
        /// </summary>
        private string ByteArrayToString(byte[] tReadResponseFrame)
        {
            string tStr1;
            string tReadResponse = "";
            if (tReadResponseFrame.Length == 0)
            {
                tReadResponse = "";
                return tReadResponse;
            }

            for (int i = 0; i < tReadResponseFrame.Length; i++)
            {
                tStr1 = tReadResponseFrame[i].ToString("X", CultureInfo.InvariantCulture);
                // Values below 0x10 format as a single digit, so they are padded to keep every
                // byte two characters wide.
                if (tStr1.Length == 1)
                {
                    tStr1 = "0" + tStr1;
                }
                tReadResponse = tReadResponse + tStr1;

            }

            return tReadResponse;
        }

    }
}
