using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;

namespace Tiger.bas.Configuration
{
    /// <summary>
    /// The program's settings, read from Config/setting.ini beside the program (one key=value a line).
    /// </summary>
    public static class BasicConfig
    {
        public const int MaxChannelCount = 16;
        public const int MaxDanteChannelCount = 16;

        public static string FilePath => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config", "setting.ini");

        /// <summary>
        /// Every setting of the file, in its order; Save writes them back.
        /// </summary>
        public static Dictionary<string, string> Settings { get; } = new Dictionary<string, string>();

        public static ModuleConfig ModuleConfig { get; private set; }

        public static ModuleInfo ModuleInfo => ModuleConfig.ModuleInfo;

        /// <summary>
        /// Where searches are sent (the broadcast address on a real network).
        /// </summary>
        public static IPAddress SearchAddress { get; private set; }

        /// <summary>
        /// The UDP port that devices listen on.
        /// </summary>
        public static int DevicePort { get; private set; }

        static BasicConfig()
        {
            Load();
        }

        public static void Load()
        {
            Settings.Clear();
            foreach (var line in File.ReadAllLines(FilePath))
            {
                var at = line.IndexOf('=');
                if (at > 0)
                {
                    Settings[line.Substring(0, at).Trim()] = line.Substring(at + 1).Trim();
                }
            }
            ModuleConfig = new ModuleConfig
            {
                IsShowName = bool.Parse(Settings["IsShowName"]),
                SoftVersion = Settings["SoftVersion"],
                ModuleInfo = new ModuleInfo
                {
                    IsHaveAFC = bool.Parse(Settings["IsHaveAFC"]),
                    IsHaveAEC = bool.Parse(Settings["IsHaveAEC"]),
                    IsHaveANS = bool.Parse(Settings["IsHaveANS"]),
                    TopoKey = Settings["TopoKey"],
                    InChnnNum = int.Parse(Settings["InChnnNum"])
                }
            };
            SearchAddress = IPAddress.Parse(Settings["SearchAddress"]);
            DevicePort = int.Parse(Settings["DevicePort"]);
            GlobalConfig.IsHaveDsp = bool.Parse(Settings["IsHaveDsp"]);
        }

        public static void Save()
        {
            File.WriteAllLines(FilePath, Settings.Select(s => s.Key + "=" + s.Value));
            Load();
        }
    }

    public class ModuleConfig
    {
        public bool IsShowName { get; set; }
        public string SoftVersion { get; set; }
        public ModuleInfo ModuleInfo { get; set; }
    }

    public class ModuleInfo
    {
        public bool IsHaveAFC { get; set; }
        public bool IsHaveAEC { get; set; }
        public bool IsHaveANS { get; set; }
        /// <summary>
        /// The topology key of the devices that this program can adjust.
        /// </summary>
        public string TopoKey { get; set; }
        public int InChnnNum { get; set; }
    }

    public static class GlobalConfig
    {
        public static bool IsHaveDsp { get; set; }
    }
}
