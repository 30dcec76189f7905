using System;
using System.Net;

namespace Tiger.bas.Manager
{
    public class NetEventArgs : EventArgs
    {
        public NetEventArgs(IPAddress ip, object obj = null)
        {
            Ip = ip;
            Obj = obj;
        }

        /// <summary>
        /// The device that the event concerns.
        /// </summary>
        public IPAddress Ip { get; }

        public object Obj { get; }
    }
}
