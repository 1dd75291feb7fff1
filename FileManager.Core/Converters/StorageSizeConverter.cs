using System;
using System.Globalization;
using FileManager.Core.Enums;
using Humanizer;
using Humanizer.Bytes;
using Xamarin.Forms;

namespace FileManager.Core.Converters
{
    /// <summary>
    /// A size in bytes as text in the unit that the DigitalStorageSize parameter names.
    /// </summary>
    public class StorageSizeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var size = ByteSize.FromBytes(System.Convert.ToDouble(value));

            // A null parameter makes this unboxing cast throw.
            switch ((DigitalStorageSize)parameter)
            {
                case DigitalStorageSize.Gigabyte:
                    // The unit stays gigabytes at every size: 1,610,612,736 bytes gives "1.50 GB".
                    return size.ToString("0.00 GB");
                default:
                    return size.Humanize();
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
