/*
 * Declares the managed face of a COM class whose members are all extern with
 * MethodImplOptions.InternalCall, so no method body runs in .NET. The runtime hands each call to
 * the COM object that ComImport creates from the class Guid. BaseDtmMainClass has no fields, so
 * any state, such as the parameter manager or the Version string, lives in that COM object and is
 * fetched again on every call. Arguments cross the boundary with strings as BSTR, object
 * parameters as VARIANT and interface parameters as COM pointers. Where a method is not marked
 * PreserveSig, a failing HRESULT from the COM side surfaces as an exception.
 */
namespace SyroMex
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using VBRUN;
    using DRAVEVIOFdtINet;
    using SyroMexCommunication;
    using SyroMexCustomization;
    using SyroMexMessageHandler;
    using SyroMexLib;

    /// <summary>
    /// ClassInterfaceType.None stops the runtime from generating a class interface, so COM clients
    /// reach the object only through the interfaces listed below. ComSourceInterfaces names
    /// __BaseDtmMain as its outgoing event interface, and the Guid here is the class identifier
    /// used when the object is created.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces(typeof(__BaseDtmMain))]
    [Guid("05AF2E1E-8B31-11D5-8D55-00C04F56B929")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ComImport]
    public class BaseDtmMainClass : _BaseDtmMain,
                                    BaseDtmMain,
                                    __BaseDtmMain_Event,
                                    IBaseDtmParameter,
                                    IBaseFdtEvents,
                                    IBaseDtmEvents,
                                    IBaseDtmAuditTrailEvents,
                                    IBaseDtmControlSupport,
                                    IBaseDtm,
                                    IBaseDtmActiveXInformation,
                                    IBaseDtmApplication,
                                    IBaseDtmChannel,
                                    IBaseDtmDiagnosis,
                                    IBaseDtmDocumentation,
                                    IBaseDtmImportExport,
                                    IBaseDtmInformation,
                                    IBaseDtmOnlineDiagnosis,
                                    IBaseDtmOnlineParameter
    {
        /// <summary>
        /// Get-only property read through dispatch id 0x68030004; it returns the same
        /// IDtmCustomizedParameter type that Initialize takes by reference, and each read calls
        /// into the COM object rather than a managed field.
        /// </summary>
        [DispId(0x68030004)]
        public virtual extern IDtmCustomizedParameter ParameterManager { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        /// <summary>
        /// Every argument is marked In and Out and passed by reference, so the COM side sees the
        /// caller's values and may replace any of them. After the call the caller's variables,
        /// including the Communication[] array reference, can point to different objects, which is
        /// why each argument must be an assignable variable rather than an expression. The result
        /// is a VARIANT unboxed to object, so its runtime type is whatever the COM side stores.
        /// </summary>
        [DispId(0x60030009)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object Initialize(
            [In, Out, MarshalAs(UnmanagedType.Interface)] ref IDtmCustomizedFunctions objFunctionManager,
            [In, Out, MarshalAs(UnmanagedType.Interface)] ref IDtmCustomizedParameter objParameterManager,
            [In, Out, MarshalAs(UnmanagedType.Interface)] ref IDtmCustomizedTypes objTypeManager,
            [In, Out] ref Communication[] objCommunicationManager,
            [In, Out, MarshalAs(UnmanagedType.Interface)] ref IFdtCommunicationEvents objCommunicationEvents);

        /// <summary>
        /// ReadDtmProperties and WriteDtmProperties both take the PropertyBag by reference, so the
        /// COM side may swap the bag the caller holds; neither returns a status value.
        /// </summary>
        [DispId(0x60030010)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void ReadDtmProperties([In, Out, MarshalAs(UnmanagedType.Interface)] ref PropertyBag PropBag);

        [DispId(0x60030011)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void WriteDtmProperties([In, Out, MarshalAs(UnmanagedType.Interface)] ref PropertyBag PropBag);

        /// <summary>
        /// The single argument is marshalled as a VARIANT, so any boxed value or null can be
        /// passed; the bool result is marshalled as a VARIANT_BOOL.
        /// </summary>
        [DispId(0x60030019)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool ReleaseAction([In, MarshalAs(UnmanagedType.Struct)] object vAttribute);

        /// <summary>
        /// In this and each On...Action method through OnPreparedToReleaseAction, the attribute
        /// array travels by reference as untyped objects. The COM side can read, rewrite or replace
        /// it, and nothing on the managed side checks the element count or types.
        /// </summary>
        [DispId(0x60030024)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool OnAuditTrailEventAction([In, Out] ref object[] sAttribute);

        [DispId(0x60030035)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool OnChannelFunctionChangedAction([In, Out] ref object[] sAttribute);

        /// <summary>
        /// Its parameter is named objAttribute rather than sAttribute, but it is marshalled exactly
        /// like its neighbours'.
        /// </summary>
        [DispId(0x60030037)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool OnDownloadFinishedAction([In, Out] ref object[] objAttribute);

        [DispId(0x60030039)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool OnErrorMessageAction([In, Out] ref object[] sAttribute);

        [DispId(0x6003003c)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool OnInvokedFunctionFinishedAction([In, Out] ref object[] objAttribute);

        [DispId(0x6003003f)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool OnOnlineStateChangedAction([In, Out] ref object[] objAttribute);

        [DispId(0x60030041)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool OnParameterChangedAction([In, Out] ref object[] sAttribute);

        [DispId(0x60030045)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool OnPrintAction([In, Out] ref object[] sAttribute);

        /// <summary>
        /// Same by-reference attribute array as the other On...Action methods; the progress values
        /// inside it are not typed here, unlike the short percent that OnProgress takes.
        /// </summary>
        [DispId(0x60030047)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool OnProgressAction([In, Out] ref object[] objAttribute);

        [DispId(0x60030049)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool OnScanResponseAction([In, Out] ref object[] sAttribute);

        [DispId(0x6003004b)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool OnUploadFinishedAction([In, Out] ref object[] objAttribute);

        /// <summary>
        /// set_Version and get_Version share dispatch id 0x6803004d, the put and get halves of one
        /// Version property exposed as plain methods. The setter takes its BSTR by reference, so
        /// the COM side may also change the caller's string.
        /// </summary>
        [DispId(0x6803004d)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [SpecialName]
        public virtual extern void set_Version([In, Out, MarshalAs(UnmanagedType.BStr)] ref string p0);

        [DispId(0x6803004d)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [SpecialName]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string get_Version();

        /// <summary>
        /// Follows the by-reference attribute-array convention of the On...Action group even though
        /// it is declared after the Version accessors.
        /// </summary>
        [DispId(0x6003007e)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool OnPreparedToReleaseAction([In, Out] ref object[] sAttribute);

        /// <summary>
        /// No member from here on carries a DispId. ComAliasName only records type library aliases
        /// such as FdtXPath and FdtXmlDocument; at run time both are ordinary BSTR strings and the
        /// managed side does not validate them.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [return: ComAliasName("DRAVEVIOFdtINet.FdtXmlDocument")]
        public virtual extern string GetParameters([In, MarshalAs(UnmanagedType.BStr), ComAliasName("DRAVEVIOFdtINet.FdtXPath")] string parameterPath);

        /// <summary>
        /// The bool is the only status returned; the XML argument is named FdtXmlDocument, the same
        /// as its alias.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool SetParameters([In, MarshalAs(UnmanagedType.BStr), ComAliasName("DRAVEVIOFdtINet.FdtXPath")] string parameterPath, [In, MarshalAs(UnmanagedType.BStr), ComAliasName("DRAVEVIOFdtINet.FdtXmlDocument")] string FdtXmlDocument);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnChildParameterChanged([In, MarshalAs(UnmanagedType.BStr)] string systemTag);

        /// <summary>
        /// This public method and the explicit SyroMexLib.IBaseDtmEvents.OnParameterChanged below
        /// share a signature but are separate members. A call on a BaseDtmMainClass reference
        /// reaches this one, while a call through an IBaseDtmEvents reference reaches the explicit
        /// one.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnParameterChanged([In, MarshalAs(UnmanagedType.BStr)] string systemTag, [In, MarshalAs(UnmanagedType.BStr), ComAliasName("DRAVEVIOFdtINet.FdtXmlDocument")] string parameter);

        /// <summary>
        /// Returns nothing, whereas OnUnlockDataSet returns bool, so only the unlock notification
        /// reports a result to the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnLockDataSet([In, MarshalAs(UnmanagedType.BStr)] string systemTag, [In, MarshalAs(UnmanagedType.BStr)] string userName);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool OnUnlockDataSet([In, MarshalAs(UnmanagedType.BStr)] string systemTag, [In, MarshalAs(UnmanagedType.BStr)] string userName);
        /// <summary>
        /// Explicit interface implementation: it is private to the class and reachable only through
        /// an IBaseDtmEvents reference.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        extern void SyroMexLib.IBaseDtmEvents.OnParameterChanged([In, MarshalAs(UnmanagedType.BStr)] string systemTag, [In, MarshalAs(UnmanagedType.BStr), ComAliasName("DRAVEVIOFdtINet.FdtXmlDocument")] string parameter);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnErrorMessage([In, MarshalAs(UnmanagedType.BStr)] string systemTag, [In, MarshalAs(UnmanagedType.BStr)] string errorMessage);

        /// <summary>
        /// percent is a 16-bit short, so only values from -32768 to 32767 can be passed, and no
        /// range check happens on the managed side. show is marshalled as VARIANT_BOOL.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnProgress([In, MarshalAs(UnmanagedType.BStr)] string systemTag, [In, MarshalAs(UnmanagedType.BStr)] string title, [In] short percent, [In] bool show);

        /// <summary>
        /// invokeId carries the FdtUUIDString alias, the same alias UploadRequest uses for its
        /// first argument; success is the only outcome value reported.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnUploadFinished([In, MarshalAs(UnmanagedType.BStr), ComAliasName("DRAVEVIOFdtINet.FdtUUIDString")] string invokeId, [In] bool success);

        /// <summary>
        /// Mirrors OnUploadFinished; its invokeId uses the same alias as DownloadRequest's first
        /// argument.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnDownloadFinished([In, MarshalAs(UnmanagedType.BStr), ComAliasName("DRAVEVIOFdtINet.FdtUUIDString")] string invokeId, [In] bool success);

        /// <summary>
        /// Takes only an invokeId with the FdtUUIDString alias, the alias StartApplication and
        /// ExitApplication also use for their first argument.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnApplicationClosed([In, MarshalAs(UnmanagedType.BStr), ComAliasName("DRAVEVIOFdtINet.FdtUUIDString")] string invokeId);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnFunctionChanged([In, MarshalAs(UnmanagedType.BStr)] string systemTag);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnChannelFunctionChanged([In, MarshalAs(UnmanagedType.BStr)] string systemTag, [In, MarshalAs(UnmanagedType.BStr), ComAliasName("DRAVEVIOFdtINet.FdtXPath")] string channelPath);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnPrint([In, MarshalAs(UnmanagedType.BStr)] string systemTag, [In, MarshalAs(UnmanagedType.BStr), ComAliasName("DRAVEVIOFdtINet.FdtXmlDocument")] string functionCall);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnNavigation([In, MarshalAs(UnmanagedType.BStr)] string systemTag);

        /// <summary>
        /// onlineState is a single bool, so this call can report only two states.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnOnlineStateChanged([In, MarshalAs(UnmanagedType.BStr)] string systemTag, [In] bool onlineState);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnPreparedToRelease([In, MarshalAs(UnmanagedType.BStr)] string systemTag);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnPreparedToReleaseCommunication([In, MarshalAs(UnmanagedType.BStr)] string systemTag);

        /// <summary>
        /// Its invokeId has the same alias as the first argument of InvokeFunctionRequest.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnInvokedFunctionFinished([In, MarshalAs(UnmanagedType.BStr), ComAliasName("DRAVEVIOFdtINet.FdtUUIDString")] string invokeId, [In] bool success);

        /// <summary>
        /// The response is an XML document carried as one BSTR, so a caller must parse it to use
        /// its contents.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnScanResponse([In, MarshalAs(UnmanagedType.BStr), ComAliasName("DRAVEVIOFdtINet.FdtUUIDString")] string invokeId, [In, MarshalAs(UnmanagedType.BStr), ComAliasName("DRAVEVIOFdtINet.FdtXmlDocument")] string response);

        /// <summary>
        /// OnStartTransaction and OnEndTransaction both take only a systemTag and return bool;
        /// OnAuditTrailEvent, which returns nothing, is declared between them.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool OnStartTransaction([In, MarshalAs(UnmanagedType.BStr)] string systemTag);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnAuditTrailEvent([In, MarshalAs(UnmanagedType.BStr)] string systemTag, [In, MarshalAs(UnmanagedType.BStr), ComAliasName("DRAVEVIOFdtINet.FdtXmlDocument")] string logEntry);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool OnEndTransaction([In, MarshalAs(UnmanagedType.BStr)] string systemTag);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnControlInit([In, MarshalAs(UnmanagedType.BStr), ComAliasName("DRAVEVIOFdtINet.FdtUUIDString")] string invokeId);

        /// <summary>
        /// CloseRequest returns void while ActiveXControlCloseRequest returns bool, although both
        /// take only an invokeId.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void CloseRequest([In, MarshalAs(UnmanagedType.BStr), ComAliasName("DRAVEVIOFdtINet.FdtUUIDString")] string invokeId);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool ActiveXControlCloseRequest([In, MarshalAs(UnmanagedType.BStr), ComAliasName("DRAVEVIOFdtINet.FdtUUIDString")] string invokeId);

        /// <summary>
        /// SaveRequest, LockRequest and UnlockRequest take no arguments, so whatever they act on is
        /// held inside the COM object.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool SaveRequest();

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool LockRequest();

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool UnlockRequest();

        /// <summary>
        /// Because of using System, code inside this class that writes Environment finds this
        /// method first, so System.Environment has to be fully qualified here.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool Environment([In, MarshalAs(UnmanagedType.BStr)] string systemTag, [In, MarshalAs(UnmanagedType.Interface)] IFdtContainer container);

        /// <summary>
        /// The device type arrives as an XML document in one BSTR rather than as separate values.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool InitNew([In, MarshalAs(UnmanagedType.BStr), ComAliasName("DRAVEVIOFdtINet.FdtXmlDocument")] string deviceType);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool Config([In, MarshalAs(UnmanagedType.BStr), ComAliasName("DRAVEVIOFdtINet.FdtXmlDocument")] string userInfo);

        /// <summary>
        /// The communication object crosses as a COM interface pointer; a null reference is passed
        /// as a null pointer.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool SetCommunication([In, MarshalAs(UnmanagedType.Interface)] IFdtCommunication communication);

        /// <summary>
        /// PrepareToRelease, PrepareToReleaseCommunication, ReleaseCommunication and
        /// PrepareToDelete take no arguments and report only a bool.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool PrepareToRelease();

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool PrepareToReleaseCommunication();

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool ReleaseCommunication();

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool PrepareToDelete();

        /// <summary>
        /// languageId is a 32-bit int passed by value.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool SetLanguage([In] int languageId);

        /// <summary>
        /// Both the operation state and the result are XML documents in BSTR form; a null BSTR
        /// returned by the COM side arrives as a null string.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: ComAliasName("DRAVEVIOFdtINet.FdtXmlDocument")]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetFunctions([In, MarshalAs(UnmanagedType.BStr), ComAliasName("DRAVEVIOFdtINet.FdtXmlDocument")] string operationState);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool InvokeFunctionRequest([In, MarshalAs(UnmanagedType.BStr), ComAliasName("DRAVEVIOFdtINet.FdtUUIDString")] string invokeId, [In, MarshalAs(UnmanagedType.BStr), ComAliasName("DRAVEVIOFdtINet.FdtXmlDocument")] string functionCall);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool PrivateDialogEnabled([In] bool enabled);

        /// <summary>
        /// GetActiveXGuid and GetActiveXProgId take the same functionCall input; the first returns
        /// a string with the FdtUUIDString alias, the second a plain BSTR.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [return: ComAliasName("DRAVEVIOFdtINet.FdtUUIDString")]
        public virtual extern string GetActiveXGuid([In, MarshalAs(UnmanagedType.BStr), ComAliasName("DRAVEVIOFdtINet.FdtXmlDocument")] string functionCall);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetActiveXProgId([In, MarshalAs(UnmanagedType.BStr), ComAliasName("DRAVEVIOFdtINet.FdtXmlDocument")] string functionCall);

        /// <summary>
        /// The third parameter is named windowTiltle; it is marshalled as a plain BSTR next to the
        /// two aliased strings.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool StartApplication([In, MarshalAs(UnmanagedType.BStr), ComAliasName("DRAVEVIOFdtINet.FdtUUIDString")] string invokeId, [In, MarshalAs(UnmanagedType.BStr), ComAliasName("DRAVEVIOFdtINet.FdtXmlDocument")] string functionCall, [In, MarshalAs(UnmanagedType.BStr)] string windowTiltle);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool ExitApplication([In, MarshalAs(UnmanagedType.BStr), ComAliasName("DRAVEVIOFdtINet.FdtUUIDString")] string invokeId);

        /// <summary>
        /// The collection comes back as a COM interface pointer wrapped for managed use.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern IFdtChannelCollection GetChannels();

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool Verify();

        /// <summary>
        /// InitCompare takes a systemTag while Compare and ReleaseCompare take none. The public
        /// Compare returns bool and differs from the explicit IBaseDtmOnlineDiagnosis.Compare only
        /// in return type.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool InitCompare([In, MarshalAs(UnmanagedType.BStr)] string systemTag);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool Compare();

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool ReleaseCompare();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: ComAliasName("DRAVEVIOFdtINet.FdtXmlDocument")]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetDocumentation([In, MarshalAs(UnmanagedType.BStr), ComAliasName("DRAVEVIOFdtINet.FdtXmlDocument")] string functionCall);

        /// <summary>
        /// Import and Export pass the stream as a COM interface pointer; the managed side neither
        /// reads nor positions it, and the bool is the only result.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool Import([In, MarshalAs(UnmanagedType.Interface)] IStream stream);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool Export([In, MarshalAs(UnmanagedType.Interface)] IStream stream);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [return: ComAliasName("DRAVEVIOFdtINet.FdtXmlDocument")]
        public virtual extern string GetInformation();

        /// <summary>
        /// Explicit because C# cannot declare two Compare methods on one class that differ only in
        /// return type. This string-returning version is reachable only through an
        /// IBaseDtmOnlineDiagnosis reference.
        /// </summary>
        [return: ComAliasName("DRAVEVIOFdtINet.FdtXmlDocument")]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        extern string IBaseDtmOnlineDiagnosis.Compare();

        /// <summary>
        /// Returns the device status as one XML document in a BSTR; the method takes no arguments.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [return: ComAliasName("DRAVEVIOFdtINet.FdtXmlDocument")]
        public virtual extern string GetDeviceStatus();

        /// <summary>
        /// Takes only the invokeId of the action to cancel and reports the outcome as a bool.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool CancelAction([In, MarshalAs(UnmanagedType.BStr), ComAliasName("DRAVEVIOFdtINet.FdtUUIDString")] string invokeId);

        /// <summary>
        /// DownloadRequest and UploadRequest share a signature: an invokeId with the FdtUUIDString
        /// alias and a parameter path with the FdtXPath alias.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool DownloadRequest([In, MarshalAs(UnmanagedType.BStr), ComAliasName("DRAVEVIOFdtINet.FdtUUIDString")] string invokeId, [In, MarshalAs(UnmanagedType.BStr), ComAliasName("DRAVEVIOFdtINet.FdtXPath")] string parameterPath);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool UploadRequest([In, MarshalAs(UnmanagedType.BStr), ComAliasName("DRAVEVIOFdtINet.FdtUUIDString")] string invokeId, [In, MarshalAs(UnmanagedType.BStr), ComAliasName("DRAVEVIOFdtINet.FdtXPath")] string parameterPath);
    }
}
