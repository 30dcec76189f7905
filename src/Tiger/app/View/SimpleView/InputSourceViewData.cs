/*
 * Channel view state for an input source: generator settings, sensitivity, mute, invert, Phant and
 * router references. Paste copies most settings one by one, but it rebuilds both router references
 * for the target channel instead of copying them. Clone sets ChanNumber before pasting because
 * that rebuild reads it.
 */
using Tiger.bas.Configuration;
using Tiger.bas.DspParams;
using Tiger.bas.NetData;

namespace Tiger.app.View.SimpleView
{
    public class InputSourceViewData : ChanViewData<InputSourceViewData>
    {
        public NotifyValue<int> Dante1616InRouterValue = new NotifyValue<int>();
        public NotifyValue<int> DisSensitivity = new NotifyValue<int>(-27, 24, 24);
        public NotifyValue<bool> GAvail = new NotifyValue<bool>(false);
        public NotifyValue<ushort> GFreq = new NotifyValue<ushort>(20, 20000, 200);
        public NotifyValue<int> GLevel = new NotifyValue<int>(-7200, 0, 0);
        public NotifyValue<GenType> GType = new NotifyValue<GenType>(GenType.None);
        public NotifyValue<bool> Invert = new NotifyValue<bool>(false);
        public NotifyValue<int> MeterRefInRouterValue = new NotifyValue<int>();
        public NotifyValue<bool> Mute = new NotifyValue<bool>(false);
        public NotifyValue<int> OutputRefInRouterValue = new NotifyValue<int>();
        public NotifyValue<bool> Phant = new NotifyValue<bool>(false);
        public NotifyValue<string> RteChnName = new NotifyValue<string>();
        public NotifyValue<string> RteDevName = new NotifyValue<string>();
        public NotifyValue<int> Sensitivity = new NotifyValue<int>(0, 51, 0);

        public override bool CanPaste(IViewData viewData)
        {
            return viewData is InputSourceViewData;
        }

        public override void Paste(IViewData viewData)
        {
            var inputSourceViewData = viewData as InputSourceViewData;
            if (inputSourceViewData != null)
            {
                // If the source's meter reference equals its own channel, the target references
                // its own channel; otherwise it references ChanNumber + MaxChannelCount. Example:
                // a source on channel 2 with meter ref 2, pasted into channel 5, gives 5. With any
                // other meter ref, it gives 5 + BasicConfig.MaxChannelCount.
                var routRef = ChanNumber + ((inputSourceViewData.MeterRefInRouterValue.Value == inputSourceViewData.ChanNumber) ? 0 : BasicConfig.MaxChannelCount);

                MeterRefInRouterValue.Value = routRef;
                // The output reference is set from the same routRef, not from the source's
                // OutputRefInRouterValue.
                OutputRefInRouterValue.Value = routRef;
                Invert.Value = inputSourceViewData.Invert.Value;
                Sensitivity.Value = inputSourceViewData.Sensitivity.Value;
                Mute.Value = inputSourceViewData.Mute.Value;
                Phant.Value = inputSourceViewData.Phant.Value;
                GFreq.Value = inputSourceViewData.GFreq.Value;
                GLevel.Value = inputSourceViewData.GLevel.Value;
                GAvail.Value = inputSourceViewData.GAvail.Value;
                GType.Value = inputSourceViewData.GType.Value;
                DisSensitivity.Value = inputSourceViewData.DisSensitivity.Value;
            }
        }

        public override object Clone()
        {
            // ChanNumber must be set first, since Paste uses the target's ChanNumber to build
            // routRef. Dante1616InRouterValue and the Rte names are not cloned.
            var chanViewdata = new InputSourceViewData { ChanNumber = ChanNumber };
            chanViewdata.Paste(this);
            return chanViewdata;
        }
    }
}
