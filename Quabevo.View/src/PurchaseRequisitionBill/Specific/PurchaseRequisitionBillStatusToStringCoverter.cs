/*
 * One-way WPF converter that turns a purchase requisition bill into an order-status label, or into
 * a pack URI for a status icon when the parameter is "image". The bill counts as fully ordered if
 * it has purchase orders directly, or if any inquire bill has a quote bill that itself has
 * subordinates. Otherwise it is not ordered, and null gives "--". ConvertBack throws.
 */
using System;
using System.Windows.Data;
using System.Globalization;

using Quabevo.Data.Entity;
namespace Quabevo.View.PurchaseRequisitionBill.Specific
{
    internal class PurchaseRequisitionBillStatusToStringCoverter : IValueConverter 
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A non-null value of another type throws InvalidCastException here. Only null reaches
            // the "--" result, whatever the parameter.
            PurchaseRequisitionBillInfo info = (PurchaseRequisitionBillInfo)value;
            if (info == null)
            {
                return "--";
            }

            // Direct purchase orders take precedence; the inquiry chain is walked only when there
            // are none.
            if (info.PurchaseOrderBillInfos != null && info.PurchaseOrderBillInfos.Count > 0)
            {
                // The parameter is cast to string, so a non-string parameter throws; the
                // comparison is ordinal and case-sensitive.
                if (parameter != null && ((string)parameter).Equals("image"))
                {
                    return "pack://application:,,,/Quabevo.Special.Theme;Component/Resources/Images/BillImages/AllOrder.png";
                }
                else
                {
                    return "全部订购";
                }
            }
            else if (info.InquireBillInfos != null && info.InquireBillInfos.Count > 0)
            {
                // Example: no orders, one inquire bill with two quotes, the first without
                // subordinates and the second with one, returns the ordered result while visiting
                // the second quote.
                foreach(InquireBillInfo inquireInfo in info.InquireBillInfos)
                {
                    if(inquireInfo.SubordinateInfos != null && inquireInfo.SubordinateInfos.Count > 0)
                    {
                        foreach (QuoteBillInfo quoteInfo in inquireInfo.SubordinateInfos)
                        {
                            if (quoteInfo.SubordinateInfos != null && quoteInfo.SubordinateInfos.Count > 0)
                            {
                                if (parameter != null && ((string)parameter).Equals("image"))
                                {
                                    return "pack://application:,,,/Quabevo.Special.Theme;Component/Resources/Images/BillImages/AllOrder.png";
                                }
                                else
                                {
                                    return "全部订购";
                                }
                            }
                        }
                    }
                }
            }

            // Reached when no orders exist directly or through any quote, including when every
            // collection is null or empty.
            if (parameter != null && ((string)parameter).Equals("image"))
            {
                return "pack://application:,,,/Quabevo.Special.Theme;Component/Resources/Images/BillImages/orderNo.png";
            }
            else
            {
                return "未订购";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

    
    }
}
