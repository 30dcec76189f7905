/*
 * Holds one channel's compressor parameters; Paste copies another CompressViewData's values into
 * ComParam and ignores any other type, and Clone builds a new instance with a cloned ComParam and
 * the same ChanNumber.
 */
using Tiger.bas.DspParams;
using Tiger.bas.NetData;

namespace Tiger.app.View.SimpleView
{
    public class CompressViewData : ChanViewData<CompressViewData>
    {
        public Compress ComParam = new Compress();

        public override bool CanPaste(IViewData viewData) => viewData is CompressViewData;

        

        public override void Paste(IViewData viewData)
        {
            CompressViewData v = viewData as CompressViewData;
            if (v != null)
            {
                this.ComParam.SetParamValue(v.ComParam);
            }
        }

        public override object Clone()
        {
            return new CompressViewData()
            {                
                ComParam = (Compress)this.ComParam.Clone(),
                ChanNumber = this.ChanNumber
            };

        }

    }
}
