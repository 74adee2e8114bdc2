/*
 * Binding converter that blanks one value: anything whose string form is "1000" becomes null,
 * anything else passes through, and ConvertBack returns its input unchanged.
 */
using System.Windows.Data;
using System;
using System.Windows;


namespace Quabevo.View.Infrastructure.Specific.Converters
{
    public class OrderNoConverter : System.Windows.Data.IValueConverter
    {
        #region IValueConverter 成员
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The check compares text, so both the int 1000 and the string "1000" match.
            if (value != null && value.ToString() == "1000")
                return null;
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }
        #endregion
    }
}
