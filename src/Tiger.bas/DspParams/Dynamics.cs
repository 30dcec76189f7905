/*
 * Declares the compressor and limiter parameters as NotifyValue fields. Their declared order is
 * the order GetValues reports them in and SetParamValue pairs them in. Reordering or inserting
 * fields therefore changes which value of another instance each value is paired with.
 */
using Tiger.bas.NetData;

namespace Tiger.bas.DspParams
{
    /// <summary>
    /// The compressor: threshold (0.01 dB), ratio (x100), gain (0.01 dB), attack and decay (ms).
    /// </summary>
    public class Compress : BaseParam
    {
        /// <summary>
        /// These have to stay public instance fields, because BaseParam's reflection reads only
        /// those; a property would be left out of GetValues and Clone.
        /// </summary>
        public NotifyValue<bool> Bypass = new NotifyValue<bool>(false);
        public NotifyValue<int> CThresHold = new NotifyValue<int>(-4800, 0, -2000);
        public NotifyValue<int> CRatio = new NotifyValue<int>(100, 10000, 400);
        public NotifyValue<int> CGain = new NotifyValue<int>(0, 2400, 0);
        public NotifyValue<int> CAttack = new NotifyValue<int>(1, 500, 10);
        public NotifyValue<int> CDecay = new NotifyValue<int>(10, 5000, 100);
        public NotifyValue<float> GR = new NotifyValue<float>(0f);
        public NotifyValue<float> OutputMeter = new NotifyValue<float>(-100f);
    }

    /// <summary>
    /// The limiter: threshold (0.01 dB) and decay (ms).
    /// </summary>
    public class Limiter : BaseParam
    {
        public NotifyValue<bool> Bypass = new NotifyValue<bool>(false);
        public NotifyValue<int> LThresHold = new NotifyValue<int>(-4800, 0, -600);
        public NotifyValue<int> LDecay = new NotifyValue<int>(10, 5000, 100);
        public NotifyValue<float> EffectsDis = new NotifyValue<float>(0f);
        public NotifyValue<float> OutputMeter = new NotifyValue<float>(-100f);
    }
}
