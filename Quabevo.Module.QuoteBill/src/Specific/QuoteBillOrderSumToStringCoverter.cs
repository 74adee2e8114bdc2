/*
 * WPF binding converter that turns a quote bill into order-status text or, when the parameter is
 * the string "image", into a pack URI for a status icon. The bill counts as ordered only when it
 * has at least one subordinate info; converting back is not supported.
 */
using System;
using System.Windows.Data;
using Quabevo.Domain.Modules.Bills;

namespace Quabevo.Module.QuoteBill.Specific
{
    public class QuoteBillOrderSumToStringCoverter : IValueConverter
    {

        #region IValueConverter 成员

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null value passes this cast and falls through to the not-ordered result, while any
            // non-QuoteBillInfo value throws.
            var quoteBillInfo = (QuoteBillInfo) value;
            if (quoteBillInfo != null && quoteBillInfo.SubordinateInfos != null && quoteBillInfo.SubordinateInfos.Count > 0)
            {
                if (parameter == null || !((string) parameter).Equals("image"))
                    return "已订购";
                return "pack://application:,,,/Quabevo.Special.Theme;Component/Resources/Images/BillImages/orderAlready.png";
            }
            if (parameter == null || !((string) parameter).Equals("image"))
                return "未订购";
            return "pack://application:,,,/Quabevo.Special.Theme;Component/Resources/Images/BillImages/orderNo.png";
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
