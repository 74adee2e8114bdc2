/*
 * WPF binding converters that display an outbound reason. Each falls back to a fixed stock-count
 * label in one case: the single-value converter when the reason is null or blank, and the
 * multi-value one when the subtype equals 2.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Quabevo.View.WarehouseBill.Specific
{
    public class OutReasonConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Whitespace counts as empty, so a reason of "  " also shows the fixed label. Any
            // other value is returned as-is.
            if (value == null || string.IsNullOrWhiteSpace(value.ToString()))
            {
                return "盘点出库";
            }
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Passes the target value back unchanged, so a displayed fallback label is returned as
            // it stands.
            return value;
        }
    }

    public class OutReasonMultiConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Expects at least two bound values in the order reason, then subtype. With fewer,
            // indexing throws.
            var reason = values[0];
            var subType = values[1];
            // Equals compares against a boxed int 2, so a subtype boxed as another numeric or enum
            // type won't match and the reason is returned. A null subtype throws here.
            if (subType.Equals(2)) 
            {
                return "盘点出库";
            }  
            return reason;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            var reason = value;
            // Always sends back subtype 0 with the reason unchanged, whatever subtype was bound
            // before.
            var subType = 0;
            return new object[] { reason,subType };
        }
    }
}
