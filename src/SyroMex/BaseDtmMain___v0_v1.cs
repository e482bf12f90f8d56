/*
 * Declares two COM-imported interfaces with the same members, through which managed code reads the
 * services a COM object exposes (managers, message handler, state, lock flag, version, bulk data)
 * and calls its initialization, property-bag, release and event action methods. Neither interface
 * has a managed body: every member is an InternalCall that the runtime forwards to the COM object,
 * marshaling arguments in and, for ref parameters, back out. A caller gets an instance by casting
 * a COM object to one of the two types, and the runtime matches the type by its Guid. Many
 * parameters are ref with In and Out, so the object can replace what the caller passed.
 */
namespace SyroMex
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// FHidden hides the interface in type-library browsers. With ComImport and this Guid, casting
    /// a COM object to this type performs a QueryInterface for that Guid, and the cast throws
    /// InvalidCastException if the object does not support it. There is no InterfaceType attribute,
    /// so the interface is treated as dual and the declaration order below fixes each member's
    /// vtable slot: reordering, inserting or removing a member shifts every later slot and sends
    /// early-bound calls to the wrong method.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [Guid("4C970E18-2700-48E7-812A-EB5AEE214D2D")]
    [ComImport()]
    public interface BaseDtmMain___v0
    {
        /// <summary>
        /// The property returns an interface pointer. Its DispId is repeated on its getter, and
        /// late-bound callers find the member by that number, so the two values must stay equal and
        /// match the COM side.
        /// </summary>
        [DispId(0x68050008)]
        ABBCMFdt100SchemaCache.SchemaCache CacheManager
        {
            // The getter has no body. InternalCall with MethodCodeType.Runtime makes the runtime
            // supply the call through the COM object, as for every accessor and method in both
            // interfaces.
            [DispId(0x68050008)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
        
        [DispId(0x68050007)]
        ABBCMResourceServer.ResourceSvr ResourceManager
        {
            [DispId(0x68050007)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
        
        [DispId(0x68050006)]
        SyroMexMessageHandler.MessageHandler MessageHandler
        {
            [DispId(0x68050006)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
        
        [DispId(0x68050005)]
        SyroMexCustomization.IDtmCustomizedFunctions FunctionManager
        {
            [DispId(0x68050005)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
        
        [DispId(0x68050004)]
        SyroMexCustomization.IDtmCustomizedParameter ParameterManager
        {
            [DispId(0x68050004)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
        
        [DispId(0x68050003)]
        SyroMexCustomization.IDtmCustomizedTypes TypeManager
        {
            [DispId(0x68050003)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
        
        [DispId(0x68050002)]
        DRAVEVIOFdtINet.IFdtCommunicationEvents FdtCommunicationEvents
        {
            [DispId(0x68050002)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
        
        /// <summary>
        /// The enum has no MarshalAs, so it crosses as its underlying integer value.
        /// </summary>
        [DispId(0x68050001)]
        DTM_State State
        {
            [DispId(0x68050001)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
        
        /// <summary>
        /// A bool without MarshalAs on a COM interface member is marshaled as VARIANT_BOOL, where
        /// true crosses as -1 rather than 1. The same holds for the bool results of the action
        /// methods below.
        /// </summary>
        [DispId(0x68050000)]
        bool Locked
        {
            [DispId(0x68050000)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
        
        /// <summary>
        /// Every parameter is ref with In and Out: each value is sent to the object, and whatever
        /// the object leaves in it is copied back into the caller's variable after the call. A
        /// caller's manager reference can therefore come back different or null. The communication
        /// array has no MarshalAs and uses default SAFEARRAY marshaling. The result arrives as a
        /// VARIANT unboxed to object.
        /// </summary>
        [DispId(0x60030009)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object Initialize([In()] [Out()] [MarshalAs(UnmanagedType.Interface)] ref SyroMexCustomization.IDtmCustomizedFunctions objFunctionManager, [In()] [Out()] [MarshalAs(UnmanagedType.Interface)] ref SyroMexCustomization.IDtmCustomizedParameter objParameterManager, [In()] [Out()] [MarshalAs(UnmanagedType.Interface)] ref SyroMexCustomization.IDtmCustomizedTypes objTypeManager, [In()] [Out()] ref SyroMexCommunication.Communication[] objCommunicationManager, [In()] [Out()] [MarshalAs(UnmanagedType.Interface)] ref DRAVEVIOFdtINet.IFdtCommunicationEvents objCommunicationEvents);
        
        /// <summary>
        /// The property bag goes to the object as an interface pointer by ref, so the object may
        /// also replace the bag reference the caller holds.
        /// </summary>
        [DispId(0x60030010)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void ReadDtmProperties([In()] [Out()] [MarshalAs(UnmanagedType.Interface)] ref VBRUN.PropertyBag PropBag);
        
        /// <summary>
        /// This is the write-side counterpart of ReadDtmProperties, with the same by-ref bag
        /// contract. Nothing in these declarations imposes an order between the two calls or
        /// between them and Initialize.
        /// </summary>
        [DispId(0x60030011)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void WriteDtmProperties([In()] [Out()] [MarshalAs(UnmanagedType.Interface)] ref VBRUN.PropertyBag PropBag);
        
        /// <summary>
        /// Unlike the other action methods, its argument is a single VARIANT passed in only, so
        /// changes the object makes to it are not copied back to the caller.
        /// </summary>
        [DispId(0x60030019)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool ReleaseAction([In()] [MarshalAs(UnmanagedType.Struct)] object vAttribute);
        
        /// <summary>
        /// Each On...Action method takes an object array by ref, marshaled as a SAFEARRAY of
        /// VARIANT in both directions. The object can read the attributes and also resize or
        /// replace the array the caller sees. The bool result crosses as VARIANT_BOOL.
        /// </summary>
        [DispId(0x60030024)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool OnAuditTrailEventAction([In()] [Out()] ref object[] sAttribute);
        
        [DispId(0x60030035)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool OnChannelFunctionChangedAction([In()] [Out()] ref object[] sAttribute);
        
        [DispId(0x60030037)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool OnDownloadFinishedAction([In()] [Out()] ref object[] objAttribute);
        
        [DispId(0x60030039)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool OnErrorMessageAction([In()] [Out()] ref object[] sAttribute);
        
        [DispId(0x6003003c)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool OnInvokedFunctionFinishedAction([In()] [Out()] ref object[] objAttribute);
        
        [DispId(0x6003003f)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool OnOnlineStateChangedAction([In()] [Out()] ref object[] objAttribute);
        
        [DispId(0x60030041)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool OnParameterChangedAction([In()] [Out()] ref object[] sAttribute);
        
        [DispId(0x60030045)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool OnPrintAction([In()] [Out()] ref object[] sAttribute);
        
        [DispId(0x60030047)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool OnProgressAction([In()] [Out()] ref object[] objAttribute);
        
        [DispId(0x60030049)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool OnScanResponseAction([In()] [Out()] ref object[] sAttribute);
        
        [DispId(0x6003004b)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool OnUploadFinishedAction([In()] [Out()] ref object[] objAttribute);
        
        /// <summary>
        /// This is a read-only interface-pointer getter like the manager properties. A null pointer
        /// from the object comes back as a null reference.
        /// </summary>
        [DispId(0x6805004C)]
        DRAVEVIOFdtINet.IFdtActiveX FdtActiveX
        {
            [DispId(0x6805004C)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
        
        /// <summary>
        /// Version is declared as explicit accessor methods marked SpecialName because its setter
        /// takes the string by ref, which C# property syntax cannot express. Both accessors share
        /// one DispId, so late-bound callers see them as one property. The setter sends a BSTR and
        /// copies back whatever string the object leaves in it. Keeping set_Version declared before
        /// get_Version preserves their slot order.
        /// </summary>
        [DispId(0x6805004D)]
        [SpecialName()]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void set_Version([In()] [Out()] [MarshalAs(UnmanagedType.BStr)] ref string value);
        
        /// <summary>
        /// The version comes back as a BSTR converted to a managed string, and a null BSTR maps to
        /// null.
        /// </summary>
        [DispId(0x6805004D)]
        [SpecialName()]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_Version();
        
        /// <summary>
        /// This is a read-only interface-pointer getter with the same DispId-on-getter rule as the
        /// other properties.
        /// </summary>
        [DispId(0x6805004E)]
        DRAVEVIOFdtINet.IFdtBulkData FdtBulkData
        {
            [DispId(0x6805004E)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
        
        /// <summary>
        /// It is declared last, after the bulk-data getter, so its vtable slot follows every member
        /// above. New members must not be inserted before it.
        /// </summary>
        [DispId(0x6003007e)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool OnPreparedToReleaseAction([In()] [Out()] ref object[] sAttribute);
    }
    
    
    /// <summary>
    /// This interface has the same members, order and DispIds as BaseDtmMain___v0 but a different
    /// Guid, so the two are distinct interface identities. Casting one COM object to each type
    /// performs a separate QueryInterface, and either cast can succeed or fail on its own.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [Guid("87B870B7-F26F-417F-B05A-C15360B88F1A")]
    [ComImport()]
    public interface BaseDtmMain___v1
    {
        /// <summary>
        /// This property shares its DispId and position with the matching v0 property. Because all
        /// members match, code written against one interface can move to the other by changing only
        /// the declared type.
        /// </summary>
        [DispId(0x68050008)]
        ABBCMFdt100SchemaCache.SchemaCache CacheManager
        {
            [DispId(0x68050008)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
        
        [DispId(0x68050007)]
        ABBCMResourceServer.ResourceSvr ResourceManager
        {
            [DispId(0x68050007)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
        
        [DispId(0x68050006)]
        SyroMexMessageHandler.MessageHandler MessageHandler
        {
            [DispId(0x68050006)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
        
        [DispId(0x68050005)]
        SyroMexCustomization.IDtmCustomizedFunctions FunctionManager
        {
            [DispId(0x68050005)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
        
        [DispId(0x68050004)]
        SyroMexCustomization.IDtmCustomizedParameter ParameterManager
        {
            [DispId(0x68050004)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
        
        [DispId(0x68050003)]
        SyroMexCustomization.IDtmCustomizedTypes TypeManager
        {
            [DispId(0x68050003)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
        
        [DispId(0x68050002)]
        DRAVEVIOFdtINet.IFdtCommunicationEvents FdtCommunicationEvents
        {
            [DispId(0x68050002)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
        
        [DispId(0x68050001)]
        DTM_State State
        {
            [DispId(0x68050001)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
        
        [DispId(0x68050000)]
        bool Locked
        {
            [DispId(0x68050000)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
        
        /// <summary>
        /// It has the same by-ref contract as the v0 Initialize. All five arguments, including the
        /// communication array, may hold different values after the call than the caller passed.
        /// </summary>
        [DispId(0x60030009)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object Initialize([In()] [Out()] [MarshalAs(UnmanagedType.Interface)] ref SyroMexCustomization.IDtmCustomizedFunctions objFunctionManager, [In()] [Out()] [MarshalAs(UnmanagedType.Interface)] ref SyroMexCustomization.IDtmCustomizedParameter objParameterManager, [In()] [Out()] [MarshalAs(UnmanagedType.Interface)] ref SyroMexCustomization.IDtmCustomizedTypes objTypeManager, [In()] [Out()] ref SyroMexCommunication.Communication[] objCommunicationManager, [In()] [Out()] [MarshalAs(UnmanagedType.Interface)] ref DRAVEVIOFdtINet.IFdtCommunicationEvents objCommunicationEvents);
        
        [DispId(0x60030010)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void ReadDtmProperties([In()] [Out()] [MarshalAs(UnmanagedType.Interface)] ref VBRUN.PropertyBag PropBag);
        
        [DispId(0x60030011)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void WriteDtmProperties([In()] [Out()] [MarshalAs(UnmanagedType.Interface)] ref VBRUN.PropertyBag PropBag);
        
        /// <summary>
        /// As in v0, this is the only action method whose argument is an input-only VARIANT.
        /// </summary>
        [DispId(0x60030019)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool ReleaseAction([In()] [MarshalAs(UnmanagedType.Struct)] object vAttribute);
        
        [DispId(0x60030024)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool OnAuditTrailEventAction([In()] [Out()] ref object[] sAttribute);
        
        [DispId(0x60030035)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool OnChannelFunctionChangedAction([In()] [Out()] ref object[] sAttribute);
        
        [DispId(0x60030037)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool OnDownloadFinishedAction([In()] [Out()] ref object[] objAttribute);
        
        [DispId(0x60030039)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool OnErrorMessageAction([In()] [Out()] ref object[] sAttribute);
        
        [DispId(0x6003003c)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool OnInvokedFunctionFinishedAction([In()] [Out()] ref object[] objAttribute);
        
        [DispId(0x6003003f)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool OnOnlineStateChangedAction([In()] [Out()] ref object[] objAttribute);
        
        [DispId(0x60030041)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool OnParameterChangedAction([In()] [Out()] ref object[] sAttribute);
        
        [DispId(0x60030045)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool OnPrintAction([In()] [Out()] ref object[] sAttribute);
        
        [DispId(0x60030047)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool OnProgressAction([In()] [Out()] ref object[] objAttribute);
        
        [DispId(0x60030049)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool OnScanResponseAction([In()] [Out()] ref object[] sAttribute);
        
        [DispId(0x6003004b)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool OnUploadFinishedAction([In()] [Out()] ref object[] objAttribute);
        
        [DispId(0x6805004C)]
        DRAVEVIOFdtINet.IFdtActiveX FdtActiveX
        {
            [DispId(0x6805004C)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
        
        /// <summary>
        /// This is the same explicit accessor pair with a shared DispId as in v0. set_Version stays
        /// ahead of get_Version here too so the slots line up.
        /// </summary>
        [DispId(0x6805004D)]
        [SpecialName()]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void set_Version([In()] [Out()] [MarshalAs(UnmanagedType.BStr)] ref string value);
        
        [DispId(0x6805004D)]
        [SpecialName()]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_Version();
        
        [DispId(0x6805004E)]
        DRAVEVIOFdtINet.IFdtBulkData FdtBulkData
        {
            [DispId(0x6805004E)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
        
        /// <summary>
        /// This is the last member of v1, with the same ref SAFEARRAY contract and VARIANT_BOOL
        /// result as the other action methods.
        /// </summary>
        [DispId(0x6003007e)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool OnPreparedToReleaseAction([In()] [Out()] ref object[] sAttribute);
    }
}
