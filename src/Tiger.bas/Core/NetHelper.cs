using System;
using System.Net;

namespace Tiger.bas.Core
{
    public static class NetHelper
    {
        /// <summary>
        /// The dotted text of an IPv4 address held in an integer. With isNetOrder the first octet
        /// is the lowest byte (an address in network byte order read as a little-endian integer,
        /// as the Dante library gives it: 127.0.0.2 is 0x0200007F); otherwise it is the highest.
        /// </summary>
        public static string IntToIp(long ip, bool isNetOrder)
        {
            var bytes = new byte[4];
            for (var i = 0; i < 4; i++)
            {
                bytes[i] = (byte)(ip >> (8 * i));
            }
            if (!isNetOrder)
            {
                Array.Reverse(bytes);
            }
            return new IPAddress(bytes).ToString();
        }
    }
}
