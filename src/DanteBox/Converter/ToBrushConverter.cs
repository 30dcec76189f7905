/*
 * Maps a SignalStatus binding value to one of three shared brushes. Null and NoSignal give black,
 * Strong gives green and Warning gives red.
 */
namespace DanteBox.Converter
{
    using DanteBox.Model;
    using System;
    using System.Globalization;
    using System.Windows.Data;
    using System.Windows.Media;

    public class ToBrushConverter : IValueConverter
    {
        /// <summary>
        /// Convert picks entries 0, 1 and 2 by position, so reordering this array changes every
        /// mapped colour.
        /// </summary>
        public static SolidColorBrush[] Brushs = new SolidColorBrush[] { Brushes.Black, Brushes.Green, Brushes.Red };

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return Brushs[0];
            }
            // A non-null value must be a boxed SignalStatus, or this unboxing cast throws.
            switch (((SignalStatus)value))
            {
                case SignalStatus.NoSignal:
                    return Brushs[0];

                case SignalStatus.Strong:
                    return Brushs[1];

                case SignalStatus.Warning:
                    return Brushs[2];
            }
            return Brushs[0];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return new object();
        }
    }
}
