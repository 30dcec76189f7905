using Tiger.bas.Manager;
using Tiger.bas.NetData;
using Tiger.bas.DspParams;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Threading;

namespace Tiger.app.View.SimpleView
{
    /// <summary>
    /// Holds two bindable flags that show or hide the input and output text on a meter. CanPaste
    /// accepts OutputViewData, but Paste leaves this instance unchanged and Clone returns null.
    /// </summary>
    public class MeterViewData :ViewData<MeterViewData>
    {

        public NotifyValue<bool> ShowInText = new NotifyValue<bool>();
        public NotifyValue<bool> ShowOutText = new NotifyValue<bool>();

        public override bool CanPaste(IViewData viewData)
        {
            return viewData is OutputViewData;
        }

        public override void Paste(IViewData viewData)
        {
        }

        public override object Clone()
        {
            return null;
        }
    }
}
