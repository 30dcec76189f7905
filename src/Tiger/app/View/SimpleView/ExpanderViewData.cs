/*
 * Holds one channel's expander parameters; CanPaste requires a non-null ExpParam, Paste copies its
 * values into this ExpParam, and Clone builds a new instance with a cloned ExpParam and the same
 * ChanNumber.
 */
using Tiger.bas.DspParams;
using Tiger.bas.NetData;

namespace Tiger.app.View.SimpleView
{
    public class ExpanderViewData : ChanViewData<ExpanderViewData>
    {
        public Expander ExpParam = new Expander();

        public override bool CanPaste(IViewData viewData)
        {
            ExpanderViewData v = viewData as ExpanderViewData;
            return v != null && v.ExpParam != null;
        }

        


        public override void Paste(IViewData viewData)
        {
            ExpanderViewData v = viewData as ExpanderViewData;
            if (v != null)
            {
                this.ExpParam.SetParamValue(v.ExpParam);
            }
        }

        public override object Clone()
        {
            return new ExpanderViewData()
            {
                ExpParam = (Expander)this.ExpParam.Clone(),
                ChanNumber = this.ChanNumber
            };

        }
    }
}
