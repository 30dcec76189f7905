/*
 * Bindable state that pairs an input side and an output side of one channel, each with a name,
 * gain, valid gain, mute and mix flags. CanPaste accepts another TelQicViewData, but Paste leaves
 * this instance unchanged. Clone copies the channel number and clones each name, gain, valid gain
 * and mute value, so the copy shares none of those objects with the source.
 */
using Tiger.bas.Manager;
using Tiger.bas.NetData;
using Tiger.bas.DspParams;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Threading;

namespace Tiger.app.View.SimpleView
{
    public class TelQicViewData : ChanViewData<TelQicViewData>
    {
        /// <summary>
        /// 当前输入新增通道增益变量
        /// </summary>
        public NotifyValue<int> inChanGain = new NotifyValue<int>();
        public NotifyValue<string> InChanName { get; set; } = new NotifyValue<string>();

        /// <summary>
        /// 当前要绑定的通道总值
        /// 设置了哪一个值，控制相应的通道指令就会发生变化 默认存储1个
        /// </summary>
        public NotifyValue<bool>[] InMix;
        /// <summary>
        /// 当前要绑定的通道开关
        /// </summary>
        public NotifyValue<bool> InMute = new NotifyValue<bool>();
        /// <summary>
        /// 当前输入有效的增益值
        /// </summary>
        public NotifyValue<int> InValidchanGain { get; set; } = new NotifyValue<int>();
        /// <summary>
        /// 当前输入新增通道增益变量
        /// </summary>
        public NotifyValue<int> InChanGain
        {
            // InChanGain and OutChanGain return and replace the same objects as the inChanGain and
            // outChanGain fields.
            get { return inChanGain; }
            set { inChanGain = value; }
        }
        /// <summary>
        /// 当前输出新增通道增益变量
        /// </summary>
        public NotifyValue<int> outChanGain = new NotifyValue<int>();
        public NotifyValue<string> OutChanName { get; set; } = new NotifyValue<string>();

        /// <summary>
        /// 当前要绑定的通道总值
        /// 设置了哪一个值，控制相应的通道指令就会发生变化 默认存储1个
        /// </summary>
        public NotifyValue<bool>[] OutMix;
        /// <summary>
        /// 当前要绑定的通道开关
        /// </summary>
        public NotifyValue<bool> OutMute = new NotifyValue<bool>();
        /// <summary>
        /// 当前输出有效的增益值
        /// </summary>
        public NotifyValue<int> OutValidchanGain { get; set; } = new NotifyValue<int>();
        /// <summary>
        /// 当前输出新增通道增益变量
        /// </summary>
        public NotifyValue<int> OutChanGain
        {
            get { return outChanGain; }
            set { outChanGain = value; }
        }

        public override bool CanPaste(IViewData viewData)
        {
            return  viewData is TelQicViewData;
        }

        public override void Paste(IViewData viewData)
        {
        }

        public override object Clone()
        {
            TelQicViewData cloneData = new TelQicViewData();
            cloneData.ChanNumber = ChanNumber;
            // Each of these Clone calls requires the source member to be non-null, or the call
            // throws.
            cloneData.InChanName = InChanName.Clone() as NotifyValue<string>;
            cloneData.InChanGain = InChanGain.Clone() as NotifyValue<int>;
            cloneData.InValidchanGain = InValidchanGain.Clone() as NotifyValue<int>;
            cloneData.InMute = InMute.Clone() as NotifyValue<bool>;
            cloneData.OutChanName = OutChanName.Clone() as NotifyValue<string>;
            cloneData.OutChanGain = OutChanGain.Clone() as NotifyValue<int>;
            cloneData.OutValidchanGain = OutValidchanGain.Clone() as NotifyValue<int>;
            cloneData.OutMute = OutMute.Clone() as NotifyValue<bool>;
            // InMix and OutMix are not copied, so in the returned instance they are null.
            return cloneData;
        }
    }
}
