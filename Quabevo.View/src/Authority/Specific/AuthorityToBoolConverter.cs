/*
 * Binds an integer value to a boolean. Convert is true when the value's text and the converter
 * parameter parse to the same integer. ConvertBack returns the parameter's integer only when
 * checked.
 */
using System;
using System.Windows.Data;
// ReSharper disable CheckNamespace
namespace Quabevo.View.Authority.Specific
{
    public class AuthorityToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var local = int.Parse(value.ToString());
            var judge = int.Parse(parameter.ToString());
            return local == judge;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Unchecking returns Binding.DoNothing, so the source keeps its value and only the
            // checked option writes its parameter back.
            return value.Equals(true) ? int.Parse(parameter.ToString()) : Binding.DoNothing;
        }
    }
}
