/*
 * Channel view state for the Ans mixer block, again split into a full type and an L type. Only the
 * L type supports paste, moving MixerValues entries and the ducker and Spl flags. The full type's
 * CanPaste is false and its Paste does nothing. Both Clone methods allocate a matching MixerValues
 * array of new NotifyValue objects and then paste into it.
 */
using Tiger.bas.Configuration;
using Tiger.bas.DspParams;
using Tiger.bas.NetData;

namespace Tiger.app.View.SimpleView
{
    public class InAnsMixerViewData : ChanViewData<InAnsMixerViewData>
    {
        public NotifyValue<short> AnsLevel = new NotifyValue<short>();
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
        /// Returns false for any argument, including another InAnsMixerViewData.
        /// </summary>
        public override bool CanPaste(IViewData viewData)
        {
            return false;
        }

        /// <summary>
        /// A no-op, so Clone below returns default values and Reset restores nothing.
        /// </summary>
        public override void Paste(IViewData viewData)
        {
        }

        public override object Clone()
        {
            // The clone gets a same-length MixerValues array with default contents. AnsLevel,
            // ByPass and ChanNumber are not carried over.
            var chanViewdata = new InAnsMixerViewData { MixerValues = InitCloneData(MixerValues) };

            chanViewdata.Paste(this);

            return chanViewdata;
        }
    }

    public class InAnsMixerViewLData : ChanViewData<InAnsMixerViewLData>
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
            return viewData is InAnsMixerViewLData;
        }

        public override void Paste(IViewData viewData)
        {
            // An argument that is not an InAnsMixerViewLData leaves this null, so callers check
            // CanPaste first. ByPass and the router indexes are not pasted.
            var inAnsMixerViewLData = viewData as InAnsMixerViewLData;
            for (var i = 0; i < MixerValues.Length; i++)
            {
                MixerValues[i].Value = inAnsMixerViewLData.MixerValues[i].Value;
            }
            DuckerMixerValues.Value = inAnsMixerViewLData.DuckerMixerValues.Value;
            SplMixerValues.Value = inAnsMixerViewLData.SplMixerValues.Value;
        }

        public override object Clone()
        {
            // MixerValues must be allocated first: Paste writes into existing elements, and a null
            // array would fail at MixerValues.Length.
            var chanViewdata = new InAnsMixerViewLData { MixerValues = InitCloneData(MixerValues) };

            chanViewdata.Paste(this);

            return chanViewdata;
        }
    }
}
