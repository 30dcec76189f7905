/*
 * Holds the view state of one Dante output channel: name, gain, meter, sensitivity, mute, record
 * flags and per-stage bypass flags, several reachable under two property names. Paste copies
 * sensitivity, the gain range and value, the pre-meter flag and mute into existing objects, while
 * Clone pastes only when a meter is attached and then swaps in cloned gain, valid-gain, mute and
 * pre-meter objects.
 */
using Tiger.bas.DspParams;
using Tiger.bas.NetData;

namespace Tiger.app.View.SimpleView
{
    public class DanteOutViewData : ChanViewData<DanteOutViewData>
    {
        #region Output

        public NotifyValue<string> ChanName { get; set; } = new NotifyValue<string>();

        public NotifyValue<int> chanGain = new NotifyValue<int>();

        public NotifyValue<int> ValidChanGain { get; set; } = new NotifyValue<int>();

        /// <summary>
        /// Has no initializer, so it stays null until a meter is attached; Clone uses that to
        /// decide whether to paste.
        /// </summary>
        public NotifyValue<float> MeterValue { get; set; }

        public NotifyValue<int> Sensitivity { get; set; } = new NotifyValue<int>();

        /// <summary>
        /// Has 32 slots that start as null.
        /// </summary>
        public NotifyValue<bool>[] RecordEnabled = new NotifyValue<bool>[32];

        public NotifyValue<uint> RecordValued = new NotifyValue<uint>();

        /// <summary>
        /// Reads and writes the chanGain field, so assigning ChanGain replaces that field.
        /// </summary>
        public NotifyValue<int> ChanGain { get => chanGain; set => chanGain = value; }

        public NotifyValue<bool> Mute { get; set; } = new NotifyValue<bool>();

        public NotifyValue<bool> InvertDisable = new NotifyValue<bool>();

        public NotifyValue<bool> DelayBypass = new NotifyValue<bool>();

        public NotifyValue<bool> XoverBypass = new NotifyValue<bool>();

        public NotifyValue<bool> EqualizerBypass = new NotifyValue<bool>();

        public NotifyValue<bool> LimitBypass = new NotifyValue<bool>();

        public NotifyValue<bool> IsPreMeter { get; set; } = new NotifyValue<bool>();
        public NotifyValue<bool> ShowTip = new NotifyValue<bool>();
        
        #endregion


        #region Mixer

        public NotifyValue<bool>[] Mix;
        #endregion
        #region Eq
        /// <summary>
        /// Aliases the DelayBypass field; the underscore names below likewise share storage with
        /// the fields of matching names, so a change through either name is seen by both.
        /// </summary>
        public NotifyValue<bool> Delay_bypass { get => DelayBypass; set => DelayBypass = value; }

        public NotifyValue<bool> Xover_bypass { get => XoverBypass; set => XoverBypass = value; }

        public NotifyValue<bool> Equalizer_bypass { get => EqualizerBypass; set => EqualizerBypass = value; }

        public NotifyValue<bool> Invert_disable { get => InvertDisable; set => InvertDisable = value; }

        public NotifyValue<bool> Limit_bypass { get => LimitBypass; set => LimitBypass = value; }

        #endregion
        public override bool CanPaste(IViewData viewData) => viewData is DanteOutViewData;



        public override void Paste(IViewData viewData)
        {
            DanteOutViewData v = viewData as DanteOutViewData;
            if (v != null)
            {
                this.Sensitivity.Value = v.Sensitivity.Value;
                // The gain's upper and lower limits are copied before its value.
                this.ChanGain.Max = v.ChanGain.max;
                this.ChanGain.min = v.ChanGain.min;
                this.ChanGain.Value = v.ChanGain.Value;
                this.IsPreMeter.Value = v.IsPreMeter.Value;
                this.Mute.Value = v.Mute.Value;
            }
        }

        /// <summary>
        /// With a null MeterValue, Paste is skipped, so the clone keeps the default Sensitivity and
        /// ChanNumber yet still gets cloned ChanGain, ValidChanGain, Mute and IsPreMeter below;
        /// MeterValue itself is not carried over in either case.
        /// </summary>
        public override object Clone()
        {
            DanteOutViewData d = new DanteOutViewData();
            if (this.MeterValue != null)
            {
                d.Paste(this);
                d.ChanNumber = this.ChanNumber;
            }

            // These replace the objects Paste wrote into, so the clone ends up holding objects
            // produced by NotifyValue.Clone.
            if (this.ChanGain != null) d.ChanGain = this.ChanGain.Clone() as NotifyValue<int>;
            if (this.ValidChanGain != null) d.ValidChanGain = this.ValidChanGain.Clone() as NotifyValue<int>;
            if (Mute != null) d.Mute = Mute.Clone() as NotifyValue<bool>;
            d.IsPreMeter = IsPreMeter.Clone() as NotifyValue<bool>;


            return d;
        }
    }
}
