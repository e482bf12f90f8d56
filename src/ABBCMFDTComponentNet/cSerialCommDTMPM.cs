using System.Globalization;
using DRAVEVIO.COMDTM.MODBUS;
using Jigfdt.Fdt100;
using SyroMexCustomization;

namespace ABBCMFDTComponentNet
{
    /// <summary>
    /// Parameter manager of the Modbus RTU communication DTM: the serial port settings that the channel
    /// opens the port with, and the frame's container of the DTM.
    /// </summary>
    public class cSerialCommDTMPM : IDtmCustomizedParameter
    {
        /// <summary>
        /// Set by cSerialCommDTMMain.Environment.
        /// </summary>
        public IFdtContainer m_Fdt_Container;

        /// <summary>
        /// The defaults apply until changed. All values are strings passed unchanged to
        /// SetConfiguration, and the numeric ones are written in invariant culture so every locale
        /// gives the same text.
        /// </summary>
        public string ComPort = "COM1";
        public string BaudRate = "19200";
        public string Parity = "None";
        public string StopBits = "One";
        public string TimeOut = DTMConstants.TIMEOUT_DEFAULT.ToString(CultureInfo.InvariantCulture);
        public string RetryCount = DTMConstants.RETRY_DEFAULT.ToString(CultureInfo.InvariantCulture);
        public string TransmissionMode = DTMConstants.TWO_WIRE_MODE;
        public string WireSelection = DTMConstants.TWO_WIRE_NONE;
        public string DelayBeforeRtsRelease = DTMConstants.DELAY_DEFAULT.ToString(CultureInfo.InvariantCulture);
        public string DelayAfterRtsEnable = DTMConstants.DELAY_DEFAULT.ToString(CultureInfo.InvariantCulture);
    }
}
