/*
 * Turns a boolean into a Visibility or a bool, as chosen by the converter parameter matched
 * without regard to case. "visible" shows on true, "collapsed" and "hidden" hide on true, and
 * "true" passes the flag through as a bool. A value that IsNullOrEmpty reports counts as false,
 * and a null or unknown parameter returns the value unchanged.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Quabevo.Core.Infrastructure.Extensions;

namespace Quabevo.Core.WPF.Infrastructure.Converters
{
    public class NullableBooleanToParameterConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (parameter == null)
            {
                return value;
            }

            switch (parameter.ToString().ToLower())
            {
                case "visible":
                    return value.IsNullOrEmpty() || !(bool)value ? Visibility.Collapsed : Visibility.Visible;

                case "collapsed":
                    return value.IsNullOrEmpty() || !(bool)value ? Visibility.Visible : Visibility.Collapsed;

                case "hidden":
                    // On true this hides while keeping the element's layout space, unlike the
                    // collapsed case.
                    return value.IsNullOrEmpty() || !(bool)value ? Visibility.Visible : Visibility.Hidden;
                case "true":
                    return value.IsNullOrEmpty() || !(bool) value ? false :true;
                default:
                    return value;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
