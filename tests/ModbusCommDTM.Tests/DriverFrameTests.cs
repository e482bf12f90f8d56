/*
 * Checks the serial master's frame rules on their own: the Modbus CRC that ModbusUtility computes,
 * its hex formatting, and how CustomResponse.Initialize classifies a reply against the
 * CustomRequest it answers. Frames are written as hex text, turned into bytes by Bytes, and the
 * result is compared through the name of MsgType.
 */
using System;
using System.Linq;
using DRAVEVIO.COMDTM.MODBUS;
using Xunit;

namespace ModbusCommDTM.Tests
{
    /// <summary>The frame rules the serial master rests on: the CRC and the checks of a reply.</summary>
    public class DriverFrameTests
    {
        private static byte[] Bytes(string hex)
        {
            // Splits on single spaces, so the input must be two-digit hex bytes with exactly one
            // space between them; any other spacing makes Convert.ToByte throw.
            return hex.Split(' ').Select(b => Convert.ToByte(b, 16)).ToArray();
        }

        [Fact]
        public void CalculateCrc_OfKnownFrame_IsLowByteFirst()
        {
            Assert.Equal(Bytes("C4 0B"), ModbusUtility.CalculateCrc(Bytes("01 03 00 00 00 02")));
        }

        [Fact]
        public void ByteArrayToString_GivesTwoHexDigitsAByte()
        {
            Assert.Equal("0A64FF", ModbusUtility.ByteArrayToString(Bytes("0A 64 FF")));
        }

        /// <summary>
        /// Replies cover a valid read, a valid write, an exception reply (function 83), a changed
        /// last CRC byte, a reply from slave 2 instead of 1, and a reply cut off after four bytes;
        /// the last two both count as RESPONSE_INVALID.
        /// </summary>
        [Theory]
        [InlineData("03 04 00 00 00 02", "01 03 04 00 00 04 D2 78 AE", "RESPONSE_VALIDREAD")]
        [InlineData("06 04 00 01 04 D2", "01 06 00 01 04 D2 5A 97", "RESPONSE_VALIDWRITE")]
        [InlineData("03 04 00 00 00 02", "01 83 02 C0 F1", "RESPONSE_VALIDEXCEPTION")]
        [InlineData("03 04 00 00 00 02", "01 03 04 00 00 04 D2 78 AF", "RESPONSE_INVALIDCRC")]
        [InlineData("03 04 00 00 00 02", "02 03 04 00 00 04 D2 78 AE", "RESPONSE_INVALID")]
        [InlineData("03 04 00 00 00 02", "01 03 04 00", "RESPONSE_INVALID")]
        public void Initialize_ClassifiesTheReplyToARequest(string request, string reply, string expected)
        {
            CustomResponse response = new CustomResponse();
            response.Initialize(Bytes(reply), new CustomRequest(1, Bytes(request)));
            Assert.Equal(expected, response.MsgType.ToString());
        }
    }
}
