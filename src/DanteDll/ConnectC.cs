using System;

namespace DanteDll
{
    #region dtlibinterface

    public struct ConnectC
    {
        public IntPtr src;     /*<  Null terminated transmitter device name */
        public int srcChId;               /*<  Source channel ID  (optional, 0 denotes unused) */
        public int srcFlowId;             /*<  Source flow ID (optional, 0 denotes unused) */
        public int slotId;                /*<  Flow slot ID */
        public IntPtr subSrc;  /*<  Null terminated subscription device name */
        public IntPtr subSrcChName;  /*<  Null terminated subscription device channel name */
        public IntPtr dst;     /*<  Null terminated receiver device name */
        public int dstChId;               /*<  Destination channel ID */
        public int dstFlowId;             /*<  Destination flow ID */
        public int sampleRate;     /*<  Sample rate in hz (optional, 0 denotes unused) */
        public int encoding;              /*<  Audio encoding in bits (optional, 0 denotes unused) */
    }
    #endregion

}
