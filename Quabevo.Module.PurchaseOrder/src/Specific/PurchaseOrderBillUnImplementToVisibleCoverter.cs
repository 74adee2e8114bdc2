/*
 * Maps a purchase order status to Visibility: Visible only for UnImplement, Collapsed for every
 * other status.
 */
using System;
using Quabevo.Domain.Modules.Bills;
using System.Windows.Data;
using System.Globalization;
using System.Windows;

namespace Quabevo.Module.PurchaseOrder.Specific
{
    public class PurchaseOrderBillUnImplementToVisibleCoverter:IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value is unboxed straight to OrderStatus. Any other type, or null, throws
            // instead of collapsing the element.
            var billStatus = (PurchaseOrderBillInfo.OrderStatus) value;
            return billStatus == PurchaseOrderBillInfo.OrderStatus.UnImplement ? Visibility.Visible : Visibility.Collapsed;

        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
