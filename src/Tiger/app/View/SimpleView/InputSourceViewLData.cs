/*
 * Holds the same input-source state as InputSourceViewData without the Dante1616 router field. It
 * follows the same paste and clone rules: settings are copied one by one, and router references
 * are rebuilt for the target channel.
 */
using Tiger.bas.Configuration;
using Tiger.bas.DspParams;
using Tiger.bas.NetData;

namespace Tiger.app.View.SimpleView
{
    public class InputSourceViewLData : ChanViewData<InputSourceViewLData>
    {
        public NotifyValue<int> DisSensitivity = new NotifyValue<int>(-27, 24, 24);
        public NotifyValue<bool> GAvail = new NotifyValue<bool>(false);
        public NotifyValue<ushort> GFreq = new NotifyValue<ushort>(20, 20000, 200);
        public NotifyValue<int> GLevel = new NotifyValue<int>(-7200, 0, 0);
        public NotifyValue<GenType> GType = new NotifyValue<GenType>(GenType.None);
        public NotifyValue<bool> Invert = new NotifyValue<bool>(false);
        public NotifyValue<int> MeterRefInRouterValue = new NotifyValue<int>();
        public NotifyValue<bool> Mute = new NotifyValue<bool>(false);
        public NotifyValue<int> OutputRefInRouterValue = new NotifyValue<int>();
        public NotifyValue<bool> Phant = new NotifyValue<bool>(false); //幻象电源
        public NotifyValue<string> RteChnName = new NotifyValue<string>();
        public NotifyValue<string> RteDevName = new NotifyValue<string>();
        public NotifyValue<int> Sensitivity = new NotifyValue<int>(0, 51, 0);

        public override bool CanPaste(IViewData viewData)
        {
            return viewData is InputSourceViewLData;
        }

        public override void Paste(IViewData viewData)
        {
            // A mismatched argument makes the cast null, and the paste is skipped without error.
            var inputSourceViewLData = viewData as InputSourceViewLData;
            if (inputSourceViewLData != null)
            {
                // routRef is ChanNumber when the source's meter reference points at the source's
                // own channel, and ChanNumber + MaxChannelCount otherwise. For example, pasting
                // channel 0 (meter ref 0) onto channel 3 gives 3. Both references take this value,
                // so a differing source OutputRefInRouterValue is not kept.
                var routRef = ChanNumber + ((inputSourceViewLData.MeterRefInRouterValue.Value == inputSourceViewLData.ChanNumber) ? 0 : BasicConfig.MaxChannelCount);

                MeterRefInRouterValue.Value = routRef;
                OutputRefInRouterValue.Value = routRef;
                Invert.Value = inputSourceViewLData.Invert.Value;
                Sensitivity.Value = inputSourceViewLData.Sensitivity.Value;
                Mute.Value = inputSourceViewLData.Mute.Value;
                Phant.Value = inputSourceViewLData.Phant.Value;
                GFreq.Value = inputSourceViewLData.GFreq.Value;
                GLevel.Value = inputSourceViewLData.GLevel.Value;
                GAvail.Value = inputSourceViewLData.GAvail.Value;
                GType.Value = inputSourceViewLData.GType.Value;
                DisSensitivity.Value = inputSourceViewLData.DisSensitivity.Value;
            }
        }

        public override object Clone()
        {
            // Assigning ChanNumber before Paste keeps a self-referencing meter reference on the
            // same channel in the copy. ChannelName and the Rte names are not copied.
            var chanViewdata = new InputSourceViewLData { ChanNumber = ChanNumber };
            chanViewdata.Paste(this);
            return chanViewdata;
        }
    }
}
