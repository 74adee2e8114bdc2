/*
 * Replaces every occurrence of a string in the value's text with one space, so "a\r\nb" becomes "a
 * b". The string is the converter parameter, or CRLF when none is given. A null value stays null.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Quabevo.Core.WPF.Infrastructure.Converters
{
    public class ReplaceParameterToEmptyConverter : IValueConverter
    {
        #region Implementation of IValueConverter

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {

            var replaceParameter = "\r\n";

            if (parameter != null)
            {
                // An empty parameter string makes String.Replace throw an ArgumentException.
                replaceParameter = parameter.ToString();
            }

            return value == null ? (object)null : value.ToString().Replace(replaceParameter, " ");

        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
