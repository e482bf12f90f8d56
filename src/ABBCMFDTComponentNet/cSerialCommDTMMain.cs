using System.IO;
using Jigfdt.Fdt100;
using SyroMex;
using SyroMexCommunication;
using SyroMexCustomization;

namespace ABBCMFDTComponentNet
{
    /// <summary>
    /// The Modbus RTU communication DTM, as the FDT frame application loads it. It sits on the SyroMex
    /// base DTM kernel, to which it hands its parameter manager, and owns the communication channel.
    /// </summary>
    public class cSerialCommDTMMain : IDtm
    {
        public string systemTag;
        /// <summary>
        /// The folder of this assembly.
        /// </summary>
        public string g_AppPath = Path.GetDirectoryName(typeof(cSerialCommDTMMain).Assembly.Location);
        /// <summary>
        /// Language id 1033 (English, United States) until SetLanguage is called.
        /// </summary>
        public long g_Language = 1033;
        public cSerialCommDTMChannel objChannelforCtrls;
        public BaseDtmMain DtmKernel;

        private readonly cSerialCommDTMPM m_objParameterManager = new cSerialCommDTMPM();

        /// <param name="dtmKernel">the base DTM kernel (the COM object SyroMex.BaseDtmMainClass), handed in by the host</param>
        public cSerialCommDTMMain(BaseDtmMain dtmKernel)
        {
            DtmKernel = dtmKernel;
            // The channel shares the parameter manager with the kernel, so the port opens with the
            // settings held there.
            objChannelforCtrls = new cSerialCommDTMChannel(this, m_objParameterManager);

            IDtmCustomizedFunctions objFunctionManager = null;
            IDtmCustomizedParameter objParameterManager = m_objParameterManager;
            IDtmCustomizedTypes objTypeManager = null;
            Communication[] objCommunicationManager = null;
            DRAVEVIOFdtINet.IFdtCommunicationEvents objCommunicationEvents = null;
            // Only the parameter manager is handed over; the other managers go as null. Because of
            // ref, the kernel may replace any of them.
            DtmKernel.Initialize(ref objFunctionManager, ref objParameterManager, ref objTypeManager, ref objCommunicationManager, ref objCommunicationEvents);
        }

        public bool Environment(string systemTag, IFdtContainer container)
        {
            // The channel passes this tag with its live-list requests.
            this.systemTag = systemTag;
            m_objParameterManager.m_Fdt_Container = container;
            return true;
        }

        public bool SetLanguage(int languageId)
        {
            // No check is made, and the method always returns true.
            g_Language = languageId;
            return true;
        }
    }
}
