// Stand-ins for the COM type libraries that the SyroMex kernel declarations name (SyroMexCustomization,
// SyroMexCommunication, SyroMexMessageHandler, DRAVEVIOFdtINet, VBRUN, ABBCMFdt100SchemaCache,
// ABBCMResourceServer): the types, with the members that are called.
namespace SyroMexCustomization
{
    public interface IDtmCustomizedFunctions { }
    public interface IDtmCustomizedParameter { }
    public interface IDtmCustomizedTypes { }
}

namespace SyroMexCommunication
{
    public interface Communication { }
}

namespace SyroMexMessageHandler
{
    public interface MessageHandler { }
}

namespace DRAVEVIOFdtINet
{
    /// <summary>Answers of a communication channel to the device DTM that asked (FDT response XML).</summary>
    public interface IFdtCommunicationEvents
    {
        void OnConnectResponse(string invokeId, string response);
        void OnTransactionResponse(string invokeId, string response);
        void OnDisconnectResponse(string invokeId, string response);
    }

    public interface IFdtContainer { }
    public interface IFdtCommunication { }
    public interface IFdtChannelCollection { }
    public interface IFdtActiveX { }
    public interface IFdtBulkData { }
}

namespace VBRUN
{
    public interface PropertyBag { }
}

namespace ABBCMFdt100SchemaCache
{
    public interface SchemaCache { }
}

namespace ABBCMResourceServer
{
    public interface ResourceSvr { }
}
