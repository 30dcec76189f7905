/*
 * Holds the view state of one input channel: name, gain, meter, Phant, mute, sensitivities,
 * pre-meter choice and CommpressBypass, AgcBypass, EqualizerBypass and ExpanderBypass flags, which
 * start as true. Paste copies only the gain value, pre-meter flag and mute, while Clone carries
 * over the meter, channel number, pre-meter, gain and mute by cloning them, leaving the other
 * fields at their initializers.
 */
using Tiger.bas.NetData;
using Tiger.bas.DspParams;

namespace Tiger.app.View.SimpleView
{
    public class InputViewData : ChanViewData<InputViewData>
    {
        #region Input

        public NotifyValue<string> ChanName { get; set; } = new NotifyValue<string>();

        public NotifyValue<int> chanGain = new NotifyValue<int>(-7200, 1200, 0);

        /// <summary>
        /// Has no initializer, so it stays null until a meter is attached.
        /// </summary>
        public NotifyValue<float> MeterValue { get; set; }

        public NotifyValue<bool> Phant = new NotifyValue<bool>(false);

        public NotifyValue<bool> Mute = new NotifyValue<bool>();

        public NotifyValue<bool> CommpressBypass = new NotifyValue<bool>(true);

        public NotifyValue<bool> AgcBypass = new NotifyValue<bool>(true);

        public NotifyValue<bool> EqualizerBypass = new NotifyValue<bool>(true);

        public NotifyValue<bool> IsPreMeter { get; set; } = new NotifyValue<bool>();

        public NotifyValue<bool> ExpanderBypass = new NotifyValue<bool>(true);

        public NotifyValue<int> Sensitivity { get; set; } = new NotifyValue<int>();

        public NotifyValue<int> DisSensitivity { get; set; } = new NotifyValue<int>();

        public NotifyValue<int> ValidChanGain { get; set; } = new NotifyValue<int>();

        /// <summary>
        /// Wraps the chanGain field, so when Clone assigns ChanGain the clone's gain object comes
        /// from the source rather than from the field initializer.
        /// </summary>
        public NotifyValue<int> ChanGain { get => chanGain; set => chanGain = value; }

        public NotifyValue<bool> ShowTip = new NotifyValue<bool>();

        #endregion


        #region Mixer

        public NotifyValue<bool>[] Mix;
        #endregion

        public override bool CanPaste(IViewData viewData) => viewData is InputViewData;



        /// <summary>
        /// Writes into the existing ChanGain, IsPreMeter and Mute objects rather than replacing
        /// them; an argument of another type is ignored.
        /// </summary>
        public override void Paste(IViewData viewData)
        {
            InputViewData v = viewData as InputViewData;
            if (v != null)
            {
                this.ChanGain.Value = v.ChanGain.Value;
                this.IsPreMeter.Value = v.IsPreMeter.Value;

                this.Mute.Value = v.Mute.Value;
            }
        }

        public override object Clone()
        {
            InputViewData d = new InputViewData();
            // A source without a meter yields a clone whose MeterValue stays null.
            if (this.MeterValue != null)
            {
                d.MeterValue = MeterValue.Clone() as NotifyValue<float>;
            }
            d.ChanNumber = this.ChanNumber;

            d.IsPreMeter = this.IsPreMeter.Clone() as NotifyValue<bool>;
            if (this.ChanGain != null) d.ChanGain = this.ChanGain.Clone() as NotifyValue<int>;
            d.Mute = Mute.Clone() as NotifyValue<bool>;
            return d;
        }
    }
}
