// Stand-in for the FDT 1.2 interop assembly Jigfdt.Fdt100: the members that the DTM and its windows call.
namespace Jigfdt.Fdt100
{
    /// <summary>The DTM as the frame application sees it.</summary>
    public interface IDtm
    {
        bool Environment(string systemTag, IFdtContainer container);
        bool SetLanguage(int languageId);
    }

    /// <summary>A DTM window that the frame hosts.</summary>
    public interface IDtmActiveXControl
    {
        bool Init(string invokeId, string functionCall, IDtm dtm);
        bool PrepareToRelease();
    }

    /// <summary>The frame's container of a DTM.</summary>
    public interface IFdtContainer
    {
    }

    /// <summary>User dialogs shown by the frame (FDTUserMessage XML).</summary>
    public interface IFdtDialog
    {
        bool UserDialog(string systemTag, string userMessage);
    }

    /// <summary>Scan results, reported to the frame.</summary>
    public interface IDtmScanEvents
    {
        void OnScanResponse(string invokeId, string response);
    }
}
