using System;
using System.Linq;
using System.Windows;

namespace Tiger.Gui.Controls.Base
{
    /// <summary>
    /// An equaliser diagram: a logarithmic frequency axis from 20 Hz to 20 kHz and a gain axis
    /// from YArrayStr.
    /// </summary>
    public class EqBase : DiagramBase
    {
        public static readonly DependencyProperty CanChangeFreqProperty = DependencyProperty.Register(
            nameof(CanChangeFreq), typeof(bool), typeof(EqBase),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty CanChangeGainProperty = DependencyProperty.Register(
            nameof(CanChangeGain), typeof(bool), typeof(EqBase),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty CanChangeQProperty = DependencyProperty.Register(
            nameof(CanChangeQ), typeof(bool), typeof(EqBase),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender));

        static EqBase()
        {
            XArrayStrProperty.OverrideMetadata(typeof(EqBase),
                new FrameworkPropertyMetadata("20,50,100,200,500,1000,2000,5000,10000,20000"));
        }

        public bool CanChangeFreq
        {
            get { return (bool)GetValue(CanChangeFreqProperty); }
            set { SetValue(CanChangeFreqProperty, value); }
        }

        public bool CanChangeGain
        {
            get { return (bool)GetValue(CanChangeGainProperty); }
            set { SetValue(CanChangeGainProperty, value); }
        }

        public bool CanChangeQ
        {
            get { return (bool)GetValue(CanChangeQProperty); }
            set { SetValue(CanChangeQProperty, value); }
        }

        /// <summary>
        /// The pixel X of a frequency; frequencies outside the axis are taken at its ends.
        /// </summary>
        protected override double GetX(double value)
        {
            var rect = CoordinateRect;
            var min = XValues.Min();
            var max = XValues.Max();
            var f = Math.Max(min, Math.Min(max, value));
            return rect.Left + Math.Log10(f / min) / Math.Log10(max / min) * rect.Width;
        }

        /// <summary>
        /// The frequency (Hz) at a pixel X.
        /// </summary>
        protected double GetF(double x)
        {
            var rect = CoordinateRect;
            var min = XValues.Min();
            var max = XValues.Max();
            return min * Math.Pow(max / min, (x - rect.Left) / rect.Width);
        }

        /// <summary>
        /// The gain (dB) at a pixel Y.
        /// </summary>
        protected double GetD(double y)
        {
            return GetdB(y);
        }
    }
}
