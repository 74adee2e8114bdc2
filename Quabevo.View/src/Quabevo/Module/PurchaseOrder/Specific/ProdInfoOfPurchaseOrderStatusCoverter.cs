/*
 * Converts a purchase order into its delivery status. With the parameter "image" it returns a pack
 * URI for a status image; otherwise it returns status text. A null value gives "--".
 */
namespace Quabevo.Module.PurchaseOrder.Specific
{
    using System;
    using System.Windows;
    using System.Windows.Data;
    using System.Windows.Controls;
    using Quabevo.Data.Entity;

    /// <summary>
    /// 订单状态 绑定转换器
    /// </summary>
    public class ProdInfoOfPurchaseOrderStatusCoverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
            {
                return "--";
            }

            PurchaseOrderBillInfo purchaseOrderBill = (PurchaseOrderBillInfo)value;
            // Sums the received quantity over all lines and marks the order partial if any line
            // with an ordered quantity has received less than that quantity.
            decimal receiverQuanity = 0;
            bool isPart = false;
            foreach (ProdInfoOfPurchaseOrder item in purchaseOrderBill.ProdInfos)
            {
                receiverQuanity += item.ReceiverQuantity ?? 0;
                // A missing received quantity counts as zero; lines missing the ordered quantity
                // never mark the order partial.
                if (item.Quantity.HasValue && item.Quantity > (item.ReceiverQuantity ?? 0))
                {
                    isPart = true;
                }
            }
            // A zero total wins over the partial check, so an order with no lines, or with nothing
            // received, is reported as not delivered. Example: lines of 10 and 5 with 10 and 2
            // received sum to 12, and the second line is short, so the order is partial.
            if (receiverQuanity == 0)
            {
                if (parameter != null && ((string)parameter).Equals("image"))
                {
                    return "pack://application:,,,/Quabevo.Special.Theme;Component/Resources/Images/BillImages/payNo.png";
                }
                return "未交付";
            }
            else if (isPart)
            {
                if (parameter != null && ((string)parameter).Equals("image"))
                {
                    return "pack://application:,,,/Quabevo.Special.Theme;Component/Resources/Images/BillImages/payPart.png";
                }
                return "部分交付";
            }
            else
            {
                if (parameter != null && ((string)parameter).Equals("image"))
                {
                    return "pack://application:,,,/Quabevo.Special.Theme;Component/Resources/Images/BillImages/payAll.png";
                }
                return "全部交付";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
