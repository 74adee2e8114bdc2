/*
 * Maps a purchase requisition bill to an ordered or not-ordered status, returned as text or, when
 * the binding parameter is "image", as a pack URI for a status image. A bill counts as ordered if
 * it has purchase order bills, or if any of its inquiry bills has a supplier entry that itself has
 * entries. A null bill gives "--". The conversion is one-way.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Quabevo.Domain.Modules.Bills;

namespace Quabevo.Module.PurchaseRequisition.Specific
{
    class PurchaseRequisitionBillStatusToStringCoverter:IValueConverter
    {
        #region Implementation of IValueConverter

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The cast lets null through to the next check, but any value that is not a bill
            // throws InvalidCastException.
            var bill = (PurchaseRequisitionBillInfo)value;
            if (bill == null) return "--"; 
            if (bill != null && bill.PurchaseOrderBillInfos != null && bill.PurchaseOrderBillInfos.Count > 0)
            {
                // The parameter is cast to string, so a non-string parameter throws, and a null
                // parameter selects the text form.
                if (parameter!=null && ((string)parameter).Equals("image"))
                    return "pack://application:,,,/Quabevo.Special.Theme;Component/Resources/Images/BillImages/orderAlready.png";
                return "已订购";
            }
            if (bill.InquireBillInfos != null && bill.InquireBillInfos.Count > 0)
            {
                // The search returns at the first supplier entry with any entries. Empty or null
                // lists at either level are skipped.
                foreach (var inquireInfo in bill.InquireBillInfos)
                {
                    if (inquireInfo.SubordinateInfos != null && inquireInfo.SubordinateInfos.Count > 0)
                    {
                        foreach (var supplierInfo in inquireInfo.SubordinateInfos)
                        {
                            if (supplierInfo.SubordinateInfos != null && supplierInfo.SubordinateInfos.Count > 0)
                            {
                                if (parameter != null && ((string)parameter).Equals("image"))
                                    return "pack://application:,,,/Quabevo.Special.Theme;Component/Resources/Images/BillImages/orderAlready.png";
                                return "已订购";
                            }
                        }
                    }
                }
            }
            // Reached when the bill has no purchase order bills and no inquiry supplier entry has
            // entries.
            if (parameter != null && ((string)parameter).Equals("image"))
                return "pack://application:,,,/Quabevo.Special.Theme;Component/Resources/Images/BillImages/orderNo.png";
            return "未订购";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
