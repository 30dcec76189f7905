/*
 * Bindable state for a USB view, with the same recording fields as UsbRecViewData plus mix flags
 * and a channel gain. CanPaste always reports false, Paste changes nothing, and Clone returns
 * null, so this type takes no part in copy and paste.
 */
using Tiger.bas.Manager;
using Tiger.bas.NetData;
using Tiger.bas.DspParams;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Threading;

namespace Tiger.app.View.SimpleView
{
    public class UsbViewData : ViewData<UsbViewData>
    {
        //是否显示提示
        public NotifyValue<bool> IsPlayListEmpty = new NotifyValue<bool>(true);
        public NotifyValue<bool> IsRecStart = new NotifyValue<bool>();
        //Usb Rec

        public NotifyValue<bool> Rec = new NotifyValue<bool>(false);

        //是否录音
        public NotifyValue<bool>[] RecordEnabled = new NotifyValue<bool>[32];
        //电平显示
        public NotifyValue<uint> RecordValued = new NotifyValue<uint>();
        //usb 录音名称
        public NotifyValue<string> RecordName = new NotifyValue<string>();
        //usb录音状态
        public NotifyValue<int> RecStatus = new NotifyValue<int>(0);
        //当前的录音时间
        public NotifyValue<string> RecordTime = new NotifyValue<string>();
        public NotifyValue<bool> Stop = new NotifyValue<bool>(false);
        //usb录音时间
        public NotifyValue<int> Toltime = new NotifyValue<int>();
        public NotifyValue<bool>[] UsbMountstatus = new NotifyValue<bool>[32];

        /// <summary>
        /// 当前要绑定的通道总值
        /// 设置了哪一个值，控制相应的通道指令就会发生变化 默认存储1个
        /// </summary>
        public NotifyValue<bool>[] Mix;
        /// <summary>
        /// 当前输出新增通道增益变量
        /// </summary>

        public NotifyValue<int> chanGain = new NotifyValue<int>();
        public NotifyValue<int> ChanGain
        {
            // The ChanGain property and the chanGain field refer to the same object.
            get { return chanGain; }
            set { chanGain = value; }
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
            return null;
        }
    }
}
