/*
 * Wraps a native device handle so managed code can read a device's name, address, type text and
 * channel data, and change channel mute, name, label, enable and reference level. CDevice keeps
 * the pointer it is given and passes it to the matching CDeviceDll export on each call, while
 * CDeviceDll only declares those exports with the Cdecl convention. Strings returned by native
 * code are copied into managed strings with PtrToStringAnsi, and channel strings come back through
 * buffers the caller allocates.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace DanteDll
{
    public class CDevice
    {
        /// <summary>
        /// Native handle that every export here receives; this class never frees it, so its
        /// lifetime belongs to whoever produced it.
        /// </summary>
        private IntPtr device_;
        public CDevice(IntPtr device)
        {
            device_ = device;
        }

        /// <summary>
        /// PtrToStringAnsi copies the native text into a new managed string, and returns null when
        /// the export returns a zero pointer.
        /// </summary>
        public string GetName() { return Marshal.PtrToStringAnsi(CDeviceDll.Device_GetName(device_)); }
        public void Rename(string name) { CDeviceDll.Device_Rename(device_, name); }
        public string GetTypesStr() { return Marshal.PtrToStringAnsi(CDeviceDll.Device_GetTypesStr(device_)); }
        /// <summary>
        /// Returns the raw 32-bit value from the export; no byte-order conversion is done here.
        /// </summary>
        public UInt32 GetIp() { return CDeviceDll.Device_GetIp(device_); }
        public string GetDefaultName() { return Marshal.PtrToStringAnsi(CDeviceDll.Device_GetDefaultName(device_)); }
        public int GetChCount(bool isRx)
        { return CDeviceDll.Device_GetChCount(device_, isRx); }

        /// <summary>
        /// Native code writes the channel name and label into two StringBuilder buffers with a
        /// capacity of 100 characters each, so the native text has to fit in that space; both are
        /// then turned into strings.
        /// </summary>
        public void GetCh(IntPtr device, bool isRx, int index, out int id, out string name, out string label, out bool mute, out bool enable, out int refLevel)
        {
            StringBuilder sb1 = new StringBuilder(100);
            StringBuilder sb2 = new StringBuilder(100);
            CDeviceDll.Device_GetCh(device, isRx, index, out id, sb1, sb2, out mute , out enable, out refLevel);

            name = sb1.ToString();
            label = sb2.ToString();
        }
        /// <summary>
        /// Rx and Tx muting are separate native exports and isRx picks one, e.g. isRx=false sends
        /// the channel to Device_SetTxChMuted.
        /// </summary>
        public void SetChMuted(bool isRx, int channel, bool mute)
        {
            if (isRx) CDeviceDll.Device_SetRxChMuted(device_, channel, mute);
            else CDeviceDll.Device_SetTxChMuted(device_, channel, mute);
        }
        public void SetRxChName(int channel, string name) { CDeviceDll.Device_SetRxChName(device_, channel, name); }
        public void SetTxChLabel(int channel, string name) { CDeviceDll.Device_SetTxChLabel(device_, channel, name); }
        public void SetTxChEnabled(int channel, bool value) { CDeviceDll.Device_SetTxChEnabled(device_, channel, value); }
        public void SetTxChRefLevel(int channel, int value) { CDeviceDll.Device_SetTxChRefLevel(device_, channel, value); }
        public void ClearTxChRefLevel(int channel) { CDeviceDll.Device_ClearTxChRefLevel(device_, channel); }
    }

    /// <summary>
    /// String arguments marshal as ANSI by default and bool arguments as 4-byte BOOL values, which
    /// matches the PtrToStringAnsi reads above.
    /// </summary>
    public class CDeviceDll
    {
        [DllImport("DanteDllC.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void Device_GetCh(IntPtr device, bool isRx, int index, out int id, StringBuilder name, StringBuilder label, out bool mute, out bool enable, out int refLevel);
        [DllImport("DanteDllC.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Device_GetChCount(IntPtr device, bool isRx);
        [DllImport("DanteDllC.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr Device_GetName(IntPtr device);
        [DllImport("DanteDllC.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void Device_Rename(IntPtr device, String name);
        [DllImport("DanteDllC.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt32 Device_GetIp(IntPtr device);
        [DllImport("DanteDllC.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr Device_GetTypesStr(IntPtr device);
        [DllImport("DanteDllC.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr Device_GetDefaultName(IntPtr device);
        [DllImport("DanteDllC.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void Device_SetRxChMuted(IntPtr device, int channel, bool mute);
        [DllImport("DanteDllC.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void Device_SetTxChMuted(IntPtr device, int channel, bool mute);
        [DllImport("DanteDllC.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void Device_SetTxChLabel(IntPtr device, int channel, String name);
        [DllImport("DanteDllC.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void Device_SetTxChEnabled(IntPtr device, int channel, bool enable);
        [DllImport("DanteDllC.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void Device_SetTxChRefLevel(IntPtr device, int channel, int refLevel);
        [DllImport("DanteDllC.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void Device_ClearTxChRefLevel(IntPtr device, int channel);
        [DllImport("DanteDllC.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void Device_SetRxChName(IntPtr device, int channel, string name);
    }
}
