/*
 * Holds the view state of an ANC block: its parameters, AFC and ANS flags, a ducker threshold, a
 * router selection, mixer flags and gains, output mixer flags and a Router. Paste writes values
 * into objects this instance already owns instead of replacing them, and Clone depends on that by
 * building fresh containers first and then pasting itself into them.
 */
using Tiger.bas.NetData;
using Tiger.bas.DspParams;

namespace Tiger.app.View.SimpleView
{
    public class AncViewData:ViewData<AncViewData>
    {
        public ANC AncParam = new ANC();

        public NotifyValue<bool> AfcValue = new NotifyValue<bool>();
        public NotifyValue<bool> AnsValue = new NotifyValue<bool>();
        public NotifyValue<short> DuckerThresHold = new NotifyValue<short>();
        public Router AutoMixerSplRouter;
        public NotifyValue<int> RouterValue = new NotifyValue<int>();
        public NotifyValue<string>[] InputChanName;

        public NotifyValue<short>[] MixerGains;
        public NotifyValue<bool>[] MixerValues;
        public NotifyValue<bool>[] OutputMixerValues { get; set; }

        public NotifyValue<bool>[] AllMixerValues;

        public override bool CanPaste(IViewData viewData) => viewData is AncViewData;



        /// <summary>
        /// Expects an AncViewData, which CanPaste checks; any other argument makes v null and the
        /// first dereference throws. Each loop runs over this instance's array length and reads the
        /// same index from the source, so the source arrays must be at least as long: with 8 mixer
        /// flags here and 6 in the source, index 6 throws.
        /// </summary>
        public override void Paste(IViewData viewData)
        {
            AncViewData v = viewData as AncViewData;

            this.AncParam.SetParamValue(v.AncParam);
            RouterValue.Value = v.RouterValue.Value;
            AfcValue.Value = v.AfcValue.Value;
            AnsValue.Value = v.AnsValue.Value;
            DuckerThresHold.Value = v.DuckerThresHold.Value;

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
            for (int i = 0; i < AutoMixerSplRouter.RouterOuterArray.Length; i++)
            {
                this.AutoMixerSplRouter.RouterOuterArray[i].Value = v.AutoMixerSplRouter.RouterOuterArray[i].Value;
            }

        }

        public override object Clone()
        {
            // The router and mixer arrays are set before Paste runs, because Paste reads their
            // lengths and writes into their elements and would throw on null arrays.
            AncViewData d = new AncViewData()
            {
                AncParam = (ANC)this.AncParam.Clone(),
                 AutoMixerSplRouter =(Router)this.AutoMixerSplRouter.Clone(),
                 MixerValues=InitCloneData(MixerValues),
                 MixerGains=InitCloneData(MixerGains),
                 OutputMixerValues=InitCloneData(OutputMixerValues)

            };
            d.Paste(this);
            return d;
        }

    }
}
