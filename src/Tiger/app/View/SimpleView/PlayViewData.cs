/*
 * Bindable state for a playback view: an empty-list hint that starts true, transport buttons,
 * meter value, mix flags, gain, mute and 32-slot record and USB mount arrays. No paste or clone
 * behaviour is defined in this class.
 */
using Tiger.bas.Manager;
using Tiger.bas.NetData;
using Tiger.bas.DspParams;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Threading;

namespace Tiger.app.View.SimpleView
{
    public class PlayViewData : ViewData<PlayViewData>
    {
        //是否显示提示
        public NotifyValue<bool> IsPlayListEmpty = new NotifyValue<bool>(true);

        /// <summary>
        /// Dsp通道数据
        /// </summary>
        public NotifyValue<float> MeterValue { get; set; }

        /// <summary>
        /// 当前要绑定的通道总值
        /// 设置了哪一个值，控制相应的通道指令就会发生变化 默认存储1个
        /// </summary>
        public NotifyValue<bool>[] Mix;
        public NotifyValue<bool> Nextbtn = new NotifyValue<bool>();
        //Usb
        public NotifyValue<bool> Playpau = new NotifyValue<bool>();
        public NotifyValue<bool> Prebtn = new NotifyValue<bool>();

        //是否录音
        public NotifyValue<bool>[] RecordEnabled = new NotifyValue<bool>[32];
        //电平显示
        public NotifyValue<uint> RecordValued = new NotifyValue<uint>();

        public NotifyValue<bool> Stopbtn = new NotifyValue<bool>();
        public NotifyValue<bool>[] UsbMountstatus = new NotifyValue<bool>[32];
        /// <summary>
        /// 新增通道增益变量
        /// </summary>
        public NotifyValue<int> ChanGain
        {
            // Returns the chanGain field declared below. Field initializers run when the object is
            // constructed, so the field is set before this getter can be called.
            get { return chanGain; }
            set { chanGain = value; }
        }
        /// <summary>
        /// 新增通道增益变量
        /// </summary>
        public NotifyValue<int> chanGain = new NotifyValue<int>();
        public NotifyValue<bool> mute = new NotifyValue<bool>();
        public NotifyValue<bool> Mute
        {
            get { return mute; }
            set { mute = value; }
        }
    }
}
