/*
 * Holds per-channel view state for the Aec block in two variants, each made of NotifyValue fields
 * and arrays. In both types, paste and clone move only the local and remote mixer selections;
 * every other field is left to whatever fills it elsewhere. Clone first sizes fresh mixer arrays
 * to match the source and then pastes into them, so Paste always writes into elements that already
 * exist.
 */
using Tiger.bas.Configuration;
using Tiger.bas.NetData;

namespace Tiger.app.View.SimpleView
{
    /// <summary>
    /// The fuller variant. Its arrays start null, apart from the outer ExtMixerValues array of
    /// three null rows. LocalMixerValues and RemoteMixerValues must be assigned before Paste or
    /// Clone runs, since both read their Length.
    /// </summary>
    public class AecViewData : ChanViewData<AecViewData>
    {
        public NotifyValue<short> AecLevel = new NotifyValue<short>();
        //降噪
        public NotifyValue<short> AecNsLevel = new NotifyValue<short>();
        public NotifyValue<bool> DuckerMixerValues = new NotifyValue<bool>();
        public NotifyValue<bool> SplMixerValues = new NotifyValue<bool>();
        public NotifyValue<int> InAnCrouter = new NotifyValue<int>();
        public NotifyValue<int> InDuckerrouter = new NotifyValue<int>();

        public NotifyValue<bool>[] DanteInAutoMixerValues;
        public NotifyValue<bool>[][] ExtMixerValues = new NotifyValue<bool>[3][];
        public NotifyValue<bool>[] DanteMixerValues;
        public NotifyValue<bool>[] DanteOutMixerValues;
        public NotifyValue<bool>[] DanteRemoteMixerValues;
        public NotifyValue<bool>[] ExtBypass;
        public NotifyValue<bool>[] InAutoMixerValues;
        public NotifyValue<string>[] InputChanName;
        public NotifyValue<bool>[] LocalMixerValues;
        public NotifyValue<bool>[] RemoteMixerValues;

        public override bool CanPaste(IViewData viewData)
        {
            return viewData is AecViewData;
        }

        /// <summary>
        /// Expects CanPaste to have returned true, because any other argument leaves aecViewData
        /// null. The loops run over this object's array lengths, so the source arrays must be at
        /// least as long; extra source elements are ignored.
        /// </summary>
        public override void Paste(IViewData viewData)
        {
            var aecViewData = viewData as AecViewData;

            for (var i = 0; i < LocalMixerValues.Length; i++)
            {
                LocalMixerValues[i].Value = aecViewData.LocalMixerValues[i].Value;
            }

            for (var i = 0; i < RemoteMixerValues.Length; i++)
            {
                RemoteMixerValues[i].Value = aecViewData.RemoteMixerValues[i].Value;
            }
        }

        public override object Clone()
        {
            // InitCloneData gives same-length arrays of new NotifyValue objects so Paste has
            // elements to write into. ChanNumber and the scalar levels are not copied, so the
            // clone keeps ChanNumber at -1 and its default level values.
            var chanViewdata = new AecViewData
            {
                LocalMixerValues = InitCloneData(LocalMixerValues),
                RemoteMixerValues = InitCloneData(RemoteMixerValues)
            };
            chanViewdata.Paste(this);
            return chanViewdata;
        }
    }

    /// <summary>
    /// Follows the same copy rules as AecViewData, for the variant without Dante arrays or level
    /// fields.
    /// </summary>
    public class AecViewLData : ChanViewData<AecViewLData>
    {
        public NotifyValue<bool>[][] ExtMixerValues = new NotifyValue<bool>[3][];
        public NotifyValue<bool>[] ExtBypass;
        public NotifyValue<string>[] InputChanName;
        public NotifyValue<bool>[] LocalMixerValues;
        public NotifyValue<bool>[] RemoteMixerValues;

        public override bool CanPaste(IViewData viewData)
        {
            return viewData is AecViewLData;
        }

        public override void Paste(IViewData viewData)
        {
            var aecViewData = viewData as AecViewLData;

            for (var i = 0; i < LocalMixerValues.Length; i++)
            {
                LocalMixerValues[i].Value = aecViewData.LocalMixerValues[i].Value;
            }

            for (var i = 0; i < RemoteMixerValues.Length; i++)
            {
                RemoteMixerValues[i].Value = aecViewData.RemoteMixerValues[i].Value;
            }
        }

        public override object Clone()
        {
            var chanViewdata = new AecViewLData
            {
                LocalMixerValues = InitCloneData(LocalMixerValues),
                RemoteMixerValues = InitCloneData(RemoteMixerValues)
            };
            chanViewdata.Paste(this);
            return chanViewdata;
        }
    }
}
