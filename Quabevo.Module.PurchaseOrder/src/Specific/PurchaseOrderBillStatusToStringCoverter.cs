/*
 * WPF converter that shows whether a purchase order bill has gone out by any channel, as text or
 * an image pack URI. A bill counts as sent if the email, fax or post flag is set or OtherSend is
 * non-empty; the image URI is chosen only when the binding parameter equals "image".
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Quabevo.Domain.Infrastructure;
using Quabevo.Domain.Modules.Bills;

namespace Quabevo.Module.PurchaseOrder.Specific
{
    public class PurchaseOrderBillStatusToStringCoverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value fails at the first member access below, and any other type throws
            // InvalidCastException here.
            var poInfo = (PurchaseOrderBillInfo)value;
            
            bool isSend = poInfo.IsSendEmail || poInfo.IsSendFax || poInfo.IsSendPost || !string.IsNullOrEmpty(poInfo.OtherSend);

            if (isSend)
            {
                // The match is ordinal and case-sensitive, so "Image" gets the text; a non-string
                // parameter throws InvalidCastException.
                if (parameter != null && ((string)parameter).Equals("image"))
                {
                    return "pack://application:,,,/Quabevo.Special.Theme;Component/Resources/Images/BillImages/sendAlready.png";
                }

                return "已发送";
            }

            if (parameter != null && ((string)parameter).Equals("image"))
            {
                return "pack://application:,,,/Quabevo.Special.Theme;Component/Resources/Images/BillImages/sendNo.png";
            }
            return "未发送";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
