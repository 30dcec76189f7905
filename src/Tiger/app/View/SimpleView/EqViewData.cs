/*
 * Holds one channel's parametric EQ; a paste is allowed only between EQs with the same number of
 * filters, and Clone clones EqParam, pastes the source into it and copies ChanNumber.
 */
using Tiger.bas.DspParams;
using Tiger.bas.NetData;

namespace Tiger.app.View.SimpleView
{
    public class EqViewData : ChanViewData<EqViewData>
    {
        //EQ
        public Equalizer_P EqParam = new Equalizer_P();

        /// <summary>
        /// A source with 10 filters is refused by a target with 8, since SetParamValue would pair
        /// filters one to one.
        /// </summary>
        public override bool CanPaste(IViewData viewData)
        {
            EqViewData v = viewData as EqViewData;
            if (v != null && v.EqParam != null && v.EqParam.EQFilter.Count == this.EqParam.EQFilter.Count)
            {
                return true;
            }
            return false;

        }

        public override void Paste(IViewData viewData)
        {
            EqViewData v = viewData as EqViewData;
            if (v != null)
            {
                this.EqParam.SetParamValue(v.EqParam);
            }

        }

        public override object Clone()
        {
            EqViewData d = new EqViewData()
            {
                EqParam = (Equalizer_P)this.EqParam.Clone()
            };
            d.Paste(this);
            d.ChanNumber = ChanNumber;
            return d;
        }
    }
}
