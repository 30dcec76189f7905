/*
 * Channel view state for the Afc mixer block, in a full variant and an L variant. The full variant
 * refuses paste and copies nothing, so its Clone returns default values and the inherited Reset
 * leaves everything unchanged. The L variant copies its MixerValues array element by element, plus
 * the ducker and Spl flags. Its Clone sizes a new MixerValues array to match before pasting into
 * it.
 */
using Tiger.bas.Configuration;
using Tiger.bas.DspParams;
using Tiger.bas.NetData;

namespace Tiger.app.View.SimpleView
{
    public class InAfcMixerViewData : ChanViewData<InAfcMixerViewData>
    {
        public NotifyValue<short> AfcLevel = new NotifyValue<short>();
        public NotifyValue<bool> ByPass = new NotifyValue<bool>();
        public NotifyValue<bool> DuckerMixerValues = new NotifyValue<bool>();
        public NotifyValue<int> InAnCrouter = new NotifyValue<int>();
        public NotifyValue<int> InDuckerrouter = new NotifyValue<int>();
        public NotifyValue<bool> SplMixerValues = new NotifyValue<bool>();
        public NotifyValue<bool>[] DanteInAutoMixerValues;
        public NotifyValue<bool>[] DanteMixerValues;
        public NotifyValue<bool>[] DanteOutMixerValues;
        public NotifyValue<bool>[] InAncMixerValues;
        public NotifyValue<bool>[] InAutoMixerValues;
        public NotifyValue<bool>[] InDuckerMixerValues;
        public NotifyValue<string>[] InputChanName;
        public NotifyValue<bool>[] MixerValues;

        /// <summary>
        /// Always false, so code that checks CanPaste never pastes into this type.
        /// </summary>
        public override bool CanPaste(IViewData viewData)
        {
            return false;
        }

        /// <summary>
        /// Empty: Reset fetches a backup and calls this method, so Reset changes nothing here.
        /// </summary>
        public override void Paste(IViewData viewData)
        {
        }

        public override object Clone()
        {
            // Because Paste is empty, the clone's MixerValues hold fresh default NotifyValue
            // objects, not the source's values, and ChanNumber stays -1.
            var chanViewdata = new InAfcMixerViewData { MixerValues = InitCloneData(MixerValues) };

            chanViewdata.Paste(this);

            return chanViewdata;
        }

    }

    public class InAfcMixerViewLData : ChanViewData<InAfcMixerViewLData>
    {
        public NotifyValue<bool> ByPass = new NotifyValue<bool>();

        public NotifyValue<bool> DuckerMixerValues = new NotifyValue<bool>();
        public NotifyValue<int> InAnCrouter = new NotifyValue<int>();
        public NotifyValue<int> InDuckerrouter = new NotifyValue<int>();
        public NotifyValue<bool> SplMixerValues = new NotifyValue<bool>();
        public NotifyValue<bool>[] InAncMixerValues;
        public NotifyValue<bool>[] InAutoMixerValues;
        public NotifyValue<bool>[] InDuckerMixerValues;
        public NotifyValue<string>[] InputChanName;
        public NotifyValue<bool>[] MixerValues;

        public override bool CanPaste(IViewData viewData)
        {
            return viewData is InAfcMixerViewLData;
        }

        public override void Paste(IViewData viewData)
        {
            // Expects CanPaste to have returned true. The loop runs over this object's MixerValues
            // length, so the source array must be at least that long.
            var inAfcMixerViewLData = viewData as InAfcMixerViewLData;
            for (var i = 0; i < MixerValues.Length; i++)
            {
                MixerValues[i].Value = inAfcMixerViewLData.MixerValues[i].Value;
            }
            DuckerMixerValues.Value = inAfcMixerViewLData.DuckerMixerValues.Value;
            SplMixerValues.Value = inAfcMixerViewLData.SplMixerValues.Value;

        }

        public override object Clone()
        {
            // The new MixerValues array must exist before Paste, which indexes into it. The
            // clone's other array fields stay null.
            var chanViewdata = new InAfcMixerViewLData { MixerValues = InitCloneData(MixerValues) };

            chanViewdata.Paste(this);

            return chanViewdata;
        }
    }
}
