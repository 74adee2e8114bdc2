/*
 * Display converter that hides one value: anything whose ToString() is "1000", such as the int
 * 1000 or the string "1000", becomes null, and every other value passes through, null included.
 */
using System;
using Caliburn.Micro;
using System.Windows.Data;
using System.Windows;

namespace Quabevo.View.Base.Converters
{
    public class OrderNoConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                if(value.ToString() == "1000")
                {
                    return null;
                }
            }
            return value;
        }

        /// <summary>
        /// ConvertBack returns the value as given, so a hidden value is not turned back into 1000.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }
    }

}
