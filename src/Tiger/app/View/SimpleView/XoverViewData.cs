/*
 * Wraps one XOVER parameter block for a channel. Paste hands the other instance's block to
 * SetParamValue, and Clone pairs a cloned block with the same channel number.
 */
using Tiger.bas.Manager;
using Tiger.bas.NetData;
using Tiger.bas.DspParams;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Threading;

namespace Tiger.app.View.SimpleView
{
    public class XoverViewData : ChanViewData<XoverViewData>
    {
        /// <summary>
        /// 音频处理模块
        /// </summary>
        public XOVER XoverParam = new XOVER();

        public override bool CanPaste(IViewData viewData)
        {
            return viewData is XoverViewData;
        }

        public override void Paste(IViewData viewData)
        {
            // Callers must check CanPaste first. For any other type copyData is null and the next
            // line throws.
            XoverViewData copyData = viewData as XoverViewData;
            this.XoverParam.SetParamValue(copyData.XoverParam);
        }

        public override object Clone()
        {
            // Because XoverParam is cloned, the copy does not share its parameter block with the
            // source.
            return new XoverViewData() { XoverParam = this.XoverParam.Clone() as XOVER, ChanNumber = this.ChanNumber };
        }
    }
}
