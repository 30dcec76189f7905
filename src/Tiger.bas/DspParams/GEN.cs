/*
 * Declares the signal generator of an input. The nested SignalGen object makes GetValues report
 * "SignalGenAttr.Level" and "SignalGenAttr.Freq" ahead of "Avail" and "SignalGenType".
 */
using Tiger.bas.NetData;

namespace Tiger.bas.DspParams
{
    /// <summary>
    /// The signal generator of an input.
    /// </summary>
    public class GEN : BaseParam
    {
        public SignalGen SignalGenAttr = new SignalGen();
        public NotifyValue<bool> Avail = new NotifyValue<bool>(false);
        public NotifyValue<GenType> SignalGenType = new NotifyValue<GenType>(GenType.None);

        public class SignalGen
        {
            public NotifyValue<int> Level = new NotifyValue<int>(-7200, 0, -2000);
            public NotifyValue<ushort> Freq = new NotifyValue<ushort>(20, 20000, 1000);
        }
    }

    public enum GenType
    {
        /// <summary>
        /// The only member here, so SignalGenType can hold only None unless a cast gives it another
        /// number.
        /// </summary>
        None
    }
}
