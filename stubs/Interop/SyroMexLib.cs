// Stand-in for the interop assembly SyroMexLib (SyroMex base DTM kernel): the interfaces that
// BaseDtmMainClass lists, with the members that are called or that its explicit implementations need.
namespace SyroMexLib
{
    public interface IBaseDtmControlSupport
    {
        void CloseRequest(string invokeId);
        bool ActiveXControlCloseRequest(string invokeId);
    }

    public interface IBaseDtmEvents
    {
        void OnParameterChanged(string systemTag, string parameter);
    }

    public interface IBaseDtmOnlineDiagnosis
    {
        string Compare();
    }

    public interface IBaseDtmParameter { }
    public interface IBaseFdtEvents { }
    public interface IBaseDtmAuditTrailEvents { }
    public interface IBaseDtm { }
    public interface IBaseDtmActiveXInformation { }
    public interface IBaseDtmApplication { }
    public interface IBaseDtmChannel { }
    public interface IBaseDtmDiagnosis { }
    public interface IBaseDtmDocumentation { }
    public interface IBaseDtmImportExport { }
    public interface IBaseDtmInformation { }
    public interface IBaseDtmOnlineParameter { }
    public interface IStream { }
}
