/*
 * Provides one lazily created shared instance that, once Start is called with a WPF dispatcher,
 * runs a background thread whose only work is to create a Cdecl CallbackFun bound to Callback and
 * keep it in a static field. Callback reads count Dantelocal structures laid back to back in
 * unmanaged memory and shows each one's TxchannelNum in a message box.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using static DanteBox.Data.DataStructure;
using System.Windows.Threading;

namespace DBOX.DanteAPI
{
    public class DanteHelp
    {
        private static DanteHelp _instance;
        private static Dispatcher _dispatcher;
        private static CallbackFun _cfu;
        private Thread _procThread;

        private DanteHelp()
        {
        }

        public static DanteHelp Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new DanteHelp();
                return _instance;
            }
        }

        /// <summary>
        /// The thread is marked as background, so it does not keep the process running once all
        /// foreground threads have ended.
        /// </summary>
        public void Start(Dispatcher dispather)
        {
            _dispatcher = dispather;
            _procThread = new Thread(DanteProc);
            _procThread.Name = "DanteProc ";
            _procThread.IsBackground = true;
            _procThread.Start();
        }

        private void DanteProc()
        {
            DanteProcess();
        }

        private void DanteProcess()
        {
            _cfu = new DanteHelp.CallbackFun(Callback);
        }

        private static void Callback(IntPtr myparam, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // Element i is read at myparam plus i times the marshalled size of Dantelocal;
                // with a size of 12, element 2 starts 24 bytes past myparam.
                Dantelocal t = (Dantelocal)Marshal.PtrToStructure(myparam+ Marshal.SizeOf(typeof(Dantelocal)) * i  , typeof(Dantelocal));
                System.Windows.MessageBox.Show(t.TxchannelNum.ToString());
            }
        }

        private static void ChangeProcess(IntPtr myparam, int count)
        {

        }

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void CallbackFun(IntPtr myparam, int count);

        private delegate void MessageDelegate(IntPtr para);
    }
}
