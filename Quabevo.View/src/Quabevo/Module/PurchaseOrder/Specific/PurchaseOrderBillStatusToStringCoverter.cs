/*
 * A one-way converter that casts the bound value to a purchase order bill and returns the same
 * fixed status text for every bill.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Quabevo.Data.Entity;

namespace Quabevo.Module.PurchaseOrder.Specific
{
    public class PurchaseOrderBillStatusToStringCoverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A value that is not a PurchaseOrderBillInfo throws InvalidCastException here; null
            // passes the cast.
            var thisBill = ((PurchaseOrderBillInfo)value);
            return "未发送";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
