/*
 * Turns a purchase order bill into a delivery status, either as Chinese text or, when the
 * parameter is "image", as a pack URI to a theme image. A null value gives "--". The status comes
 * from one pass over the product lines: received quantities are summed, and a flag is set when any
 * line has received less than it ordered.
 */
using System;
using System.Windows.Data;
using System.Windows;
using System.Globalization;
using Quabevo.Domain.Modules.Bills;

namespace Quabevo.Module.PurchaseOrder.Specific
{
    public class ProdInfoOfPurchaseOrderStatusCoverter:IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return "--";

            var billInfo = (PurchaseOrderBillInfo)value;
            double stocked=0;
            bool isPart = false;
            foreach (var prodInfo in billInfo.ProdInfos)
            {
                stocked = stocked + (prodInfo.ReceiverQuantity == null ? 0 : prodInfo.ReceiverQuantity.Value);
                // A missing received quantity counts as zero; lines with a missing ordered
                // quantity never count as partial.
                if (prodInfo.Quantity != null && prodInfo.Quantity > (prodInfo.ReceiverQuantity ?? 0))
                {
                    isPart = true;
                }
            }
            // Nothing received is checked before the partial flag. Lines ordered 10 and 5 with
            // nothing received on either give "未交付", even though both are short.
            if (stocked==0)
            {
                if (parameter != null && ((string)parameter).Equals("image"))
                    return "pack://application:,,,/Quabevo.Special.Theme;Component/Resources/Images/BillImages/payNo.png";
                return "未交付";
            }
            // Lines ordered 10 and 5, received 10 and 0, give a total of 10 and set the flag, so
            // the result is "部分交付". Without a short line the result falls through to "全部交付".
            if (isPart)
            {
                if (parameter != null && ((string)parameter).Equals("image"))
                    return "pack://application:,,,/Quabevo.Special.Theme;Component/Resources/Images/BillImages/payPart.png";
                return "部分交付";
            }
            if (parameter != null && ((string)parameter).Equals("image"))
                return "pack://application:,,,/Quabevo.Special.Theme;Component/Resources/Images/BillImages/payAll.png";
            return "全部交付";
        }

        /// <summary>
        /// The converter only works one way; binding a value back throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
