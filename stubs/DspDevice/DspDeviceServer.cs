// Stand-in for the DSP device: answers search, query, login, topology download, set parameter,
// recover all, logoff and network settings for several devices on one UDP port, and keeps the
// parameter values that it is sent.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace DspDevice
{
    /// <summary>
    /// One device: a line "ip name mask gateway mac topokey" of the devices file, and the values
    /// stored by key "module\tindex\tpath" (a null value is a null string).
    /// </summary>
    public class DeviceEntry
    {
        public string Ip;
        public string Name;
        public string Mask;
        public string Gateway;
        public string Mac;
        public string TopoKey;
        public bool IsLogin;
        public readonly ConcurrentDictionary<string, string> Values = new ConcurrentDictionary<string, string>();
    }

    /// <summary>
    /// A datagram is UTF-8 text: lines split by '\n', fields by '\t', each field URI-escaped. The
    /// first line is: command, device ip ("*" for a search of all), message number, total,
    /// arguments. The answer repeats the command and names the answering device.
    /// </summary>
    public class DspDeviceServer
    {
        /// <summary>
        /// Parameter values per download message.
        /// </summary>
        public const int ChunkSize = 20;

        private readonly int _port;
        private Socket _socket;
        private volatile bool _stopped;

        public List<DeviceEntry> Devices { get; }

        public TextWriter Log { get; set; }

        public DspDeviceServer(IEnumerable<string> deviceLines, int port)
        {
            _port = port;
            Devices = deviceLines
                .Select(l => l.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries))
                .Where(f => f.Length > 0)
                .Select(f => new DeviceEntry { Ip = f[0], Name = f[1], Mask = f[2], Gateway = f[3], Mac = f[4], TopoKey = f[5] })
                .ToList();
        }

        public void Start()
        {
            _socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            _socket.Bind(new IPEndPoint(IPAddress.Any, _port));
            new Thread(Run) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            _stopped = true;
            _socket.Close();
        }

        private void Run()
        {
            var buffer = new byte[65536];
            while (!_stopped)
            {
                EndPoint from = new IPEndPoint(IPAddress.Any, 0);
                int count;
                try
                {
                    count = _socket.ReceiveFrom(buffer, ref from);
                }
                catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
                {
                    continue;
                }
                var lines = Encoding.UTF8.GetString(buffer, 0, count).Split('\n')
                    .Select(l => l.Split('\t').Select(Uri.UnescapeDataString).ToArray()).ToList();
                var head = lines[0];
                Log?.WriteLine("{0} {1} from {2}", head[0], head[1], from);
                var targets = head[1] == "*" && head[0] == "SEARCH" ? Devices.ToList() : Devices.FindAll(d => d.Ip == head[1]);
                foreach (var device in targets)
                {
                    var answer = Answer(device, head, lines.Skip(1).ToList());
                    if (answer != null)
                    {
                        var data = Encoding.UTF8.GetBytes(string.Join("\n", answer.Select(r => string.Join("\t", r.Select(Uri.EscapeDataString)))));
                        _socket.SendTo(data, from);
                    }
                }
            }
        }

        private static List<string[]> Answer(DeviceEntry device, string[] head, List<string[]> rows)
        {
            var command = head[0];
            var ip = device.Ip;
            switch (command)
            {
                case "LOGIN":
                    device.IsLogin = true;
                    return Info(command, device);
                case "SEARCH":
                case "QUERY":
                    return Info(command, device);
                case "TOPO":
                    var number = int.Parse(head[2]);
                    var values = device.Values.OrderBy(v => v.Key, StringComparer.Ordinal).ToList();
                    var total = Math.Max(1, (values.Count + ChunkSize - 1) / ChunkSize);
                    var answer = new List<string[]> { new[] { command, ip, number.ToString(), total.ToString() } };
                    answer.AddRange(values.Skip((number - 1) * ChunkSize).Take(ChunkSize)
                        .Select(v => v.Value == null ? v.Key.Split('\t') : v.Key.Split('\t').Concat(new[] { v.Value }).ToArray()));
                    return answer;
                case "SET":
                    foreach (var row in rows)
                    {
                        device.Values[row[0] + "\t" + row[1] + "\t" + row[2]] = row.Length > 3 ? row[3] : null;
                    }
                    return Reply(command, ip);
                case "RECOVER":
                    device.Values.Clear();
                    return Reply(command, ip);
                case "LOGOFF":
                    device.IsLogin = false;
                    return Reply(command, ip);
                case "NETSET":
                    device.Ip = head[4];
                    device.Mask = head[5];
                    device.Gateway = head[6];
                    return Reply(command, ip, device.Ip, device.Mask, device.Gateway);
                default:
                    return null;
            }
        }

        private static List<string[]> Info(string command, DeviceEntry device)
        {
            return Reply(command, device.Ip, device.Name, device.Mask, device.Gateway, device.Mac, device.TopoKey);
        }

        private static List<string[]> Reply(string command, string ip, params string[] args)
        {
            return new List<string[]> { new[] { command, ip, "1", "1" }.Concat(args).ToArray() };
        }
    }
}
