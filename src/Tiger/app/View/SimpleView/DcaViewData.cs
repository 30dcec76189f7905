/*
 * Holds one channel's DCA parameters; only the gain and mute values are copied by Paste, and Clone
 * builds a new instance with a cloned DcAerParam, pastes the source into it and copies ChanNumber.
 */
using Tiger.bas.DspParams;

namespace Tiger.app.View.SimpleView
{
    public class DcaViewData : ChanViewData<DcaViewData>
    {
        public DCAer DcAerParam = new DCAer();

        /// <summary>
        /// Accepts only a DcaViewData whose DcAerParam is not null, since Paste reads its Gain and
        /// Mute.
        /// </summary>
        public override bool CanPaste(IViewData viewData)
        {
            DcaViewData v = viewData as DcaViewData;
            return v != null && v.DcAerParam != null;
        }

        public override object Clone()
        {
            DcaViewData d = new DcaViewData()
            {
                DcAerParam = (DCAer)this.DcAerParam.Clone()
            };
            d.Paste(this);
            d.ChanNumber = this.ChanNumber;
            return d;
        }


        /// <summary>
        /// Writes into the existing Gain and Mute objects rather than replacing them; any other
        /// type is ignored.
        /// </summary>
        public override void Paste(IViewData viewData)
        {
            DcaViewData v = viewData as DcaViewData;
            if (v != null)
            {
                this.DcAerParam.Gain.Value = v.DcAerParam.Gain.Value;
                this.DcAerParam.Mute.Value = v.DcAerParam.Mute.Value;

            }

        }
    }
}
