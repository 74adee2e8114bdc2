/*
 * Cuts text just after the first character of the first match of the parameter, using ordinal
 * comparison.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Quabevo.Core.Infrastructure.Extensions;

namespace Quabevo.Core.WPF.Infrastructure.Converters
{
    public class TextSubStringConverter:IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (parameter.IsNullOrEmpty() || value.IsNullOrEmpty())
            {
                return value;
            }

            var index = value.ToString().IndexOf(parameter.ToString(),StringComparison.Ordinal);

            // For "abc-def" with "-", the index is 3 and the result is "abc-". A match at the
            // start (index 0) or no match (-1) returns the value unchanged, as does an empty value
            // or parameter.
            return index > 0 ? value.ToString().Substring(0, index + 1) : value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
