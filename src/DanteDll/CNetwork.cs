/*
 * Wraps one native network object. The constructor creates it from a handle count, a request limit
 * and four timeouts in seconds, the finalizer destroys it, and every other method forwards the
 * stored pointer and its arguments to a CNetworkDll export. Most calls name the target device by
 * string. Connections are read by count and index and copied into Connect objects, and devices are
 * reached by count and index as raw pointers, with separate lock and unlock calls. Native int
 * results become bool by testing for nonzero.
 */
using System;
using System.Runtime.InteropServices;
using Tiger.bas.Core.Protocal;

namespace DanteDll
{
    public class CNetwork
    {
        /// <summary>
        /// Native network handle from Network_Create; every export receives it, and only the
        /// finalizer releases it.
        /// </summary>
        IntPtr cNetwork_;

        /// <summary>
        /// The optional timeouts are in seconds and default to 2, 2, 3 and 5 for reconfirm, update
        /// round, open and update; they go to Network_Create in that order, after handleNum and
        /// requestLimit.
        /// </summary>
        public CNetwork(int handleNum, int requestLimit,
                        int reconfirmTimeOutSec = 2, int updateRoundTimeOutSec = 2, int openTimeOutSec = 3, int updateTimeOutSec = 5)
        {
            cNetwork_ = CNetworkDll.Network_Create(handleNum, requestLimit, reconfirmTimeOutSec, updateRoundTimeOutSec, openTimeOutSec, updateTimeOutSec);
        }

        /// <summary>
        /// The finalizer runs on the GC's finalizer thread at a time the GC chooses, so the native
        /// network stays alive until this object is collected; this class has no Dispose to release
        /// it sooner.
        /// </summary>
        ~CNetwork() { CNetworkDll.Network_Destroy(cNetwork_); }

        /// <summary>
        /// Print methods return nothing to managed code; any output comes from the native side.
        /// </summary>
        public void PrintOpens() { CNetworkDll.Network_PrintOpens(cNetwork_); }
        /// <summary>
        /// The Connect constructor copies the native record's fields at once, so later native
        /// changes don't show in the returned object; no range check is made here, so keep the
        /// index below GetConnectCount.
        /// </summary>
        public Connect GetConnect(int index) { return new Connect(CNetworkDll.Network_GetConnect(cNetwork_, index)); }
        /// <summary>
        /// Read from native code on every call, so the count can differ between two calls if the
        /// native list changes in between.
        /// </summary>
        public int GetConnectCount() { return CNetworkDll.Network_GetConnectCount(cNetwork_); }
        /// <summary>
        /// A nonzero native result maps to true and zero to false, e.g. a return of 1 gives true.
        /// </summary>
        public bool RetrieveConnects() { return CNetworkDll.Network_RetrieveConnects(cNetwork_) != 0; }
        public void StoreConfig(String devName) { CNetworkDll.Network_StoreConfig(cNetwork_, devName); }
        public void ClearConfig(String devName) { CNetworkDll.Network_ClearConfig(cNetwork_, devName); }
        public void SetTxChRefLevel(String devName, int channel, int dbu) { CNetworkDll.Network_SetTxChRefLevel(cNetwork_, devName, channel, dbu); }
        public void ClearTxChRefLevel(String devName, int channel) { CNetworkDll.Network_ClearTxChRefLevel(cNetwork_, devName, channel); }
        public void PrintRxFlows(String devName) { CNetworkDll.Network_PrintRxFlows(cNetwork_, devName); }
        public void PrintNames(String devName) { CNetworkDll.Network_PrintNames(cNetwork_, devName); }
        /// <summary>
        /// Same PtrToStringAnsi copy as in CDevice: a zero pointer gives null.
        /// </summary>
        public string GetName(String devName) { return Marshal.PtrToStringAnsi(CNetworkDll.Network_GetName(cNetwork_, devName)); }
        public void PrintTxChLabels(String devName, int channel) { CNetworkDll.Network_PrintTxChLabels(cNetwork_, devName, channel); }
        public void PrintTxLabel(String devName, int id, bool detail) { CNetworkDll.Network_PrintTxLabel(cNetwork_, devName, id, detail); }
        public void PrintRxFlowErrors(String devName, int channel) { CNetworkDll.Network_PrintRxFlowErrors(cNetwork_, devName, channel); }
        public void QueryCapabilities(String devName) { CNetworkDll.Network_QueryCapabilities(cNetwork_, devName); }
        /// <summary>
        /// The Rx channel is an int, while the Tx side is named by device and channel strings.
        /// </summary>
        public void Subscribe(String devName, int channel, String txDevice, String txChannel) { CNetworkDll.Network_Subscribe(cNetwork_, devName, channel, txDevice, txChannel); }
        /// <summary>
        /// component is passed through as a raw int with no enum constraining it, so its values
        /// must match what the native side expects.
        /// </summary>
        public void Update(String devName, int component) { CNetworkDll.Network_Update(cNetwork_, devName, component); }
        public void Stale(String devName, int component, int channel) { CNetworkDll.Network_Stale(cNetwork_, devName, component, channel); }
        public void SetAes67Prefix(String devName, int aes67_prefix) { CNetworkDll.Network_SetAes67Prefix(cNetwork_, devName, aes67_prefix); }
        /// <summary>
        /// performance, latency and fpp go through as plain ints with no range check here.
        /// </summary>
        public void SetPerformance(String devName, int performance, int latency_us, int fpp) { CNetworkDll.Network_SetPerformance(cNetwork_, devName, performance, latency_us, fpp); }
        public void Ping(String devName) { CNetworkDll.Network_Ping(cNetwork_, devName); }
        public void SetTxChEnabled(String devName, int channel, bool enable) { CNetworkDll.Network_SetTxChEnabled(cNetwork_, devName, channel, enable); }
        /// <summary>
        /// AddTxFlow takes a flow id and slot count plus the same latency and fpp arguments as
        /// SetPerformance, while DelTxFlow and ReplaceTxFlow name a flow by its id alone.
        /// </summary>
        public void AddTxFlow(String devName, int flow_id, int num_slots, int latency_us, int fpp) { CNetworkDll.Network_AddTxFlow(cNetwork_, devName, flow_id, num_slots, latency_us, fpp); }
        public void DelTxFlow(String devName, int id) { CNetworkDll.Network_DelTxFlow(cNetwork_, devName, id); }
        public void ReplaceTxFlow(String devName, int id) { CNetworkDll.Network_ReplaceTxFlow(cNetwork_, devName, id); }
        /// <summary>
        /// Tx channel labels are added and removed by channel and name string; DelTxLabel removes
        /// one by numeric id instead.
        /// </summary>
        public void AddTxChLabel(String devName, int channel, String name) { CNetworkDll.Network_AddTxChLabel(cNetwork_, devName, channel, name); }
        public void DelTxChLabel(String devName, int channel, String name) { CNetworkDll.Network_DelTxChLabel(cNetwork_, devName, channel, name); }
        public void DelTxLabel(String devName, int label_id) { CNetworkDll.Network_DelTxLabel(cNetwork_, devName, label_id); }
        public void SetLoopback(String devName, bool on) { CNetworkDll.Network_SetLoopback(cNetwork_, devName, on); }
        public void Rename(String devName, String new_name) { CNetworkDll.Network_Rename(cNetwork_, devName, new_name); }
        public void SetRxChMuted(String devName, int channel, bool mute) { CNetworkDll.Network_SetRxChMuted(cNetwork_, devName, channel, mute); }
        public void SetTxChMuted(String devName, int channel, bool mute) { CNetworkDll.Network_SetTxChMuted(cNetwork_, devName, channel, mute); }
        public void SetRxChName(String devName, int channel, String name) { CNetworkDll.Network_SetRxChName(cNetwork_, devName, channel, name); }
        public void UpdateRxFlowErrors(String devName,int field_type, bool clear) { CNetworkDll.Network_UpdateRxFlowErrors(cNetwork_, devName, field_type, clear); }
        public void SetLockdown(String devName, bool lockdown) { CNetworkDll.Network_SetLockdown(cNetwork_, devName, lockdown); }
        public void PrintRxChs(String devName) { CNetworkDll.Network_PrintRxChs(cNetwork_, devName); }
        public void PrintTxChs(String devName) { CNetworkDll.Network_PrintTxChs(cNetwork_, devName); }
        public void PrintDevice(String devName) { CNetworkDll.Network_PrintDevice(cNetwork_, devName); }
        public void PrintTxFlows(String devName) { CNetworkDll.Network_PrintTxFlows(cNetwork_, devName); }

        /// <summary>
        /// Converts the native int flag to bool by testing for nonzero.
        /// </summary>
        public bool GetNetworkChanged() { return CNetworkDll.Network_GetNetworkChanged(cNetwork_) != 0; }
        /// <summary>
        /// Lock and unlock are two separate calls, and this class has no using or try/finally
        /// around them, so a caller must pair them and release the lock on every path, including
        /// exceptions.
        /// </summary>
        public void DevicesLock() { CNetworkDll.Network_DevicesLock(cNetwork_); }
        public void DevicesUnlock() { CNetworkDll.Network_DevicesUnlock(cNetwork_); }
        /// <summary>
        /// Upper bound for GetDevice indexes, read from native code on every call.
        /// </summary>
        public int GetDeviceCount() { return CNetworkDll.Network_GetDeviceCount(cNetwork_); }
        /// <summary>
        /// Wraps Network_GetDeviceByIndex, not the name-based Network_GetDevice; the returned raw
        /// pointer fits the CDevice constructor.
        /// </summary>
        public IntPtr GetDevice(int index) { return CNetworkDll.Network_GetDeviceByIndex(cNetwork_, index); }
        public void PrintDevices() { CNetworkDll.Network_PrintDevices(cNetwork_); }
        public void PrintConnects() { CNetworkDll.Network_PrintConnects(cNetwork_); }
    }

    /// <summary>
    /// Export declarations for the network API, all Cdecl; string parameters marshal as ANSI by
    /// default and bool parameters as 4-byte BOOL values.
    /// </summary>
    public class CNetworkDll
    {
        /// <summary>
        /// The marshaled function pointer doesn't keep the delegate alive, so the caller must hold
        /// a reference to the CallbackFun for as long as native code may call it, or the GC can
        /// collect it.
        /// </summary>
        [DllImport("DanteDllC.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetCallBackFun(CallbackFun callbackfun);

        [DllImport("DanteDllC.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr Network_Create(int handleNum, int requestLimit, int reconfirmTimeOutSec, int updateRoundTimeOutSec, int openTimeOutSec, int updateTimeOutSec);
        /// <summary>
        /// target_num is sent separately from the array, so the caller has to keep it equal to
        /// target_names.Length; the array marshals as a list of ANSI string pointers.
        /// </summary>
        [DllImport("DanteDllC.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr Listener_Create(String[] target_names, int target_num);

        /// <summary>
        /// EntryPoint gives the exact exported symbol, so the managed name can differ from it;
        /// editing the EntryPoint text changes which export is bound.
        /// </summary>
        [DllImport("DanteDllC.dll", EntryPoint = "Network_Destory", CallingConvention = CallingConvention.Cdecl)]
        public static extern void Network_Destroy(IntPtr network);

        [DllImport("DanteDllC.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Network_GetNetworkChanged(IntPtr network);

        [DllImport("DanteDllC.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void Network_DevicesLock(IntPtr network);

        [DllImport("DanteDllC.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void Network_DevicesUnlock(IntPtr network);

        [DllImport("DanteDllC.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void Network_PrintDevices(IntPtr network);
        [DllImport("DanteDllC.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void Network_PrintOpens(IntPtr network);
        [DllImport("DanteDllC.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void Network_PrintConnects(IntPtr network);

        [DllImport("DanteDllC.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Network_RetrieveConnects(IntPtr network);
        [DllImport("DanteDllC.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Network_GetConnectCount(IntPtr network);
        /// <summary>
        /// Returns a pointer to a native record, which Connect reads as a ConnectC.
        /// </summary>
        [DllImport("DanteDllC.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr Network_GetConnect(IntPtr network, int index);
        
        [DllImport("DanteDllC.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Network_GetDeviceCount(IntPtr network);
        [DllImport("DanteDllC.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr Network_GetDeviceByIndex(IntPtr network, int index);
        /// <summary>
        /// Looks a device up by name, where CNetwork.GetDevice uses only the index form.
        /// </summary>
        [DllImport("DanteDllC.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr Network_GetDevice(IntPtr network, string name);

        [DllImport("DanteDllC.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void Network_StoreConfig(IntPtr network, String devName);
        [DllImport("DanteDllC.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void Network_ClearConfig(IntPtr network, String devName);
        [DllImport("DanteDllC.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void Network_SetTxChRefLevel(IntPtr network, String devName, int channel, int dbu);
        [DllImport("DanteDllC.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void Network_ClearTxChRefLevel(IntPtr network, String devName, int channel);

        [DllImport("DanteDllC.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void Network_PrintRxFlows(IntPtr network, String devName);
        [DllImport("DanteDllC.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void Network_PrintNames(IntPtr network, String devName);
        /// <summary>
        /// Returns a native char pointer; CNetwork copies it with PtrToStringAnsi and doesn't free
        /// it.
        /// </summary>
        [DllImport("DanteDllC.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr Network_GetName(IntPtr network, String devName);
        [DllImport("DanteDllC.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void Network_PrintTxChLabels(IntPtr network, String devName, int channel);
        [DllImport("DanteDllC.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void Network_PrintTxLabel(IntPtr network, String devName, int id, bool detail);
        [DllImport("DanteDllC.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void Network_PrintRxFlowErrors(IntPtr network, String devName, int channel);
        [DllImport("DanteDllC.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void Network_QueryCapabilities(IntPtr network, String devName);

        [DllImport("DanteDllC.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void Network_Subscribe(IntPtr network, String devName, int channel, String txDevice, String txChannel);
        [DllImport("DanteDllC.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void Network_Update(IntPtr network, String devName, int component);
        /// <summary>
        /// The explicit EntryPoint here equals the method name, so it binds the same symbol the
        /// default would.
        /// </summary>
        [DllImport("DanteDllC.dll", EntryPoint = "Network_Stale", CallingConvention = CallingConvention.Cdecl)]
        public static extern void Network_Stale(IntPtr network, String devName, int component, int channel);
        [DllImport("DanteDllC.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void Network_SetAes67Prefix(IntPtr network, string devName, int aes67_prefix);
        [DllImport("DanteDllC.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void Network_SetPerformance(IntPtr network, string devName, int performance, int latency_us, int fpp);
        [DllImport("DanteDllC.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void Network_Ping(IntPtr network, string devName);

        [DllImport("DanteDllC.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void Network_SetTxChEnabled(IntPtr network, string devName, int channel, bool enable);
        [DllImport("DanteDllC.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void Network_AddTxFlow(IntPtr network, string devName, int flow_id, int num_slots, int latency_us, int fpp);
        [DllImport("DanteDllC.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void Network_DelTxFlow(IntPtr network, string devName, int id);
        [DllImport("DanteDllC.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void Network_ReplaceTxFlow(IntPtr network, string devName, int id);
        [DllImport("DanteDllC.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void Network_AddTxChLabel(IntPtr network, string devName, int channel, string name);
        [DllImport("DanteDllC.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void Network_DelTxChLabel(IntPtr network, string devName, int channel, string name);
        [DllImport("DanteDllC.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void Network_DelTxLabel(IntPtr network, string devName, int label_id);
        [DllImport("DanteDllC.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void Network_SetLoopback(IntPtr network, string devName, bool on);
        [DllImport("DanteDllC.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void Network_Rename(IntPtr network, string devName, string new_name);
        [DllImport("DanteDllC.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void Network_SetRxChMuted(IntPtr network, string devName, int channel, bool mute);
        [DllImport("DanteDllC.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void Network_SetTxChMuted(IntPtr network, string devName, int channel, bool mute);
        [DllImport("DanteDllC.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void Network_SetRxChName(IntPtr network, string devName, int channel, string name);
        [DllImport("DanteDllC.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void Network_UpdateRxFlowErrors(IntPtr network,string devName,int field_type, bool clear);
        [DllImport("DanteDllC.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void Network_SetLockdown(IntPtr network, string devName, bool lockdown);

        [DllImport("DanteDllC.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void Network_PrintRxChs(IntPtr network, String devName);
        [DllImport("DanteDllC.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void Network_PrintTxChs(IntPtr network, String devName);
        [DllImport("DanteDllC.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void Network_PrintDevice(IntPtr network, String devName);
        [DllImport("DanteDllC.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void Network_PrintTxFlows(IntPtr network, String devName);

        /// <summary>
        /// Delegate type for SetCallBackFun; native code calls it with Cdecl and passes a
        /// PoeDevMsg, which arrives here as a ref parameter.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void CallbackFun(ref PoeDevMsg myparam);   
    }
}
