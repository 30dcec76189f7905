/*
 * Holds one channel's delay parameters; Paste copies values into DelayParam, and Clone builds a
 * new instance with a cloned DelayParam and the same ChanNumber.
 */
using Tiger.bas.DspParams;
using Tiger.bas.NetData;

namespace Tiger.app.View.SimpleView
{
    public class DelayViewData : ChanViewData<DelayViewData>
    {
        public Delay DelayParam = new Delay();

        public override bool CanPaste(IViewData viewData) => viewData is DelayViewData;

        /// <summary>
        /// Has no null check, so the argument must be a DelayViewData, which CanPaste checks.
        /// </summary>
        public override void Paste(IViewData viewData)
        {
            var v = viewData as DelayViewData;
            DelayParam.SetParamValue(v.DelayParam);
        }

        public override object Clone()
        {
            return new DelayViewData()
            {
                DelayParam = (Delay)this.DelayParam.Clone(),
                ChanNumber = this.ChanNumber
            };
        }
    }
}
