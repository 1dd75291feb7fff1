using System;
using System.Globalization;
using Humanizer;
using Xamarin.Forms;

namespace FileManager.Core.Converters
{
    /// <summary>
    /// An enum value in words: ByNameAsc reads "By name asc".
    /// </summary>
    public class HumanizeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((Enum)value)?.Humanize();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
