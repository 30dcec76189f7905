/*
 * Builds the device's full set of parameter objects, keyed by module name, with one list entry per
 * channel or instance. LoadDefaultTopo adds the lists on its first call. On later calls it passes
 * each fresh object to SetParamValue on the stored one at the same index, so the stored objects,
 * and their subscribers, stay in place. RaiseLoadTopoed lets DevManager signal the end of a
 * download through this object's event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tiger.bas.Common;
using Tiger.bas.DspParams;

namespace Tiger.bas.Manager
{
    /// <summary>
    /// The device's topology: every DSP parameter object, by module name and channel.
    /// </summary>
    public class Vertex
    {
        /// <summary>
        /// The key and the list index form the first two parts of each value address that
        /// DevManager builds.
        /// </summary>
        public Dictionary<string, List<BaseParam>> DspParamDic { get; } = new Dictionary<string, List<BaseParam>>();

        /// <summary>
        /// Raised after the device's stored values were loaded.
        /// </summary>
        public event EventHandler<NetEventArgs> LoadTopoed;

        public event EventHandler<NetEventArgs> LoadDefaultTopoed;

        public event EventHandler SaveTopoed;

        /// <summary>
        /// Creates the parameter objects the first time; afterwards sets their values back to the
        /// defaults in place, so every binding stays live.
        /// </summary>
        public void LoadDefaultTopo()
        {
            // CreateParams returns new objects on every call. After the first call, these objects
            // are used only as the source of defaults.
            foreach (var item in CreateParams())
            {
                // A missing key means this is the first load, so the whole fresh list is stored.
                if (!DspParamDic.ContainsKey(item.Key))
                {
                    DspParamDic.Add(item.Key, item.Value);
                    continue;
                }
                // The fresh and stored lists have the same length, because CreateParams always
                // builds the same counts.
                for (var i = 0; i < item.Value.Count; i++)
                {
                    // Each stored object is handed the fresh object at the same index. The object
                    // kept in the dictionary does not change.
                    DspParamDic[item.Key][i].SetParamValue(item.Value[i]);
                }
            }
            // The event is raised with null arguments.
            EventHelper.RaiseNetEvent(LoadDefaultTopoed, this, null);
        }

        /// <summary>
        /// Kept internal so that DevManager raises it after the last page of stored values.
        /// </summary>
        internal void RaiseLoadTopoed(NetEventArgs e)
        {
            EventHelper.RaiseNetEvent(LoadTopoed, this, e);
        }

        /// <summary>
        /// The counts fix the size of each list. For example, "GEN" has 16 entries and "AllMixer"
        /// has a single 34-by-64 mixer.
        /// </summary>
        private static Dictionary<string, List<BaseParam>> CreateParams()
        {
            // 34 inputs and outputs: 0-15 local, 16 USB/player, 17 spare, 18-33 Dante.
            return new Dictionary<string, List<BaseParam>>
            {
                { "InputSource", Create(34, () => new Inputter()) },
                { "Output", Create(34, () => new Outputter()) },
                { "GEN", Create(16, () => new GEN()) },
                { "Expander", Create(16, () => new Expander()) },
                { "INPEQ5", Create(16, () => new Equalizer_P()) },
                { "OUTPEQ31", Create(16, () => new Equalizer_G()) },
                { "AGC", Create(16, () => new AGC()) },
                { "Compress", Create(16, () => new Compress()) },
                { "Delay", Create(16, () => new Delay()) },
                { "XOVER", Create(16, () => new XOVER()) },
                { "Limiter", Create(16, () => new Limiter()) },
                { "DCA", Create(16, () => new DCAer()) },
                { "AllMixer", Create(1, () => new Mixer(34, 64)) },
                { "INAFCMixer", Create(1, () => new Mixer(34, 4)) },
                { "INDuckerMixer", Create(1, () => new Mixer(34, 2)) },
                { "AutoMixer", Create(1, () => new AutoMixer()) },
                { "InAGCRouter", Create(1, () => new Router(66)) },
                { "InRouter", Create(1, () => new Router(32)) },
                { "InDuckerRouter", Create(1, () => new Router(16)) },
                { "InMeter", Create(1, () => new Meter()) },
                { "OutMeter3", Create(1, () => new Meter()) },
                { "AEC", Create(1, () => new AEC()) },
                { "InANS", Create(1, () => new ANS()) },
                { "AFC", Create(1, () => new AFC()) },
                { "InDucker", Create(1, () => new Ducker()) },
                { "InANC", Create(1, () => new ANC()) }
            };
        }

        private static List<BaseParam> Create(int count, Func<BaseParam> create)
        {
            // Calls create once per index, so Create(16, ...) gives 16 distinct objects.
            return Enumerable.Range(0, count).Select(i => create()).ToList();
        }
    }
}
