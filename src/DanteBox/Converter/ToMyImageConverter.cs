/*
 * Maps a ConnectStatus binding value to one of three shared images. Null and Connect give the
 * first background image, DisConnect gives the second and CanntConnect gives the green light.
 */
namespace DanteBox.Converter
{
    using DanteBox.Model;
    using System;
    using System.Globalization;
    using System.Windows.Data;
    using System.Windows.Media.Imaging;

    public class ToMyImageConverter : IValueConverter
    {
        /// <summary>
        /// The images are created once when the type initializes. Convert indexes them by position,
        /// so their order must match the switch below.
        /// </summary>
        public static BitmapImage[] ImageCollection = new BitmapImage[] { new BitmapImage(new Uri("/Resource/devback.png", UriKind.Relative)), 
            new BitmapImage(new Uri("/Resource/devback2.png", UriKind.Relative)), new BitmapImage(new Uri("/Resource/greenlight.png", UriKind.Relative)) };

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return ImageCollection[0];
            }
            // Non-null values must be a boxed ConnectStatus, or the cast throws.
            switch (((ConnectStatus)value))
            {
                case ConnectStatus.Connect:
                    return ImageCollection[0];

                case ConnectStatus.DisConnect:
                    return ImageCollection[1];

                case ConnectStatus.CanntConnect:
                    return ImageCollection[2];
            }
            return ImageCollection[0];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return new object();
        }
    }
}
