// Stand-in for the SyroMex base DTM kernel (SyroMex.BaseDtmMainClass, a COM object that cannot be created
// here): it keeps what the DTM hands it in Initialize, returns the parameter manager, and passes the
// windows' close requests to the frame. The kernel's other jobs are not used by this DTM.
using System;
using DRAVEVIOFdtINet;
using SyroMex;
using SyroMexCommunication;
using SyroMexCustomization;
using SyroMexLib;
using VBRUN;

namespace ModbusFrame
{
    public class BaseDtmKernel : BaseDtmMain, IBaseDtmControlSupport
    {
        private readonly Action<string> closeWindow;
        private IDtmCustomizedParameter parameterManager;

        public BaseDtmKernel(Action<string> closeWindow)
        {
            this.closeWindow = closeWindow;
        }

        public IDtmCustomizedParameter ParameterManager
        {
            get { return parameterManager; }
        }

        public object Initialize(ref IDtmCustomizedFunctions objFunctionManager, ref IDtmCustomizedParameter objParameterManager, ref IDtmCustomizedTypes objTypeManager, ref Communication[] objCommunicationManager, ref IFdtCommunicationEvents objCommunicationEvents)
        {
            parameterManager = objParameterManager;
            return true;
        }

        public void CloseRequest(string invokeId)
        {
            closeWindow(invokeId);
        }

        public bool ActiveXControlCloseRequest(string invokeId)
        {
            return true;
        }

        public void ReadDtmProperties(ref PropertyBag PropBag) { }
        public void WriteDtmProperties(ref PropertyBag PropBag) { }
        public bool ReleaseAction(object vAttribute) { return false; }
        public bool OnAuditTrailEventAction(ref object[] sAttribute) { return false; }
        public bool OnChannelFunctionChangedAction(ref object[] sAttribute) { return false; }
        public bool OnDownloadFinishedAction(ref object[] objAttribute) { return false; }
        public bool OnErrorMessageAction(ref object[] sAttribute) { return false; }
        public bool OnInvokedFunctionFinishedAction(ref object[] objAttribute) { return false; }
        public bool OnOnlineStateChangedAction(ref object[] objAttribute) { return false; }
        public bool OnParameterChangedAction(ref object[] sAttribute) { return false; }
        public bool OnPrintAction(ref object[] sAttribute) { return false; }
        public bool OnProgressAction(ref object[] objAttribute) { return false; }
        public bool OnScanResponseAction(ref object[] sAttribute) { return false; }
        public bool OnUploadFinishedAction(ref object[] objAttribute) { return false; }
        public void set_Version(ref string p0) { }
        public string get_Version() { return string.Empty; }
        public bool OnPreparedToReleaseAction(ref object[] sAttribute) { return false; }
    }
}
