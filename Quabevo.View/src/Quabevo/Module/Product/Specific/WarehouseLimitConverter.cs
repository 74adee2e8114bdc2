/*
 * Formats two bound limits as a range text. Both null gives "--", a null first value shows as 0
 * and a null second as "99999+", so null and 50 give "0 - 50". ConvertBack throws, so bindings
 * must be one-way.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Quabevo.Module.Product.Specific
{
    class WarehouseLimitConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values[0] == null && values[1] == null)
            { return "--"; }

            if (values[0] == null)
            { return string.Format("0 - {0}", values[1]); }

            if (values[1] == null)
            { return string.Format("{0} - 99999+", values[0]); }

            return string.Format("{0} - {1}", values[0], values[1]);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
