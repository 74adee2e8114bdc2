/*
 * Builds tab header text by appending the bound value in parentheses to the text passed as the
 * converter parameter, and supports conversion in one direction only.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Quabevo.Module.Home.Specific
{
    class TabHeaderConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // For example, parameter "Open" with value 3 gives "Open(3)"; a null parameter or
            // value throws NullReferenceException.
            return parameter.ToString() + "(" + value.ToString() + ")";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Header text cannot be turned back into a value, so the converter works only in
            // one-way bindings.
            throw new NotSupportedException();
        }
    }
}
