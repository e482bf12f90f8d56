using System.Globalization;
using System.Resources;
using System.Threading;

namespace DRAVEVIO.COMDTM.MODBUS
{
    /// <summary>
    /// Language of the DTM windows: the thread's culture from the frame's language id, and the
    /// file-based string resources of the DTM.
    /// </summary>
    internal static class Globalization
    {
        /// <summary>Sets the culture of the calling thread: 1031 is German, anything else English.</summary>
        internal static void SetCulture(string languageId)
        {
            // Only the exact string "1031" selects German, and a null id throws. Both cultures are
            // set so that formatting and resource lookup agree.
            CultureInfo objculture = new CultureInfo(languageId.Equals("1031") ? "de-DE" : "en-US");
            Thread.CurrentThread.CurrentCulture = objculture;
            Thread.CurrentThread.CurrentUICulture = objculture;
        }

        /// <summary>The resources "DRAVEVIO DTM Comm MODBUS" in the given folder.</summary>
        internal static ResourceManager SetResource(string resourcePath)
        {
            // Lookups pick the file by the thread's UI culture, so call SetCulture first.
            return ResourceManager.CreateFileBasedResourceManager("DRAVEVIO DTM Comm MODBUS", resourcePath, null);
        }
    }
}
