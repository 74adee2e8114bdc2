/*
 * Hides one value in a WPF binding: a bound value whose string form is exactly "1000" becomes
 * null. Everything else, null included, passes through unchanged in both directions.
 */
using System;
using System.Windows.Data;

namespace Quabevo.Module.Infrastructure.Specific.Converters
{
    public class OrderNoConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null && value.ToString() == "1000")
            {
                return null;
            }
            else
            {
                return value;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }
    }
}
