/*
 * A one-way WPF binding converter that shows how much of a purchase-order product line is still
 * outstanding: the ordered quantity minus the received quantity, never below zero.
 */
using System;
using System.Windows.Data;
using Quabevo.Domain.Modules.Bills;

namespace Quabevo.Module.PurchaseOrder.Specific
{
    /// <summary>
    /// 差异合计的计算
    /// </summary>
    public class ProdInfoOfPurchaseOrderDiffSumCoverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            ProdInfoOfPurchaseOrder info = value as ProdInfoOfPurchaseOrder;
            // Lifted nullable subtraction: if either quantity is null, sum is null. For example,
            // 10 ordered and 4 received gives 6.
            double? sum = info.Quantity - info.ReceiverQuantity;
            // A negative or null difference shows as 0. For example, 4 ordered and 10 received
            // gives -6, which is returned as 0.
            return sum >= 0 && sum != null ? sum : 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Display only; the converter cannot be used in a two-way binding.
            throw new NotImplementedException();
        }

        #endregion IValueConverter Members
    }
}
