/*
 * Holds one channel's graphic EQ along with crossover parameters and a filter list. CanPaste
 * requires a non-null GEqParam, and only GEqParam is copied by Paste.
 */
using System.Collections.Generic;

using Tiger.bas.DspParams;
using Tiger.bas.NetData;

namespace Tiger.app.View.SimpleView
{
    public class GeqViewData : ChanViewData<EqViewData>
    {
        //EQ
        public Equalizer_G GEqParam = new Equalizer_G();
       
        public XOVER XoverParam = new XOVER();
        public List<Filter> GeqFilter = new List<Filter>();

        public override bool CanPaste(IViewData viewData)
        {
            GeqViewData v = viewData as GeqViewData;
            return v != null && v.GEqParam != null;
        }

        public override void Paste(IViewData viewData)
        {
            GeqViewData v = viewData as GeqViewData;
            if (v != null)
            {
                this.GEqParam.SetParamValue(v.GEqParam);
            }

        }

        /// <summary>
        /// Only GEqParam is cloned; the new instance gets its own new XoverParam and empty
        /// GeqFilter from the field initializers, then receives the source's EQ values and
        /// ChanNumber.
        /// </summary>
        public override object Clone()
        {
            GeqViewData d = new GeqViewData()
            {
                GEqParam = (Equalizer_G)this.GEqParam.Clone()
            };
            d.Paste(this);
            d.ChanNumber = ChanNumber;
            return d;
        }
    }
}
