/*
 * Declares managed views of a COM component: _BaseDtmMain is the interface through which .NET code
 * initializes the component, saves and loads its properties through a PropertyBag, and passes
 * notifications to it, while __BaseDtmMain is the dispatch-only interface whose four methods the
 * component raises as events, paired with the four delegates. No member has a managed body; the
 * runtime routes each call to the COM object by its dispatch ID, so DispId values and marshaling
 * attributes must match the component's type library exactly.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using SyroMexCustomization;
using SyroMexCommunication;
using DRAVEVIOFdtINet;
using VBRUN;

namespace SyroMex
{
    [ComImport]
    [Guid("885143E0-0380-45F3-8E7F-C07104539EDC")]
    [TypeLibType(4304)]
    public interface _BaseDtmMain
    {
        /// <summary>
        /// Read-only property whose getter returns the component's parameter manager as a COM
        /// interface pointer wrapped for managed use.
        /// </summary>
        [DispId(0x68030004)]
        IDtmCustomizedParameter ParameterManager { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        /// <summary>
        /// All five arguments are marshaled in and out by reference, so after the call the caller's
        /// variables may hold objects the component supplied; the result comes back as a VARIANT
        /// boxed into object.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809353)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object Initialize([In] [Out] [MarshalAs(UnmanagedType.Interface)] ref IDtmCustomizedFunctions objFunctionManager, [In] [Out] [MarshalAs(UnmanagedType.Interface)] ref IDtmCustomizedParameter objParameterManager, [In] [Out] [MarshalAs(UnmanagedType.Interface)] ref IDtmCustomizedTypes objTypeManager, [In] [Out] ref Communication[] objCommunicationManager, [In] [Out] [MarshalAs(UnmanagedType.Interface)] ref IFdtCommunicationEvents objCommunicationEvents);

        /// <summary>
        /// The PropertyBag is passed by reference in both directions, so the component reads its
        /// persisted properties from the caller's bag here and writes them back in
        /// WriteDtmProperties.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809360)]
        void ReadDtmProperties([In] [Out] [MarshalAs(UnmanagedType.Interface)] ref PropertyBag PropBag);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809361)]
        void WriteDtmProperties([In] [Out] [MarshalAs(UnmanagedType.Interface)] ref PropertyBag PropBag);

        /// <summary>
        /// Unlike the On...Action methods, this takes one VARIANT that is passed only inward, not
        /// an array by reference.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809369)]
        bool ReleaseAction([In] [MarshalAs(UnmanagedType.Struct)] object vAttribute);

        /// <summary>
        /// Each On...Action method passes an object array by reference as a SAFEARRAY of VARIANTs,
        /// so the component can replace or change the caller's array; the bool result is the
        /// component's answer.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809380)]
        bool OnAuditTrailEventAction([In] [Out] ref object[] sAttribute);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809397)]
        bool OnChannelFunctionChangedAction([In] [Out] ref object[] sAttribute);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809399)]
        bool OnDownloadFinishedAction([In] [Out] ref object[] objAttribute);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809401)]
        bool OnErrorMessageAction([In] [Out] ref object[] sAttribute);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809404)]
        bool OnInvokedFunctionFinishedAction([In] [Out] ref object[] objAttribute);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809407)]
        bool OnOnlineStateChangedAction([In] [Out] ref object[] objAttribute);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809409)]
        bool OnParameterChangedAction([In] [Out] ref object[] sAttribute);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809413)]
        bool OnPrintAction([In] [Out] ref object[] sAttribute);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809415)]
        bool OnProgressAction([In] [Out] ref object[] objAttribute);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809417)]
        bool OnScanResponseAction([In] [Out] ref object[] sAttribute);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809419)]
        bool OnUploadFinishedAction([In] [Out] ref object[] objAttribute);

        /// <summary>
        /// set_Version and get_Version share one dispatch ID and are marked SpecialName, so
        /// together they form the put and get halves of a single Version property; the setter takes
        /// the string by reference.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [SpecialName]
        [DispId(1745027149)]
        void set_Version([In] [Out] [MarshalAs(UnmanagedType.BStr)] ref string p0);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [SpecialName]
        [DispId(1745027149)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_Version();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809470)]
        bool OnPreparedToReleaseAction([In] [Out] ref object[] sAttribute);
    }

    /// <summary>
    /// Each delegate mirrors one __BaseDtmMain method's signature and is hidden from COM, so it is
    /// only used on the managed side to handle that event.
    /// </summary>
    [ComVisible(false)]
    public delegate void __BaseDtmMain_ChildParameterChangedEventHandler([In] [Out] [MarshalAs(UnmanagedType.BStr)] ref string systemTag);

    [ComVisible(false)]
    public delegate void __BaseDtmMain_LockDataSetEventHandler([In] [Out] [MarshalAs(UnmanagedType.BStr)] ref string userName);

    [ComVisible(false)]
    public delegate void __BaseDtmMain_ParameterChangedEventHandler();

    [ComVisible(false)]
    public delegate void __BaseDtmMain_UnlockDataSetEventHandler([In] [Out] [MarshalAs(UnmanagedType.BStr)] ref string userName);

    /// <summary>
    /// Dispatch-only source interface for events; PreserveSig on its methods keeps a failing result
    /// from being raised as a managed exception.
    /// </summary>
    [Guid("38F47B0B-7FF2-42DC-BAB0-D60B01FEADFC")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    [TypeLibType(4240)]
    public interface __BaseDtmMain
    {
        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [DispId(0x0001)]
        void LockDataSet([In] [Out] [MarshalAs(UnmanagedType.BStr)] ref string userName);

        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [DispId(0x0002)]
        void UnlockDataSet([In] [Out] [MarshalAs(UnmanagedType.BStr)] ref string userName);

        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [DispId(0x0003)]
        void ParameterChanged();

        /// <summary>
        /// The four event methods use dispatch IDs 1 to 4, and the component calls them by these
        /// numbers.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [DispId(4)]
        void ChildParameterChanged([In] [Out] [MarshalAs(UnmanagedType.BStr)] ref string systemTag);
    }
}
