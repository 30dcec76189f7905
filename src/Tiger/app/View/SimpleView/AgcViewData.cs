/*
 * Holds one channel's AGC parameters for copy and paste between views: Paste writes another
 * AgcViewData's values into the existing AgcParam, and Clone builds a new instance with a cloned
 * AgcParam and the same ChanNumber.
 */
using Tiger.bas.NetData;
using Tiger.bas.DspParams;

namespace Tiger.app.View.SimpleView
{
    public class AgcViewData : ChanViewData<AgcViewData>
    {
        public AGC AgcParam = new AGC();

        public override bool CanPaste(IViewData viewData) => viewData is AgcViewData;



        public override void Paste(IViewData viewData)
        {
            if (viewData is AgcViewData data)
            {
                this.AgcParam.SetParamValue(data.AgcParam);
            }
        }

        public override object Clone()
        {
            return new AgcViewData()
            {
                AgcParam = (AGC)this.AgcParam.Clone(),

                ChanNumber = this.ChanNumber
            };
        }
    }
}
