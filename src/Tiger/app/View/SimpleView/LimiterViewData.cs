/*
 * Channel view state that wraps a Limiter. Paste delegates to the Limiter's SetParamValue, and
 * Clone delegates to the Limiter's Clone.
 */
using Tiger.bas.DspParams;
using Tiger.bas.NetData;

namespace Tiger.app.View.SimpleView
{
    public class LimiterViewData : ChanViewData<LimiterViewData>
    {
        public Limiter LimParam = new Limiter();

        public override bool CanPaste(IViewData viewData)
        {
            return viewData is LimiterViewData;
        }

        public override void Paste(IViewData viewData)
        {
            var limiterViewData = viewData as LimiterViewData;
            LimParam.SetParamValue(limiterViewData.LimParam);
        }

        public override object Clone()
        {
            // Unlike the other view data types, this Clone does not go through Paste. It clones
            // the Limiter directly and copies ChanNumber.
            return new LimiterViewData { LimParam = (Limiter)LimParam.Clone(), ChanNumber = ChanNumber };
        }
    }
}
