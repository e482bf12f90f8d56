/*
 * Lazily creates the single Queue shared by every MSerialManager; TransactionRequest reads it only
 * while holding queueLock.
 */
using System.Collections;

namespace DRAVEVIO.COMDTM.MODBUS
{
    class QueueProcessSingleton
    {
        private static Queue instance;
        private QueueProcessSingleton()
        {

        }
        public static Queue Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new Queue();
                }
                return instance;
            }
        }
    }
}
