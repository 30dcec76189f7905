/*
 * Holds the view state of a ducker: its parameters, AFC and ANS flags, a router selection, mixer
 * flags and gains, output mixer flags and a Router. Paste writes values into objects this instance
 * already owns, and Clone relies on that by building fresh containers first and then pasting
 * itself into them.
 */
using Tiger.bas.NetData;
using Tiger.bas.DspParams;

namespace Tiger.app.View.SimpleView
{
    public class DuckerViewData : ViewData<DuckerViewData>
    {
        public Ducker DuckerParam = new Ducker();


        public Router AutoMixerDuckerRouter;

        public NotifyValue<bool> AfcValue = new NotifyValue<bool>();

        public NotifyValue<string>[] InputChanName;
        public NotifyValue<bool> AnsValue = new NotifyValue<bool>();

        public NotifyValue<short>[] MixerGains;
        public NotifyValue<bool>[] MixerValues;
        public NotifyValue<bool>[] OutputMixerValues { get; set; }


        public NotifyValue<int> RouterValue = new NotifyValue<int>();




        public override bool CanPaste(IViewData viewData) => viewData is DuckerViewData;



        /// <summary>
        /// Expects a DuckerViewData, as CanPaste checks; any other argument makes v null and the
        /// first dereference throws. Each loop is bounded by this side's array length and reads the
        /// same index from the source, so with 4 output flags here and 2 in the source, index 2
        /// throws.
        /// </summary>
        public override void Paste(IViewData viewData)
        {
            DuckerViewData v = viewData as DuckerViewData;

            this.DuckerParam.SetParamValue(v.DuckerParam);
            RouterValue.Value = v.RouterValue.Value;
            AfcValue.Value = v.AfcValue.Value;
            AnsValue.Value = v.AnsValue.Value;

            for (int mi = 0; mi < this.MixerValues.Length; mi++)
            {
                this.MixerValues[mi].Value = v.MixerValues[mi].Value;
            }
            for (int mi = 0; mi < this.MixerGains.Length; mi++)
            {
                this.MixerGains[mi].Value = v.MixerGains[mi].Value;
            }

            for (int i = 0; i < OutputMixerValues.Length; i++)
            {
                this.OutputMixerValues[i].Value = v.OutputMixerValues[i].Value;
            }
            for (int i = 0; i < AutoMixerDuckerRouter.RouterOuterArray.Length; i++)
            {
                this.AutoMixerDuckerRouter.RouterOuterArray[i].Value = v.AutoMixerDuckerRouter.RouterOuterArray[i].Value;
            }

        }

        public override object Clone()
        {
            // The router and the three arrays are assigned before Paste, because Paste reads their
            // lengths and writes into their elements.
            DuckerViewData d = new DuckerViewData()
            {
                DuckerParam = (Ducker)this.DuckerParam.Clone(),
                AutoMixerDuckerRouter=(Router)this.AutoMixerDuckerRouter.Clone(),
                MixerValues=InitCloneData(MixerValues),
                MixerGains=InitCloneData(MixerGains),
                OutputMixerValues=InitCloneData(OutputMixerValues),

            };
            d.Paste(this);
            return d;
        }

    }
}
