/*
 * Ties BaseDtmMain to BaseDtmMainClass through CoClass, so new BaseDtmMain() creates that COM
 * object; the hidden event interface declares no members.
 */
namespace SyroMex
{
    using System.Runtime.InteropServices;

    [ComImport, Guid("885143E0-0380-45F3-8E7F-C07104539EDC"), CoClass(typeof(BaseDtmMainClass))]
    public interface BaseDtmMain : _BaseDtmMain, __BaseDtmMain_Event
    {
    }

    [ComEventInterface(typeof(__BaseDtmMain), typeof(__BaseDtmMain_EventProvider)), TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface __BaseDtmMain_Event
    {
    }
}
