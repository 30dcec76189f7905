using System;
using System.Windows;
using System.Windows.Media.Animation;

namespace Tiger.Gui.Actions
{
    /// <summary>
    /// A move from From to To that slows down towards its end: progress p is eased to
    /// 1 - (1 - p)^Power.
    /// </summary>
    public class EaseMoveAnimation : DoubleAnimation
    {
        public static readonly DependencyProperty PowerProperty = DependencyProperty.Register(
            nameof(Power), typeof(double), typeof(EaseMoveAnimation), new PropertyMetadata(2.0));

        public double Power
        {
            get { return (double)GetValue(PowerProperty); }
            set { SetValue(PowerProperty, value); }
        }

        protected override double GetCurrentValueCore(double defaultOriginValue, double defaultDestinationValue,
            AnimationClock animationClock)
        {
            var from = From ?? defaultOriginValue;
            var to = To ?? defaultDestinationValue;
            var progress = animationClock.CurrentProgress ?? 0;
            return from + (to - from) * (1 - Math.Pow(1 - progress, Power));
        }

        protected override Freezable CreateInstanceCore()
        {
            return new EaseMoveAnimation();
        }
    }
}
