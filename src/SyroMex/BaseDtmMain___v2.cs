/*
 * Declares a COM interface through which managed code reaches a component object. Read-only
 * properties hand out the component's helper objects and its current state. Initialize wires in
 * the customization and communication objects. A set of bool-returning methods each take an
 * argument array for one kind of event. The runtime's COM interop layer supplies every member, so
 * each call crosses into the component, and arguments and results are marshaled as the attributes
 * on each member state.
 */
namespace SyroMex
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// ComImport with this Guid makes the runtime query the object for exactly this interface id.
    /// Nothing sets an interface type, so the interface defaults to dual. That means both the
    /// declaration order of members, which fixes the vtable slots, and each DispId must match the
    /// component's own type. Inserting, removing or reordering members shifts the slots and sends
    /// calls to the wrong method.
    /// </summary>
    [ComImport, Guid("70998201-CDE6-4397-9A6D-241472056723"), TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface BaseDtmMain___v2
    {
        /// <summary>
        /// A getter marshaled as Interface returns a COM interface pointer wrapped by the runtime.
        /// None of these properties declares a setter, so managed code can read these objects here
        /// but cannot assign them.
        /// </summary>
        [DispId(0x68030008)]
        ABBCMFdt100SchemaCache.SchemaCache CacheManager { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(0x68030007)]
        ABBCMResourceServer.ResourceSvr ResourceManager { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(0x68030006)]
        SyroMexMessageHandler.MessageHandler MessageHandler { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(0x68030005)]
        SyroMexCustomization.IDtmCustomizedFunctions FunctionManager { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(0x68030004)]
        SyroMexCustomization.IDtmCustomizedParameter ParameterManager { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(0x68030003)]
        SyroMexCustomization.IDtmCustomizedTypes TypeManager { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(0x68030002)]
        DRAVEVIOFdtINet.IFdtCommunicationEvents FdtCommunicationEvents { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        /// <summary>
        /// State arrives as a plain number cast to DTM_State with no range check. A value outside 0
        /// to 8 still comes through as an enum value that has no name.
        /// </summary>
        [DispId(0x68030001)]
        DTM_State State { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(0x68030000)]
        bool Locked { [MethodImpl(MethodImplOptions.InternalCall)] get; }

        /// <summary>
        /// All five arguments are passed by reference in both directions, so the component may
        /// replace any of them and the caller sees the replacement after the call returns. The
        /// result comes back as a VARIANT held in an object.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030009)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object Initialize([In, Out, MarshalAs(UnmanagedType.Interface)] ref SyroMexCustomization.IDtmCustomizedFunctions objFunctionManager, [In, Out, MarshalAs(UnmanagedType.Interface)] ref SyroMexCustomization.IDtmCustomizedParameter objParameterManager, [In, Out, MarshalAs(UnmanagedType.Interface)] ref SyroMexCustomization.IDtmCustomizedTypes objTypeManager, [In, Out] ref SyroMexCommunication.Communication[] objCommunicationManager, [In, Out, MarshalAs(UnmanagedType.Interface)] ref DRAVEVIOFdtINet.IFdtCommunicationEvents objCommunicationEvents);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030010)]
        void ReadDtmProperties([In, Out, MarshalAs(UnmanagedType.Interface)] ref VBRUN.PropertyBag PropBag);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030011)]
        void WriteDtmProperties([In, Out, MarshalAs(UnmanagedType.Interface)] ref VBRUN.PropertyBag PropBag);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030019)]
        bool ReleaseAction([In, MarshalAs(UnmanagedType.Struct)] object vAttribute);
        /// <summary>
        /// Each On...Action method passes its object array in and out as a SAFEARRAY of VARIANTs.
        /// The component may therefore change elements or hand back a different array, and the bool
        /// carries the result.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030024)]
        bool OnAuditTrailEventAction([In, Out] ref object[] sAttribute);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030035)]
        bool OnChannelFunctionChangedAction([In, Out] ref object[] sAttribute);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030037)]
        bool OnDownloadFinishedAction([In, Out] ref object[] objAttribute);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030039)]
        bool OnErrorMessageAction([In, Out] ref object[] sAttribute);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003003c)]
        bool OnInvokedFunctionFinishedAction([In, Out] ref object[] objAttribute);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003003f)]
        bool OnOnlineStateChangedAction([In, Out] ref object[] objAttribute);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030041)]
        bool OnParameterChangedAction([In, Out] ref object[] sAttribute);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030045)]
        bool OnPrintAction([In, Out] ref object[] sAttribute);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030047)]
        bool OnProgressAction([In, Out] ref object[] objAttribute);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030049)]
        bool OnScanResponseAction([In, Out] ref object[] sAttribute);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003004b)]
        bool OnUploadFinishedAction([In, Out] ref object[] objAttribute);
        [DispId(0x6803004c)]
        DRAVEVIOFdtINet.IFdtActiveX FdtActiveX { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        /// <summary>
        /// Version is declared as a set_ and get_ pair sharing one DispId, which makes them the put
        /// and get halves of a single COM property. A C# property setter cannot take its value by
        /// ref, and this BStr parameter is passed by ref.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(0x6803004d)]
        void set_Version([In, Out, MarshalAs(UnmanagedType.BStr)] ref string p0);
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(0x6803004d)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_Version();
        [DispId(0x6803004e)]
        DRAVEVIOFdtINet.IFdtBulkData FdtBulkData { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003007e)]
        bool OnPreparedToReleaseAction([In, Out] ref object[] sAttribute);
    }
}
