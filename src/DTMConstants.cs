/*
 * Holds compile-time constants: bounds, step sizes and defaults for retry, timeout and delay
 * values, plus fixed strings for wire modes, labels, icon file names and a configuration file
 * name.
 */
namespace DRAVEVIO.COMDTM.MODBUS
{
    internal class DTMConstants
    {
        /// <summary>
        /// Retries run from 1 to 10 in steps of 1; the default 3 is the minimum plus two steps.
        /// </summary>
        internal const int RETRY_MAX = 10;
        internal const int RETRY_MIN = 1;
        internal const int RETRY_DEFAULT = 3;
        internal const int RETRY_STEP = 1;

        /// <summary>
        /// The default 250 lies on the step grid from the minimum, 0 + 25 × 10, below the maximum
        /// 500.
        /// </summary>
        internal const int TIMEOUT_MAX = 500;
        internal const int TIMEOUT_MIN = 0;
        internal const int TIMEOUT_DEFAULT = 250;
        internal const int TIMEOUT_STEP = 10;

        internal const string TWO_WIRE_MODE = "2 Wire Mode";
        internal const string FOUR_WIRE_MODE = "4 Wire Mode";

        internal const string TWO_WIRE_MANUAL = "TWO_Wire_Manual_Mode";
        internal const string TWO_WIRE_NONE = "TWO_Wire_None_Mode";
        internal const string TWO_WIRE_RTS_HIGH = "TWO_Wire_RTS_High";

        /// <summary>
        /// Delays from 10 to 50 in steps of 5 give nine values; the default 20 is 10 + 2 × 5.
        /// </summary>
        internal const int DELAY_MAX = 50;
        internal const int DELAY_MIN = 10;
        internal const int DELAY_STEP = 5;
        internal const int DELAY_DEFAULT = 20;

        internal const string LIVELIST = "LiveList";
        internal const string SLAVEID = "slaveid";
        internal const string MFR = "Manufacturer";
        internal const string DEVTYPE = "DeviceType";
        internal const string DESC = "Description";
        internal const string DRAVEVIO = "DRAVEVIO";
        internal const string NOTCONNECTED = "Not Connected";
        internal const string CONNECTED = "Connected";
        internal const string IconConnect = "Connected.ico";
        internal const string IconDisconnected = "Disconnected.ico";
        internal const string IconDataset = "database.ico";
        internal const string CONFIGURED = "Configured";
        internal const string DATASET = "Dataset";
        internal const string CONFIGFILE = "ABBMODBUSConfig.cfg";
    }
}
