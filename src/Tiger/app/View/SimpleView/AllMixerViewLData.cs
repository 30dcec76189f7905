/*
 * Holds a mixer grid like AllMixerViewData, with added InIndex and OutIndex arrays alongside the
 * gains, external mixer flags, channel names and a four-slot ExtBypass array whose slots start as
 * null; CanPaste accepts only another AllMixerViewLData.
 */
using Tiger.bas.NetData;
using Tiger.bas.DspParams;

namespace Tiger.app.View.SimpleView
{
    public class AllMixerViewLData : ViewData<AllMixerViewLData>
    {
        public NotifyValue<bool>[] ExtBypass = new NotifyValue<bool>[4];
        public NotifyValue<int>[] InIndex;
        public NotifyValue<int>[] OutIndex;
        public NotifyValue<bool>[][] ExtMixer;
        public NotifyValue<short>[][] Gain;
        public NotifyValue<bool>[][] MixerValues;
        public NotifyValue<string>[] InputChanName;
        public NotifyValue<string>[] OutputChanName;
        public override bool CanPaste(IViewData viewData) => viewData is AllMixerViewLData;



        public override void Paste(IViewData viewData)
        {

        }

        public override object Clone()
        {
            return new AllMixerViewLData();
        }
    }
}
