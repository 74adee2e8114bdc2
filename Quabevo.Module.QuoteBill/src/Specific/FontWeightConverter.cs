/*
 * One-way WPF converter from a bool to a font weight: true or null gives Normal and false gives
 * Bold. ConvertBack throws, so bindings must not write back.
 */
using System;
using System.Windows;
using System.Windows.Data;
using Quabevo.Module.Interface.QuoteBill;

namespace Quabevo.Module.QuoteBill.Specific
{
    class FontWeightConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
                return FontWeights.Normal;
            // Any non-null value that is not a bool throws InvalidCastException here.
            var front = (bool)value;
            if (front)
                return FontWeights.Normal;
            else
                return FontWeights.Bold;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
