/*
 * Converts one way only: the value is cast to ImageSavedEventArgs, so a value of any other type
 * throws InvalidCastException and a null value throws NullReferenceException.
 */
using System;
using System.Globalization;
using Syncfusion.SfImageEditor.XForms;
using Xamarin.Forms;

namespace FileManager.Core.Converters
{
    /// <summary>
    /// The image editor's ImageSaved arguments as the saved file's location.
    /// </summary>
    public class ImageSavedEventArgsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((ImageSavedEventArgs)value).Location;
        }

        /// <summary>
        /// Any binding that writes back through this converter throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
