/*
 * A one-way converter that turns a purchase-order product line into its outstanding quantity:
 * ordered minus received, floored at zero.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using Quabevo.Data.Entity;

namespace Quabevo.Module.PurchaseOrder.Specific
{
    public class ProdInfoOfPurchaseOrderDiffSumCoverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            ProdInfoOfPurchaseOrder prod = (ProdInfoOfPurchaseOrder)value;
            // With Quantity 10 and ReceiverQuantity 4 the result is 6. With 4 and 10 it is −6, so
            // 0 is returned. A null difference also fails the comparison and yields 0.
            decimal? result = prod.Quantity - prod.ReceiverQuantity;
            return result > 0 ? result : 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
