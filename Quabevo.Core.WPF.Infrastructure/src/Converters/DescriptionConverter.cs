/*
 * One-way converter that shows a value as the text its GetDescription extension returns;
 * converting back throws NotSupportedException.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Quabevo.Core.Infrastructure;

namespace Quabevo.Core.WPF.Infrastructure.Converters
{
    [ValueConversion(typeof(object), typeof(string))]
    public class DescriptionConverter : IValueConverter
    {
        #region Implementation of IValueConverter

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value.GetDescription();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
