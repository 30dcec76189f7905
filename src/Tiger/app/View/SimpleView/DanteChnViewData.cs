/*
 * Holds the Dante channel routing grid as jagged arrays of mixer flags, gains and external mixer
 * flags, plus input and output meter values, Dante channel names and a four-slot ExtBypass array;
 * CanPaste accepts only another DanteChnViewData.
 */
using Tiger.bas.NetData;
using Tiger.bas.DspParams;

namespace Tiger.app.View.SimpleView
{
    public class DanteChnViewData : ViewData<DanteChnViewData>
    {
        /// <summary>
        /// The four slots start as null until filled elsewhere.
        /// </summary>
        public NotifyValue<bool>[] ExtBypass = new NotifyValue<bool>[4];
        public NotifyValue<bool>[][] ExtMixer;
        public NotifyValue<short>[][] Gain;
        public NotifyValue<bool>[][] MixerValues;
        public NotifyValue<float>[] InMeterValues;
        public NotifyValue<float>[] OutMeterValues;
        public NotifyValue<string>[] DanteInChanName;
        public NotifyValue<string>[] DanteOutChanName;
        public override bool CanPaste(IViewData viewData) => viewData is DanteChnViewData;



        public override void Paste(IViewData viewData)
        {

        }

        public override object Clone()
        {
            return new DanteChnViewData();
        }
    }
}
