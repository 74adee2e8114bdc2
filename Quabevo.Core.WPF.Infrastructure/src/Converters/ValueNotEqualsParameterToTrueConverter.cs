/*
 * Returns true when the value differs from the converter parameter, and false when either is null.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Quabevo.Core.WPF.Infrastructure.Converters
{
    public class ValueNotEqualsParameterToTrueConverter :IValueConverter
    {
        #region Implementation of IValueConverter

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || parameter == null)
            {
                return false;
            }
            // Equals follows the value's own type, so an int 1 against the string "1" counts as
            // different and gives true.
            return !value.Equals(parameter);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
