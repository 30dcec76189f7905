using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Threading;
using Tiger.bas.Common;
using Tiger.bas.Configuration;
using Tiger.bas.Core.Protocal;
using Tiger.bas.NetData;

namespace Tiger.bas.Manager
{
    /// <summary>
    /// Finds devices, logs into one and keeps its parameters (CurrentVertex) in step with it.
    /// Talks UDP, one TagNetMsg a datagram, to BasicConfig.DevicePort of each device; searches go
    /// to BasicConfig.SearchAddress. The socket opens with the first request. Answers are handled
    /// on the dispatcher given to Start, or on the receiving thread when none was given.
    /// </summary>
    public class DevManager
    {
        /// <summary>
        /// The topology of the device: every parameter object, created once.
        /// </summary>
        public static Vertex CurrentVertex { get; } = new Vertex();

        public static DevManager Instance { get; } = new DevManager();

        /// <summary>
        /// How long a request waits for answers; later answers are dropped.
        /// </summary>
        private static readonly TimeSpan ReplyTimeout = TimeSpan.FromSeconds(3);

        /// <summary>
        /// Every device that answered a search, a query or a login, once by IP.
        /// </summary>
        public static List<LogicDevice> AvableDevices { get; } = new List<LogicDevice>();

        /// <summary>
        /// The device this panel is logged in to, or null.
        /// </summary>
        public static LogicDevice CurrentDevice { get; private set; }

        public static IPAddress Ip { get; private set; }

        public static bool IsIgnLogin { get; set; }

        public static int msgReqCount;

        public static event EventHandler<NetEventArgs> DeviceSearched;
        public static event EventHandler<NetEventArgs> SearchEvent;
        public static event EventHandler<NetEventArgs> DeviceLogined;
        public static event EventHandler<NetEventArgs> DeviceLogoff;
        public static event EventHandler<NetEventArgs> OneDeviceLogoff;
        public static event EventHandler<NetEventArgs> TopoUpLoading;
        public static event EventHandler<NetEventArgs> TopoUpLoaded;
        public static event EventHandler<NetEventArgs> TopoDownLoading;
        public static event EventHandler<NetEventArgs> TopoDownLoaded;
        public static event EventHandler<NetEventArgs> TopoRecoveredAll;
        public static event EventHandler<NetEventArgs> TopoAnalysised;

        /// <summary>
        /// The requests that wait for answers ("command\tdevice ip"), with their deadlines.
        /// </summary>
        private static readonly Dictionary<string, DateTime> Pending = new Dictionary<string, DateTime>();

        /// <summary>
        /// Every value of CurrentVertex by its address: key, list index and path in the param.
        /// </summary>
        private static readonly Dictionary<string, INotifyValue> Values = new Dictionary<string, INotifyValue>();

        /// <summary>
        /// Set while a login or a download writes values, so that they are not sent to the device.
        /// </summary>
        private static bool _applying;

        private Socket _socket;
        private Dispatcher _dispatcher;

        /// <summary>
        /// Answers will be handled on this dispatcher's thread.
        /// </summary>
        public void Start(Dispatcher dispatcher)
        {
            _dispatcher = dispatcher;
        }

        public static void SearchDevice()
        {
            Request(BasicConfig.SearchAddress, new TagNetMsg(TagNetMsg.Search, TagNetMsg.AllDevices));
        }

        /// <summary>
        /// Keeps only the devices of the given topology key.
        /// </summary>
        public static void Refresh(string topoKey)
        {
            AvableDevices.RemoveAll(d => d.TopoKey != topoKey);
            EventHelper.RaiseNetEvent(SearchEvent, Instance, new NetEventArgs(null));
        }

        public static void GetSpecialDevInfo(IPAddress ip)
        {
            Request(ip, new TagNetMsg(TagNetMsg.Query, ip.ToString()));
        }

        /// <summary>
        /// Logs in to the device at ip; when it answers, its stored values are downloaded.
        /// </summary>
        public static void Login(IPAddress ip)
        {
            Request(ip, new TagNetMsg(TagNetMsg.Login, ip.ToString()));
        }

        public static void LoginOff(LogicDevice device)
        {
            Send(device.Ip, new TagNetMsg(TagNetMsg.Logoff, device.Ip.ToString()));
            device.IsConnect = false;
            if (device == CurrentDevice)
            {
                CurrentDevice = null;
                Ip = null;
            }
            EventHelper.RaiseNetEvent(OneDeviceLogoff, device, new NetEventArgs(device.Ip));
            EventHelper.RaiseNetEvent(DeviceLogoff, device, new NetEventArgs(device.Ip));
        }

        /// <summary>
        /// Tells the device to drop every stored parameter value.
        /// </summary>
        public static void RecoverAllTopo(IPAddress ip)
        {
            Request(ip, new TagNetMsg(TagNetMsg.Recover, ip.ToString()));
        }

        public static void SetNetConfig(LogicDevice device, IPAddress ip, IPAddress mask, IPAddress gateway)
        {
            Request(device.Ip, new TagNetMsg(TagNetMsg.NetSet, device.Ip.ToString(), ip.ToString(), mask.ToString(), gateway.ToString()));
        }

        private static void Send(IPAddress to, TagNetMsg msg)
        {
            lock (Instance)
            {
                if (Instance._socket == null)
                {
                    Instance._socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp) { EnableBroadcast = true };
                    Instance._socket.Bind(new IPEndPoint(IPAddress.Any, 0));
                    new Thread(Instance.Receive) { IsBackground = true }.Start();
                }
            }
            Instance._socket.SendTo(msg.ToBytes(), new IPEndPoint(to, BasicConfig.DevicePort));
        }

        private static void Request(IPAddress to, TagNetMsg msg)
        {
            lock (Pending)
            {
                Pending[msg.Command + "\t" + msg.DeviceIp] = DateTime.Now + ReplyTimeout;
            }
            Send(to, msg);
        }

        /// <summary>
        /// Whether a request waits for this answer. A search takes every answer until its
        /// deadline; any other request takes one.
        /// </summary>
        private static bool TakeAnswer(TagNetMsg msg)
        {
            var search = msg.Command == TagNetMsg.Search;
            var key = msg.Command + "\t" + (search ? TagNetMsg.AllDevices : msg.DeviceIp);
            lock (Pending)
            {
                DateTime deadline;
                if (!Pending.TryGetValue(key, out deadline) || DateTime.Now > deadline)
                {
                    return false;
                }
                if (!search)
                {
                    Pending.Remove(key);
                }
                return true;
            }
        }

        private void Receive()
        {
            var buffer = new byte[65536];
            while (true)
            {
                EndPoint from = new IPEndPoint(IPAddress.Any, 0);
                TagNetMsg msg;
                try
                {
                    var count = _socket.ReceiveFrom(buffer, ref from);
                    msg = TagNetMsg.Parse(buffer, count);
                }
                catch (SocketException)
                {
                    // Windows reports here that an earlier datagram found no one listening.
                    continue;
                }
                catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
                {
                    // A datagram that is no message is dropped.
                    continue;
                }
                if (_dispatcher != null)
                {
                    _dispatcher.BeginInvoke(new Action(() => Handle(msg)));
                }
                else
                {
                    Handle(msg);
                }
            }
        }

        private static void Handle(TagNetMsg msg)
        {
            if (!TakeAnswer(msg))
            {
                return;
            }
            var ip = IPAddress.Parse(msg.DeviceIp);
            switch (msg.Command)
            {
                case TagNetMsg.Search:
                    Found(msg);
                    EventHelper.RaiseNetEvent(SearchEvent, Instance, new NetEventArgs(ip));
                    EventHelper.RaiseNetEvent(DeviceSearched, Instance, new NetEventArgs(ip));
                    break;
                case TagNetMsg.Query:
                    Found(msg);
                    EventHelper.RaiseNetEvent(DeviceSearched, Instance, new NetEventArgs(ip));
                    break;
                case TagNetMsg.Login:
                    var device = Found(msg);
                    if (CurrentDevice != null && CurrentDevice != device)
                    {
                        LoginOff(CurrentDevice);
                    }
                    device.IsConnect = true;
                    CurrentDevice = device;
                    Ip = ip;
                    IndexValues();
                    // The device sends only the values it stores; every other value is its default.
                    _applying = true;
                    try
                    {
                        CurrentVertex.LoadDefaultTopo();
                    }
                    finally
                    {
                        _applying = false;
                    }
                    EventHelper.RaiseNetEvent(DeviceLogined, device, new NetEventArgs(ip));
                    Request(ip, new TagNetMsg(TagNetMsg.Topo, msg.DeviceIp));
                    break;
                case TagNetMsg.Topo:
                    Apply(msg.Rows);
                    EventHelper.RaiseNetEvent(TopoDownLoading, Instance, new NetEventArgs(ip, msg));
                    if (msg.MsgNum < msg.MsgTotalnum)
                    {
                        Request(ip, new TagNetMsg(TagNetMsg.Topo, msg.DeviceIp) { MsgNum = msg.MsgNum + 1 });
                        break;
                    }
                    EventHelper.RaiseNetEvent(TopoDownLoaded, Instance, new NetEventArgs(ip));
                    CurrentVertex.RaiseLoadTopoed(new NetEventArgs(ip));
                    EventHelper.RaiseNetEvent(TopoAnalysised, Instance, new NetEventArgs(ip));
                    break;
                case TagNetMsg.Recover:
                    EventHelper.RaiseNetEvent(TopoRecoveredAll, Instance, new NetEventArgs(ip));
                    break;
                case TagNetMsg.NetSet:
                    var newIp = IPAddress.Parse(msg.Args[0]);
                    foreach (var changed in AvableDevices.FindAll(d => ip.Equals(d.Ip)))
                    {
                        changed.Ip = newIp;
                        changed.Mask = IPAddress.Parse(msg.Args[1]);
                        SetGateway(changed, msg.Args[2]);
                    }
                    if (ip.Equals(Ip))
                    {
                        Ip = newIp;
                    }
                    break;
            }
        }

        /// <summary>
        /// The listed device of the answer's IP, added when new, updated from the answer's
        /// arguments: name, mask, gateway, mac and topology key.
        /// </summary>
        private static LogicDevice Found(TagNetMsg msg)
        {
            var ip = IPAddress.Parse(msg.DeviceIp);
            var device = AvableDevices.Find(d => ip.Equals(d.Ip));
            if (device == null)
            {
                device = new LogicDevice { Ip = ip };
                AvableDevices.Add(device);
            }
            device.DeviceName = msg.Args[0];
            device.Mask = IPAddress.Parse(msg.Args[1]);
            SetGateway(device, msg.Args[2]);
            device.DevInfo.MainCtrlInfo.netcfginfo.ncMac = msg.Args[3];
            device.TopoKey = msg.Args[4];
            return device;
        }

        private static void SetGateway(LogicDevice device, string gateway)
        {
            var bytes = new byte[16];
            var text = Encoding.Default.GetBytes(gateway);
            Array.Copy(text, bytes, Math.Min(text.Length, bytes.Length - 1));
            device.DevInfo.MainCtrlInfo.netcfginfo.ncGateWay = bytes;
        }

        /// <summary>
        /// Finds every value of CurrentVertex once, and sends each change while logged in.
        /// </summary>
        private static void IndexValues()
        {
            if (Values.Count > 0)
            {
                return;
            }
            foreach (var item in CurrentVertex.DspParamDic)
            {
                for (var i = 0; i < item.Value.Count; i++)
                {
                    foreach (var value in item.Value[i].GetValues())
                    {
                        var address = new[] { item.Key, i.ToString(), value.Key };
                        Values[string.Join("\t", address)] = value.Value;
                        value.Value.PropertyChanged += (s, e) => ValueChanged(address, value.Value);
                    }
                }
            }
        }

        private static void ValueChanged(string[] address, INotifyValue value)
        {
            if (_applying || CurrentDevice == null)
            {
                return;
            }
            var msg = new TagNetMsg(TagNetMsg.Set, CurrentDevice.Ip.ToString());
            msg.Rows.Add(value.Value == null ? address : new[] { address[0], address[1], address[2], ToText(value.Value) });
            Send(CurrentDevice.Ip, msg);
        }

        /// <summary>
        /// Sets the downloaded values (rows of key, index, path and value; no value is null).
        /// </summary>
        private static void Apply(List<string[]> rows)
        {
            _applying = true;
            try
            {
                foreach (var row in rows)
                {
                    INotifyValue value;
                    if (Values.TryGetValue(row[0] + "\t" + row[1] + "\t" + row[2], out value))
                    {
                        value.Value = row.Length > 3 ? FromText(row[3], value.Value) : null;
                    }
                }
            }
            finally
            {
                _applying = false;
            }
        }

        private static string ToText(object value)
        {
            switch (value)
            {
                case float f:
                    return f.ToString("R", CultureInfo.InvariantCulture);
                case double d:
                    return d.ToString("R", CultureInfo.InvariantCulture);
                default:
                    return Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Reads text as a value of the type that the current value has.
        /// </summary>
        private static object FromText(string text, object current)
        {
            if (current == null)
            {
                return text;
            }
            var type = current.GetType();
            return type.IsEnum ? Enum.Parse(type, text) : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
    }
}
