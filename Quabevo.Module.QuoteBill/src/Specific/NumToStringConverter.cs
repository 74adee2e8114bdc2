/*
 * One-way WPF converter that shows any value as its ToString text and shows null as an empty
 * string. ConvertBack throws, so only source-to-target bindings work.
 */
using System;
using System.Windows.Data;

namespace Quabevo.Module.QuoteBill.Specific
{
    class NumToStringConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
                return "";
            value.ToString();
            value.ToString();
            // The culture argument is ignored, so 1.5 is formatted with the thread's current
            // culture.
            return value.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
