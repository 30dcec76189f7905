using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;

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
        /// Every setting of the file, in its order.
        /// </summary>
        public static Dictionary<string, string> Settings { get; private set; }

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
            var settings = new Dictionary<string, string>();
            foreach (var line in File.ReadAllLines(FilePath))
            {
                var at = line.IndexOf('=');
                if (at > 0)
                {
                    settings[line.Substring(0, at).Trim()] = line.Substring(at + 1).Trim();
                }
            }
            Use(settings);
        }

        /// <summary>
        /// Writes the settings to the file and uses them; a value that does not parse throws and
        /// leaves the file and the settings in use as they were.
        /// </summary>
        public static void Save(Dictionary<string, string> settings)
        {
            Use(settings);
            File.WriteAllLines(FilePath, Settings.Select(s => s.Key + "=" + s.Value));
        }

        private static void Use(Dictionary<string, string> settings)
        {
            var moduleConfig = new ModuleConfig
            {
                IsShowName = bool.Parse(settings["IsShowName"]),
                SoftVersion = settings["SoftVersion"],
                ModuleInfo = new ModuleInfo
                {
                    IsHaveAFC = bool.Parse(settings["IsHaveAFC"]),
                    IsHaveAEC = bool.Parse(settings["IsHaveAEC"]),
                    IsHaveANS = bool.Parse(settings["IsHaveANS"]),
                    TopoKey = settings["TopoKey"],
                    InChnnNum = int.Parse(settings["InChnnNum"])
                }
            };
            var searchAddress = IPAddress.Parse(settings["SearchAddress"]);
            var devicePort = int.Parse(settings["DevicePort"]);
            var isHaveDsp = bool.Parse(settings["IsHaveDsp"]);
            Settings = settings;
            ModuleConfig = moduleConfig;
            SearchAddress = searchAddress;
            DevicePort = devicePort;
            GlobalConfig.IsHaveDsp = isHaveDsp;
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
        /// <summary>
        /// Whatever is read first, the config file is loaded before this is read.
        /// </summary>
        static GlobalConfig()
        {
            RuntimeHelpers.RunClassConstructor(typeof(BasicConfig).TypeHandle);
        }

        public static bool IsHaveDsp { get; set; }
    }
}
