/*
 * Holds a Mixer parameter set for one channel; Paste copies another AnsViewData's mixer values
 * into MixParam and ignores any other type, and Clone gives the copy its own cloned MixParam and
 * the same ChanNumber.
 */
using Tiger.bas.DspParams;
using Tiger.bas.NetData;

namespace Tiger.app.View.SimpleView
{
    public class AnsViewData : ChanViewData<AgcViewData>
    {
        public Mixer MixParam = new Mixer();

        public NotifyValue<string>[] InputChanName;

        public override bool CanPaste(IViewData viewData) => viewData is AnsViewData;



        public override void Paste(IViewData viewData)
        {
            AnsViewData v = viewData as AnsViewData;
            if (v != null)
            {
                this.MixParam.SetParamValue(v.MixParam);
            }
        }

        public override object Clone()
        {
            return new AnsViewData()
            {
                MixParam = (Mixer)this.MixParam.Clone(),
                ChanNumber=this.ChanNumber
            };

        }

    }
}
