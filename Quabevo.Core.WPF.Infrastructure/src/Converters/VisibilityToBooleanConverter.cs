/*
 * Converts Visibility to a boolean that is true only for Visible. Converting back maps false to
 * Collapsed, so Hidden becomes false and does not survive a round trip.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;

namespace Quabevo.Core.WPF.Infrastructure.Converters
{

    public class VisibilityToBooleanConverter : IValueConverter
    {
        #region IValueConverter 成员

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed Visibility, since the cast throws for anything else.
            return ((Visibility)value == Visibility.Visible);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((bool)value ? Visibility.Visible : Visibility.Collapsed);
        }
        #endregion

    }
}
