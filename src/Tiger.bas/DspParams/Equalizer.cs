using System.Collections.Generic;
using Tiger.bas.NetData;

namespace Tiger.bas.DspParams
{
    /// <summary>
    /// One EQ band: frequency (Hz), gain (0.01 dB), bandwidth (0.01 octave) and bypass.
    /// </summary>
    public class Filter
    {
        public int ChnnIndex;
        public NotifyValue<ushort> Freq = new NotifyValue<ushort>(20, 20000, 1000);
        public NotifyValue<int> Gain = new NotifyValue<int>(-1500, 1500, 0);
        public NotifyValue<int> QValue = new NotifyValue<int>(5, 400, 100);
        public NotifyValue<bool> ByPass = new NotifyValue<bool>(false);
    }

    /// <summary>
    /// The five-band parametric EQ.
    /// </summary>
    public class Equalizer_P : BaseParam
    {
        public NotifyValue<bool> ByPassAll = new NotifyValue<bool>(false);
        public List<Filter> EQFilter = new List<Filter>();

        public Equalizer_P()
        {
            foreach (ushort freq in new ushort[] { 100, 250, 1000, 4000, 10000 })
            {
                var filter = new Filter();
                filter.Freq.Value = freq;
                EQFilter.Add(filter);
            }
        }
    }

    /// <summary>
    /// The 31-band graphic EQ: a gain (0.01 dB) a band and one bandwidth (0 narrow, 1 normal, 2 wide).
    /// </summary>
    public class Equalizer_G : BaseParam
    {
        public NotifyValue<bool> ByPassAll = new NotifyValue<bool>(false);
        public List<NotifyValue<int>> GEQGain = Values.List(31, -1500, 1500, 0);
        public NotifyValue<int> Bandwidth = new NotifyValue<int>(0, 2, 1);
        public NotifyValue<bool> FlattenAll = new NotifyValue<bool>(false);
    }
}
