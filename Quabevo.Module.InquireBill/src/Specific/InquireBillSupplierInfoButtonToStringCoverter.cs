/*
 * A WPF value converter that turns an int id into a button caption: zero or less gives the
 * add-record text, and any positive id gives the update-record text; converting back throws.
 */
using System;
using System.Windows.Data;

namespace Quabevo.Module.InquireBill.Specific
{
    public class InquireBillSupplierInfoButtonToStringCoverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            // The unboxing cast throws if the bound value is null or is not a boxed int.
            int id = (int)value;
            if (id <= 0)
                return "添加发送记录";
            else
                return "更新发送记录";
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
