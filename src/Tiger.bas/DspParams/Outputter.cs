/*
 * Holds the values of one output channel, each a NotifyValue with its default. The ranged channel
 * gain sits beside flags, counters and text for recording and playback.
 */
using Tiger.bas.NetData;

namespace Tiger.bas.DspParams
{
    /// <summary>
    /// An output channel, with the USB recorder and player state of the USB output.
    /// </summary>
    public class Outputter : BaseParam
    {
        public NotifyValue<string> Alias = new NotifyValue<string>(string.Empty);
        /// <summary>
        /// Uses the same -7200 to 1200 range as the input gain, in 0.01 dB. Sensitivity and
        /// ValidChanGain below have no range, so no value set on them is clamped.
        /// </summary>
        public NotifyValue<int> ChanGain = new NotifyValue<int>(-7200, 1200, 0);
        public NotifyValue<int> Sensitivity = new NotifyValue<int>(0);
        public NotifyValue<bool> IsPre = new NotifyValue<bool>(false);
        public NotifyValue<int> ValidChanGain = new NotifyValue<int>(0);
        public NotifyValue<bool> Mute = new NotifyValue<bool>(false);
        public NotifyValue<bool> ShowTip = new NotifyValue<bool>(false);
        public NotifyValue<bool> Invert = new NotifyValue<bool>(false);
        public NotifyValue<bool> Tel = new NotifyValue<bool>(false);
        /// <summary>
        /// Values.Array gives 32 separate values, so each slot notifies on its own.
        /// </summary>
        public NotifyValue<bool>[] RecordEnabled = Values.Array(32, false);
        /// <summary>
        /// Also 32 separate values, all starting false.
        /// </summary>
        public NotifyValue<bool>[] UsbMountstatus = Values.Array(32, false);
        public NotifyValue<uint> RecordValued = new NotifyValue<uint>(0);
        public NotifyValue<int> Type = new NotifyValue<int>(0);
        public NotifyValue<string> RecFilename = new NotifyValue<string>(string.Empty);
        public NotifyValue<int> toltime = new NotifyValue<int>(0);
        public NotifyValue<bool> recstop = new NotifyValue<bool>(false);
        public NotifyValue<bool> IsRecStart = new NotifyValue<bool>(false);
        public NotifyValue<bool> recstartpau = new NotifyValue<bool>(false);
        public NotifyValue<int> RecStatus = new NotifyValue<int>(0);
        public NotifyValue<string> RecordTime = new NotifyValue<string>(string.Empty);
        /// <summary>
        /// The only playback flag here that starts true. The flags around it start false.
        /// </summary>
        public NotifyValue<bool> IsPlayListEmpty = new NotifyValue<bool>(true);
        public NotifyValue<bool> playpu = new NotifyValue<bool>(false);
        public NotifyValue<bool> pre = new NotifyValue<bool>(false);
        public NotifyValue<bool> next = new NotifyValue<bool>(false);
        public NotifyValue<bool> stop = new NotifyValue<bool>(false);
    }
}
