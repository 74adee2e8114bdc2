/*
 * Converts a quote bill into the total price of its product lines, and a nullable tax flag into
 * display text, for WPF bindings. Both converters work one way only.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using Quabevo.Data.Entity;

namespace Quabevo.View.QuoteBill.Specific
{
    /// <summary>
    /// Sums quantity times unit price over the bill's product lines. For example, lines of 3 × 2.5
    /// and 1 × 4 give 11.5. A bill with no lines gives 0.
    /// </summary>
    public class QuoteBillPriceSumCoverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The bound value must be a QuoteBillInfo; any other type makes this cast throw.
            var bill = (QuoteBillInfo) value;
            decimal? sum = 0;
            foreach (var item in bill.ProdInfos)
            {
                sum += item.Quantity.Value * item.UnitPrice;
            }
            return sum;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class QuoteBillTaxToBooleanCoverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // With no tax value, shows "--" rather than either label.
            if (value == null)
                return "--";
            var tax = (bool?) value;
            // True maps to the first label and false to the second.
            return tax.Value ? "是" : "否";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
