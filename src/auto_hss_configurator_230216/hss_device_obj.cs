/*
 * Describes one receive request (report ID, address, size, retry timing, raw data pointer) and a
 * callback delegate that is given the finished request.
 */
using System;

namespace auto_hss_configurator_230216 {

    unsafe internal class sHSSReceiveTransaction {
        public byte reportID;
        public byte addr;
        public byte receiveSize;
        public byte retries;
        public UInt32 initialDelay;
        public UInt32 retryDelayMS;
        public byte* recData;

        /// <summary>
        /// Defaults are 15 retries, no initial delay and a 1 ms retry delay.
        /// </summary>
        public sHSSReceiveTransaction()
        {
            retries = 15;
            initialDelay = 0;
            retryDelayMS = 1;
        }
    }

    unsafe internal delegate void HSSDeviceReceiveFinished(sHSSReceiveTransaction recTrans);
}
