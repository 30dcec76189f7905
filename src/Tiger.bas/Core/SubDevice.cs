/*
 * Keeps one static list of Dante devices by IP and name for the whole process; deleting removes
 * every entry whose name matches.
 */
using System.Collections.Generic;

namespace Tiger.bas.Core
{
    /// <summary>
    /// The Dante network devices that the device list shows.
    /// </summary>
    public class SubDevice
    {
        public class devinfo
        {
            public string Ip;
            public string Name;
        }

        public static List<devinfo> DanteNetDevList { get; } = new List<devinfo>();

        public static void AddDanteNetDevToList(string ip, string name)
        {
            // Nothing checks for duplicates, so adding the same device twice gives two entries.
            DanteNetDevList.Add(new devinfo { Ip = ip, Name = name });
        }

        public static void DelDanteNetDevList(string name)
        {
            DanteNetDevList.RemoveAll(d => d.Name == name);
        }
    }
}
