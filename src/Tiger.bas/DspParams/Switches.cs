/*
 * Small parameter classes that each hold bypass flags, levels or a gain with mute. ANC and AFC
 * hold no values of their own.
 */
using Tiger.bas.NetData;

namespace Tiger.bas.DspParams
{
    public class Expander : BaseParam
    {
        public NotifyValue<bool> Bypass = new NotifyValue<bool>(false);
    }

    public class AGC : BaseParam
    {
        public NotifyValue<bool> Bypass = new NotifyValue<bool>(false);
    }

    public class Delay : BaseParam
    {
        public NotifyValue<bool> ByPass = new NotifyValue<bool>(false);
    }

    public class XOVER : BaseParam
    {
        public NotifyValue<bool> ByPass = new NotifyValue<bool>(false);
    }

    public class ANC : BaseParam
    {
    }

    public class AFC : BaseParam
    {
    }

    public class ANS : BaseParam
    {
        /// <summary>
        /// Clamped to 6..30 with a default of 12. A downloaded 40 becomes 30.
        /// </summary>
        public NotifyValue<short> ANSLevel = new NotifyValue<short>(6, 30, 12);
    }

    public class AEC : BaseParam
    {
        /// <summary>
        /// Clamped to 160..500 with a default of 300. AECNsLevel below keeps to 0..30.
        /// </summary>
        public NotifyValue<short> AECLevel = new NotifyValue<short>(160, 500, 300);
        public NotifyValue<short> AECNsLevel = new NotifyValue<short>(0, 30, 6);
    }

    public class Ducker : BaseParam
    {
        /// <summary>
        /// Ranged from -7200 to 0 with a default of -3000. A value of 500 is stored as 0.
        /// </summary>
        public NotifyValue<short> ThresHold = new NotifyValue<short>(-7200, 0, -3000);
    }

    public class DCAer : BaseParam
    {
        /// <summary>
        /// DCAer and Grouper use the same gain range as the channels.
        /// </summary>
        public NotifyValue<int> Gain = new NotifyValue<int>(-7200, 1200, 0);
        public NotifyValue<bool> Mute = new NotifyValue<bool>(false);
    }

    public class Grouper : BaseParam
    {
        public NotifyValue<int> Gain = new NotifyValue<int>(-7200, 1200, 0);
        public NotifyValue<bool> Mute = new NotifyValue<bool>(false);
    }
}
