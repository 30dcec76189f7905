using System.Net;

namespace Tiger.bas.Manager
{
    /// <summary>
    /// A DSP device as it answered a search, a query or a login.
    /// </summary>
    public class LogicDevice
    {
        public IPAddress Ip { get; set; }

        public IPAddress Mask { get; set; }

        public string DeviceName { get; set; }

        /// <summary>
        /// The topology key: which kind of parameter set the device holds.
        /// </summary>
        public string TopoKey { get; set; }

        /// <summary>
        /// True while this panel is logged in to the device.
        /// </summary>
        public bool IsConnect { get; set; }

        public DevInfo DevInfo { get; } = new DevInfo();
    }

    public class DevInfo
    {
        public MainCtrlInfo MainCtrlInfo { get; } = new MainCtrlInfo();
    }

    public class MainCtrlInfo
    {
        public NetCfgInfo netcfginfo = new NetCfgInfo();
    }

    public class NetCfgInfo
    {
        /// <summary>
        /// The gateway as the device reports it: ANSI text, padded with NULs.
        /// </summary>
        public byte[] ncGateWay = new byte[16];

        public string ncMac = string.Empty;
    }
}
