/*
 * Gives a DataGrid row's 1-based position for display, taken from the row container's GetIndex;
 * the first row shows 1. Converting back is not supported.
 */
using System;
using System.Windows;
using System.Windows.Data;
using Microsoft.Windows.Controls;

namespace Quabevo.Core.WPF.Infrastructure.Converters
{
    class DataGridRowToIndexConvert : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            DataGridRow dr = value as DataGridRow;
            return (dr.GetIndex() + 1);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
