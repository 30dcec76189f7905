using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Tiger.bas.Core.Protocal
{
    /// <summary>
    /// One datagram between the panel and a device, as UTF-8 text. The first line holds the
    /// command, the device's IP, the message's number, the total number of messages and the
    /// command's arguments; each further line is one row (a parameter: key, list index, path and
    /// value). Lines are separated by '\n', fields by '\t', and every field is URI-escaped.
    /// </summary>
    public class TagNetMsg
    {
        public const string Search = "SEARCH";
        public const string Query = "QUERY";
        public const string Login = "LOGIN";
        public const string Topo = "TOPO";
        public const string Set = "SET";
        public const string Recover = "RECOVER";
        public const string Logoff = "LOGOFF";
        public const string NetSet = "NETSET";

        /// <summary>
        /// The device IP of a search that every device answers.
        /// </summary>
        public const string AllDevices = "*";

        public string Command { get; set; }

        public string DeviceIp { get; set; }

        /// <summary>
        /// The number of this message, from 1.
        /// </summary>
        public int MsgNum { get; set; } = 1;

        public int MsgTotalnum { get; set; } = 1;

        public List<string> Args { get; } = new List<string>();

        public List<string[]> Rows { get; } = new List<string[]>();

        public TagNetMsg()
        {
        }

        public TagNetMsg(string command, string deviceIp, params string[] args)
        {
            Command = command;
            DeviceIp = deviceIp;
            Args.AddRange(args);
        }

        public byte[] ToBytes()
        {
            var head = new[] { Command, DeviceIp, MsgNum.ToString(), MsgTotalnum.ToString() }.Concat(Args);
            var lines = new[] { head }.Concat(Rows).Select(r => string.Join("\t", r.Select(Uri.EscapeDataString)));
            return Encoding.UTF8.GetBytes(string.Join("\n", lines));
        }

        public static TagNetMsg Parse(byte[] data, int count)
        {
            var lines = Encoding.UTF8.GetString(data, 0, count).Split('\n')
                .Select(l => l.Split('\t').Select(Uri.UnescapeDataString).ToArray()).ToList();
            var head = lines[0];
            var msg = new TagNetMsg(head[0], head[1]) { MsgNum = int.Parse(head[2]), MsgTotalnum = int.Parse(head[3]) };
            msg.Args.AddRange(head.Skip(4));
            msg.Rows.AddRange(lines.Skip(1));
            return msg;
        }
    }
}
