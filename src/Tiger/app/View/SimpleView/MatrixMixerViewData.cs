/*
 * View state for the matrix mixer, built on ViewData rather than ChanViewData. It has no channel
 * number or name, and Reset uses the type-only backup.
 */
using Tiger.bas.Configuration;
using Tiger.bas.NetData;

namespace Tiger.app.View.SimpleView
{
    public class MatrixMixerViewData : ViewData<MatrixMixerViewData>
    {
        public NotifyValue<string>[] DanteInChanName;
        public NotifyValue<string>[] DanteOutChanName;
        public NotifyValue<bool>[] ExtBypass = new NotifyValue<bool>[4];
        public NotifyValue<bool>[][] ExtMixer;
        public NotifyValue<short>[][] Gain;
        public NotifyValue<string>[] InputChanName;
        public NotifyValue<bool>[][] MixerValues;
        public NotifyValue<bool>[,] MixMatrixValues;
        public NotifyValue<string>[] OutputChanName;
        public NotifyValue<int>[] VisiInIndexs;
        public NotifyValue<int>[] VisiOutIndexs;
        public NotifyValue<int> InputNum = new NotifyValue<int>();
        public NotifyValue<int> OutputNum = new NotifyValue<int>();

        public override bool CanPaste(IViewData viewData)
        {
            return viewData is MatrixMixerViewData;
        }

        /// <summary>
        /// CanPaste accepts any MatrixMixerViewData, but this method copies nothing, so Reset has
        /// no effect here.
        /// </summary>
        public override void Paste(IViewData viewData)
        {
        }

        public override object Clone()
        {
            // Returns a blank instance: every array field is null except ExtBypass, which has four
            // null slots.
            return new MatrixMixerViewData();
        }
    }
}
