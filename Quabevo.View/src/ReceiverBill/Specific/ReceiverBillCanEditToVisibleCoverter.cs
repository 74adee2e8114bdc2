/*
 * Gives Visible for a ReceiverBillInfo whose SubordinateInfos is null or empty, and Collapsed when
 * it holds at least one item. It works one way only.
 */
using Quabevo.Data.Entity;
using System;
using System.Windows;
using System.Windows.Data;

namespace Quabevo.View.ReceiverBill.Specific
{
    public class ReceiverBillCanEditToVisibleCoverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The direct cast means the bound value must be a ReceiverBillInfo.
            ReceiverBillInfo info = (ReceiverBillInfo)value;
            return info.SubordinateInfos != null && info.SubordinateInfos.Count > 0 ? Visibility.Collapsed : Visibility.Visible;

        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Converting back is not supported, so the binding must not write back.
            throw new NotImplementedException();
        }
        #endregion



    }
}
