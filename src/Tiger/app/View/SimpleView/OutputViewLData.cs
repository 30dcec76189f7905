/*
 * Bindable state for one output channel, with the same members and behaviour as OutputViewData. It
 * holds the name, gain with bounds, mute, sensitivity, pre-meter flag, bypass flags and record
 * slots. Each underscore-named property returns and replaces the same NotifyValue as its field.
 * Paste copies sensitivity, gain bounds and value, the pre-meter flag and mute, but only from
 * another OutputViewLData. Clone pastes into a new instance and copies ChanNumber. It then swaps
 * in cloned gain, valid gain, mute and pre-meter objects, so the copy does not share those objects
 * with the source.
 */
using Tiger.bas.Manager;
using Tiger.bas.NetData;
using Tiger.bas.DspParams;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Threading;

namespace Tiger.app.View.SimpleView
{
    public class OutputViewLData : ChanViewData<OutputViewLData>
    {
        /// <summary>
        /// 模拟输出通道名称
        /// </summary>
        public NotifyValue<string> ChanName { get; set; } = new NotifyValue<string>();
        /// <summary>
        /// 新增通道增益变量
        /// </summary>
        public NotifyValue<int> chanGain = new NotifyValue<int>();

        public NotifyValue<bool> DelayBypass = new NotifyValue<bool>();
        public Tiger.bas.NetData.NotifyValue<bool> Delay_bypass
        {
            // Same object as the DelayBypass field, and the other underscore-named properties
            // below follow the same pattern.
            get { return DelayBypass; }
            set { DelayBypass = value; }
        }


        public NotifyValue<bool> EqualizerBypass = new NotifyValue<bool>();
        public Tiger.bas.NetData.NotifyValue<bool> Equalizer_bypass
        {
            get { return EqualizerBypass; }
            set { EqualizerBypass = value; }
        }

        public NotifyValue<bool> InvertDisable = new NotifyValue<bool>();
        public Tiger.bas.NetData.NotifyValue<bool> Invert_disable
        {
            get { return InvertDisable; }
            set { InvertDisable = value; }
        }
        /// <summary>
        /// 是否有效
        /// </summary>
        public NotifyValue<bool> IsPreMeter { get; set; } = new NotifyValue<bool>();
        public NotifyValue<bool> LimitBypass = new NotifyValue<bool>();
        public Tiger.bas.NetData.NotifyValue<bool> Limit_bypass
        {
            get { return LimitBypass; }
            set { LimitBypass = value; }
        }
        /// <summary>
        /// 当前要绑定的通道总值
        /// 设置了哪一个值，控制相应的通道指令就会发生变化 默认存储1个
        /// </summary>
        public NotifyValue<bool>[] Mix;
        /// <summary>
        /// 当前要绑定的通道开关
        /// </summary>
        public NotifyValue<bool> Mute { get; set; } = new NotifyValue<bool>();

        //是否录音
        public NotifyValue<bool>[] RecordEnabled = new NotifyValue<bool>[32];
        //电平显示
        public NotifyValue<uint> RecordValued = new NotifyValue<uint>();
        /// <summary>
        /// 灵敏度
        /// </summary>
        public NotifyValue<int> Sensitivity { get; set; } = new NotifyValue<int>();
        public NotifyValue<bool> ShowTip = new NotifyValue<bool>();
        /// <summary>
        /// 有效的增益值
        /// </summary>
        public NotifyValue<int> ValidChanGain { get; set; } = new NotifyValue<int>();
        public NotifyValue<bool> XoverBypass = new NotifyValue<bool>();
        public Tiger.bas.NetData.NotifyValue<bool> Xover_bypass
        {
            get { return XoverBypass; }
            set { XoverBypass = value; }
        }

        /// <summary>
        /// Dsp通道数据
        /// </summary>
        public NotifyValue<float> MeterValue { get; set; }
        /// <summary>
        /// 新增通道增益变量
        /// </summary>
        public NotifyValue<int> ChanGain
        {
            // The ChanGain property and the chanGain field refer to the same object.
            get { return chanGain; }
            set { chanGain = value; }
        }

        public override bool CanPaste(IViewData viewData)
        {
            return viewData is OutputViewLData;
        }

        public override void Paste(IViewData viewData)
        {
            // If the argument is not an OutputViewLData, copyData is null and nothing is copied.
            OutputViewLData copyData = viewData as OutputViewLData;
            if (copyData != null)
            {
                Sensitivity.Value = copyData.Sensitivity.Value;
                // The gain's Max and min are copied before its Value.
                ChanGain.Max = copyData.ChanGain.max;
                ChanGain.min = copyData.ChanGain.min;
                ChanGain.Value = copyData.ChanGain.Value;
                IsPreMeter.Value = copyData.IsPreMeter.Value;
                Mute.Value = copyData.Mute.Value;
            }
        }

        public override object Clone()
        {
            OutputViewLData cloneData = new OutputViewLData();
            cloneData.Paste(this);
            cloneData.ChanNumber = this.ChanNumber;
            if (ChanGain!=null)
            {
                // This overwrites the ChanGain object that Paste filled with a clone of this
                // instance's object.
                cloneData.ChanGain = ChanGain.Clone() as NotifyValue<int>;
            }
            if (ValidChanGain!=null)
            {
                cloneData.ValidChanGain = ValidChanGain.Clone() as NotifyValue<int>;
            }
            if (Mute!=null)
            {
                cloneData.Mute = Mute.Clone() as NotifyValue<bool>;
            }
            // Unlike the three values above, this line has no null check.
            cloneData.IsPreMeter = IsPreMeter.Clone() as NotifyValue<bool>;
            return cloneData;
        }
    }
}
