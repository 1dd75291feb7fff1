using System;
using System.Globalization;
using FileManager.Core.Enums;
using Xamarin.Forms;

namespace FileManager.Core.Converters
{
    /// <summary>
    /// The icon file of a public folder: icon_alarms.png, icon_documents.png and so on.
    /// </summary>
    public class PublicFolderImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value == null ? null : ImageSource.FromFile($"icon_{((PublicFolder)value).ToString().ToLowerInvariant()}.png");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
