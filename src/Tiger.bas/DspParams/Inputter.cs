/*
 * Holds the values of one input channel, each a NotifyValue created with its default. Values made
 * with a range keep within it.
 */
using Tiger.bas.NetData;

namespace Tiger.bas.DspParams
{
    /// <summary>
    /// An input channel: name, gain (0.01 dB), sensitivity, meter point, mute, phantom power.
    /// </summary>
    public class Inputter : BaseParam
    {
        public NotifyValue<string> Alias = new NotifyValue<string>(string.Empty);
        /// <summary>
        /// Ranged from -7200 to 1200 in 0.01 dB, which is -72 dB to +12 dB, with a default of 0 dB.
        /// A gain of 1500 is clamped to 1200.
        /// </summary>
        public NotifyValue<int> ChanGain = new NotifyValue<int>(-7200, 1200, 0);
        public NotifyValue<int> Sensitivity = new NotifyValue<int>(-6, 42, 6);
        public NotifyValue<int> DisSensitivity = new NotifyValue<int>(0);
        public NotifyValue<bool> IsPre = new NotifyValue<bool>(false);
        public NotifyValue<bool> Mute = new NotifyValue<bool>(false);
        public NotifyValue<bool> ShowTip = new NotifyValue<bool>(false);
        public NotifyValue<bool> Phant = new NotifyValue<bool>(false);
        public NotifyValue<bool> Invert = new NotifyValue<bool>(false);
    }
}
