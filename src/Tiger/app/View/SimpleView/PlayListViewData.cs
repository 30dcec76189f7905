/*
 * Bindable state for a playlist view: an empty-list hint that starts true, transport buttons,
 * gain, mute and 32-slot record and USB mount arrays. CanPaste always reports false and Paste
 * changes nothing. Clone returns a fresh instance with default values rather than a copy of this
 * one.
 */
using Tiger.bas.Manager;
using Tiger.bas.NetData;
using Tiger.bas.DspParams;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Threading;

namespace Tiger.app.View.SimpleView
{
    public class PlayListViewData : ViewData<PlayListViewData>
    {
        //是否显示提示
        public NotifyValue<bool> IsPlayListEmpty = new NotifyValue<bool>(true);
        /// <summary>
        /// 新增通道增益变量
        /// </summary>
        public NotifyValue<int> chanGain = new NotifyValue<int>();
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
            // ChanGain and Mute return and replace the same objects as the chanGain and mute
            // fields.
            get { return chanGain; }
            set { chanGain = value; }
        }
        public NotifyValue<bool> mute = new NotifyValue<bool>();
        public NotifyValue<bool> Mute
        {
            get { return mute; }
            set { mute = value; }
        }

        public override bool CanPaste(IViewData viewData)
        {
            return false;
        }

        public override void Paste(IViewData viewData)
        {
        }

        public override object Clone()
        {
            // None of this instance's state is carried over into the new instance.
            return new PlayListViewData();
        }
    }
}
