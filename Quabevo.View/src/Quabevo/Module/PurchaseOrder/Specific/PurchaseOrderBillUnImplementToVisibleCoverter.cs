/*
 * Binding converter that shows an element only for orders in the 未审核 status; any other status, 已审核
 * included, gives Collapsed.
 */
namespace Quabevo.Module.PurchaseOrder.Specific
{
    using System;
    using System.Windows;
    using System.Windows.Data;
    using System.Windows.Controls;
    using Quabevo.Data.Entity;

    /// <summary>
    /// 采购订单未实施 显示 转换器
    /// </summary>
    public class PurchaseOrderBillUnImplementToVisibleCoverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value must be a boxed OrderStatus, because the unboxing cast accepts no other
            // type and no null.
            PurchaseOrderBillInfo.OrderStatus status = (PurchaseOrderBillInfo.OrderStatus)value;
            return status == PurchaseOrderBillInfo.OrderStatus.未审核 ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
