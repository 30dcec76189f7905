/*
 * Represents a route from a source device channel to a destination device channel. ConnectBase
 * holds only the two endpoints, and Connect adds flow, slot, subscription and format fields copied
 * from a native record. Equality depends on the other object's type, so a full Connect can be
 * compared with a bare endpoint pair.
 */
using System;
using System.Runtime.InteropServices;

namespace DanteDll
{
    public class ConnectBase
    {
        public String src;
        public int srcChId;
        public String dst;
        public int dstChId;

        public ConnectBase() { }
        public ConnectBase(String src, int srcChId, String dst, int dstChId)
        {
            this.src = src;
            this.srcChId = srcChId;
            this.dst = dst;
            this.dstChId = dstChId;
        }
    }

    public class Connect : ConnectBase
    {
        public int srcFlowId;
        public int dstFlowId;
        public int slotId;
        public String subSrc;
        public String subSrcChName;
        public int sampleRate;
        public int encoding;
        public Connect(IntPtr ptr)
        {
            // PtrToStructure copies the native record into a managed ConnectC, and each string
            // pointer is then copied with PtrToStringAnsi, so the Connect keeps no native pointers
            // afterwards.
            ConnectC connect = (ConnectC)Marshal.PtrToStructure(ptr, typeof(ConnectC));
            src = Marshal.PtrToStringAnsi(connect.src);
            srcChId = connect.srcChId;
            srcFlowId = connect.srcFlowId;
            slotId = connect.slotId;
            subSrcChName = Marshal.PtrToStringAnsi(connect.subSrcChName);
            subSrc = Marshal.PtrToStringAnsi(connect.subSrc);
            dst = Marshal.PtrToStringAnsi(connect.dst);
            dstChId = connect.dstChId;
            dstFlowId = connect.dstFlowId;
            sampleRate = connect.sampleRate;
            encoding = connect.encoding;
        }

        public override bool Equals(object obj)
        {
            // Connect is tested before ConnectBase because every Connect is also a ConnectBase.
            // Two Connects must match on all eleven fields, e.g. the same endpoints with a
            // different slotId are unequal.
            if (obj is Connect)
            {
                Connect temp = obj as Connect;
                return  (this.srcChId == temp.srcChId) &&
                        (this.src == temp.src) &&
                        (this.srcFlowId == temp.srcFlowId) &&
                        (this.slotId == temp.slotId) &&
                        (this.subSrcChName == temp.subSrcChName) &&
                        (this.subSrc == temp.subSrc) &&
                        (this.dstChId == temp.dstChId) &&
                        (this.dst == temp.dst) &&
                        (this.dstFlowId == temp.dstFlowId) &&
                        (this.sampleRate == temp.sampleRate) &&
                        (this.encoding == temp.encoding);
            }
            else  if (obj is ConnectBase)
            {
                // A plain ConnectBase is matched on the four endpoint fields only, so new
                // ConnectBase("A",1,"B",2) equals any Connect routing A/1 to B/2, whatever its
                // flows or format; string fields compare case-sensitively with ==.
                ConnectBase temp = obj as ConnectBase;

                return (this.src == temp.src &&
                    this.srcChId == temp.srcChId &&
                    this.dst == temp.dst &&
                    this.dstChId == temp.dstChId);
            }
            return false;
        }

        public override string ToString()
        { return String.Format("{0}/{1}=>{2}/{3}({4}/{5}): srcFlowId={6} slotId={7} dstFlowId={8} Format={9}/{10}",
            src, srcChId, dst, dstChId, subSrc, subSrcChName, srcFlowId, slotId, dstFlowId, sampleRate, encoding); }
    }
}
