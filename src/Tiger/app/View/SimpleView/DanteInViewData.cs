/*
 * Holds the values that one Dante input channel strip binds to, each a NotifyValue, and lets
 * strips be copied. Paste writes another strip's gain, pre-meter and mute into this strip's
 * existing NotifyValue objects, so anything bound to them sees the change. Clone builds a new
 * strip with clones of the meter, pre-meter, gain and mute values and the same channel number. Its
 * other values are freshly created with their defaults.
 */
using Tiger.bas.Configuration;
using Tiger.bas.DspParams;
using Tiger.bas.NetData;

namespace Tiger.app.View.SimpleView
{
    public class DanteInViewData : ChanViewData<DanteInViewData>
    {
        public NotifyValue<bool> AgcBypass = new NotifyValue<bool>(true);

        /// <summary>
        /// Starts at 0 and is held between -7200 and 1200. ParamRulesTests shows 5000, set on a
        /// value built this way, becoming 1200.
        /// </summary>
        public NotifyValue<int> chanGain = new NotifyValue<int>(-7200, 1200, 0);
        public NotifyValue<bool> CommpressBypass = new NotifyValue<bool>(true);
        public NotifyValue<bool> EqualizerBypass = new NotifyValue<bool>(true);
        public NotifyValue<bool> ExpanderBypass = new NotifyValue<bool>(true);
        public NotifyValue<bool> Mute = new NotifyValue<bool>();
        public NotifyValue<bool> Phant = new NotifyValue<bool>(false); //幻象电源
        public NotifyValue<bool> ShowTip = new NotifyValue<bool>();
        /// <summary>
        /// Not created here, so it stays null until something else assigns it, and Clone does not
        /// copy it.
        /// </summary>
        public NotifyValue<bool>[] Mix;

        public NotifyValue<string> ChanName { get; set; } = new NotifyValue<string>();
        public NotifyValue<float> MeterValue { get; set; }
        public NotifyValue<int> ChanGain
        {
            get { return chanGain; }
            set { chanGain = value; }
        }
        public NotifyValue<int> ValidChanGain { get; set; } = new NotifyValue<int>();
        public NotifyValue<int> Sensitivity { get; set; } = new NotifyValue<int>();
        public NotifyValue<bool> IsPreMeter { get; set; } = new NotifyValue<bool>();

        public override bool CanPaste(IViewData viewData)
        {
            return viewData is DanteInViewData;
        }

        public override void Paste(IViewData viewData)
        {
            var danteInViewData = viewData as DanteInViewData;
            // A strip of any other type makes the cast null, and then the paste does nothing.
            if (danteInViewData != null)
            {
                ChanGain.Value = danteInViewData.ChanGain.Value;
                IsPreMeter.Value = danteInViewData.IsPreMeter.Value;
                Mute.Value = danteInViewData.Mute.Value;
            }
        }

        public override object Clone()
        {
            var chanViewdata = new DanteInViewData();
            if (MeterValue != null)
            {
                chanViewdata.MeterValue = MeterValue.Clone() as NotifyValue<float>;
            }
            chanViewdata.ChanNumber = ChanNumber;

            chanViewdata.IsPreMeter = IsPreMeter.Clone() as NotifyValue<bool>;
            if (ChanGain != null)
            {
                chanViewdata.ChanGain = ChanGain.Clone() as NotifyValue<int>;
            }

            chanViewdata.Mute = Mute.Clone() as NotifyValue<bool>;
            return chanViewdata;
        }
    }
}
