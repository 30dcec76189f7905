/*
 * Maps a SignalStatus binding value to one of three light images loaded from relative resource
 * paths. Null and NoSignal give the black light, Strong gives the green one and Warning gives the
 * red one.
 */
namespace DanteBox.Converter
{
    using DanteBox.Model;
    using System;
    using System.Globalization;
    using System.Windows.Data;
    using System.Windows.Media.Imaging;

    public class ToImageConverter : IValueConverter
    {
        /// <summary>
        /// The images are built once for the type and shared by all instances. Convert selects them
        /// by position, so the order must stay black, green, red.
        /// </summary>
        public static BitmapImage[] ImageCollection = new BitmapImage[] { new BitmapImage(new Uri("/Resource/blacklight.png", UriKind.Relative)), 
            new BitmapImage(new Uri("/Resource/greenlight.png", UriKind.Relative)), new BitmapImage(new Uri("/Resource/redlight.png", UriKind.Relative)) };

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return ImageCollection[0];
            }
            switch (((SignalStatus)value))
            {
                case SignalStatus.NoSignal:
                    return ImageCollection[0];

                case SignalStatus.Strong:
                    return ImageCollection[1];

                case SignalStatus.Warning:
                    return ImageCollection[2];
            }
            // A status value outside the three named members falls back to the first image.
            return ImageCollection[0];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return new object();
        }
    }
}
