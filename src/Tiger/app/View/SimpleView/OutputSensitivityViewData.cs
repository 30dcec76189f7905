/*
 * Bindable state for one output channel's invert, mute, sensitivity and Tel flags. Paste copies
 * only the mute and invert values from another instance. Clone builds a new instance through Paste
 * and then copies ChanNumber.
 */
using Tiger.bas.Manager;
using Tiger.bas.NetData;
using Tiger.bas.DspParams;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Threading;

namespace Tiger.app.View.SimpleView
{
    public class OutputSensitivityViewData : ChanViewData<OutputSensitivityViewData>
    {
        /// <summary>
        /// 当前要绑定的通道总值
        /// 设置了哪一个值，控制相应的通道指令就会发生变化 默认存储1个
        /// </summary>
        public NotifyValue<bool> InvertValue = new NotifyValue<bool>();
        /// <summary>
        /// 当前要绑定的新通道总值
        /// 设置了哪一个值，控制相应的通道指令就会发生变化 默认存储1个
        /// </summary>
        public NotifyValue<bool> MuteValue = new NotifyValue<bool>();
        /// <summary>
        /// 灵敏度
        /// </summary>
        public NotifyValue<int> SensitivityValue = new NotifyValue<int>();


        /// <summary>
        /// 当前要绑定的新通道的补偿延时
        /// </summary>
        public NotifyValue<bool> TelValue = new NotifyValue<bool>();

        /// <summary>
        /// 线调
        /// </summary>
        public NotifyValue<bool>[] TelValues;


        public override bool CanPaste(IViewData viewData)
        {
            return viewData is OutputSensitivityViewData;
        }

        public override void Paste(IViewData viewData)
        {
            // Callers must check CanPaste first. For any other type copyData is null and the next
            // line throws.
            OutputSensitivityViewData copyData = viewData as OutputSensitivityViewData;
            // Values are copied into this instance's own NotifyValue objects, so the two instances
            // do not share them. SensitivityValue and TelValue are not copied.
            this.MuteValue.Value = copyData.MuteValue.Value;
            this.InvertValue.Value = copyData.InvertValue.Value;
        }

        public override object Clone()
        {
            OutputSensitivityViewData cloneData = new OutputSensitivityViewData();
            // The clone therefore matches this instance only in mute, invert and channel number.
            cloneData.Paste(this);
            cloneData.ChanNumber = this.ChanNumber;
            return cloneData;
        }
    }
}
