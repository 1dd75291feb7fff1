using System;
using System.Globalization;
using Xamarin.Forms;

namespace FileManager.Core.Converters
{
    /// <summary>
    /// Scales a size by the factor in the parameter ("0.80"); back, it divides by it.
    /// </summary>
    public class ValueScaleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return System.Convert.ToDouble(value) * Scale(parameter);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return System.Convert.ToDouble(value) / Scale(parameter);
        }

        private static double Scale(object parameter)
        {
            return double.Parse(parameter.ToString(), CultureInfo.InvariantCulture);
        }
    }
}
