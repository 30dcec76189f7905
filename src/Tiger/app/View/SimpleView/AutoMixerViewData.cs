/*
 * Holds the view state of an auto mixer: its AutoMixer and Mixer parameters, AFC and ANS flags,
 * mixer flags, a ducker Router, and Dante mixer flags and names. Paste writes values into objects
 * this instance already owns, and Clone builds fresh containers first and then pastes itself into
 * them.
 */
using Tiger.bas.NetData;
using Tiger.bas.DspParams;

namespace Tiger.app.View.SimpleView
{
    public class AutoMixerViewData : ViewData<AutoMixerViewData>
    {
        public AutoMixer AutoMixerParam = new AutoMixer();
        public Mixer MixerParam = new Mixer();
        public Router AutoMixerDuckerRouter;

        public NotifyValue<bool> AfcValue = new NotifyValue<bool>();
        public NotifyValue<bool> AnsValue = new NotifyValue<bool>();

        /// <summary>
        /// Starts as an empty array, so Paste copies no mixer flags until a longer array is
        /// assigned.
        /// </summary>
        public NotifyValue<bool>[] MixerValues = new NotifyValue<bool>[0];
        public NotifyValue<bool>[] OutputMixerValues { get; set; }


        public NotifyValue<bool>[] DanteMixerValues;
        public NotifyValue<bool>[] DanteOutMixerValues;
        public NotifyValue<string>[] InputChanName;
        public NotifyValue<string>[] DanteInputChanName;

        public override bool CanPaste(IViewData viewData) => viewData is AutoMixerViewData;



        /// <summary>
        /// Expects an AutoMixerViewData, as CanPaste checks, and throws on anything else. It copies
        /// the AutoMixer values, AFC and ANS flags, mixer flags and router outputs, each loop
        /// bounded by this side's length; MixerParam is left as it is.
        /// </summary>
        public override void Paste(IViewData viewData)
        {
            AutoMixerViewData v = viewData as AutoMixerViewData;
            this.AutoMixerParam.SetParamValue(v.AutoMixerParam);
            AfcValue.Value = v.AfcValue.Value;
            AnsValue.Value = v.AnsValue.Value;

            for (int mi = 0; mi < this.MixerValues.Length; mi++)
            {
                this.MixerValues[mi].Value = v.MixerValues[mi].Value;
            }

            for (int i = 0; i < AutoMixerDuckerRouter.RouterOuterArray.Length; i++)
            {
                this.AutoMixerDuckerRouter.RouterOuterArray[i].Value = v.AutoMixerDuckerRouter.RouterOuterArray[i].Value;
            }

        }

        /// <summary>
        /// MixerParam reaches the clone only through the cloning here, since Paste does not copy
        /// it; the router and mixer array are assigned first because Paste writes into them.
        /// </summary>
        public override object Clone()
        {
            AutoMixerViewData d = new AutoMixerViewData()
            {
                 AutoMixerParam=(AutoMixer)this.AutoMixerParam.Clone(),
                  MixerParam = (Mixer)this.MixerParam.Clone(),
                  AutoMixerDuckerRouter=(Router) this.AutoMixerDuckerRouter.Clone(),
                  MixerValues=InitCloneData(MixerValues)


            };
            d.Paste(this);
            return d;
        }

    }
}
