/*
 * Turns a quote count into display text or an image URI for WPF bindings. Convert takes either an
 * InquireBillInfo, whose count is the number of SubordinateInfos, or a boxed int. A count of zero
 * or less gives the "not quoted" text or image. A positive count gives the "quoted" text with the
 * count in parentheses, or the "quoted" image. The converter parameter chooses the form: the exact
 * string "image" selects a pack URI, while null or any other string selects text. ConvertBack
 * throws, so only one-way bindings can use it.
 */
namespace Quabevo.Module.InquireBill.Specific
{
    using System;
    using System.Globalization;
    using System.Windows.Data;
    using Quabevo.Domain.Modules.Bills;

    /// <summary>
    /// 询价单报价数转换器
    /// </summary>
    public class InquireBillQuoteSumToStringCoverter : IValueConverter
    {
        /// <summary>
        /// Implements System.Windows.Data.IValueConverter.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is InquireBillInfo)
            {
                InquireBillInfo info = (InquireBillInfo)value;
                // A null SubordinateInfos list is treated like an empty one, so a bill with no
                // quote list shows as not quoted.
                if (info == null || info.SubordinateInfos == null || 0 >= info.SubordinateInfos.Count)
                {
                    // The parameter is cast to string, so a non-string converter parameter throws
                    // here instead of falling back to text.
                    if (parameter != null && ((string)parameter).Equals("image"))
                    {
                        return "pack://application:,,,/Quabevo.Special.Theme;Component/Resources/Images/BillImages/quoteNo.png";
                    }
                    else
                    {
                        return "未报价";
                    }
                }
                else
                {
                    if (parameter != null && ((string)parameter).Equals("image"))
                    {
                        return "pack://application:,,,/Quabevo.Special.Theme;Component/Resources/Images/BillImages/quoteAlready.png";
                    }
                    else
                    {
                        // For example, a bill with two subordinate infos displays 已报价(2).
                        return string.Format("已报价({0})", info.SubordinateInfos.Count);
                    }
                }
            }
            else
            {
                // Any value that is not an InquireBillInfo must be a boxed int; null or another
                // type fails at this cast. For example, 0 or -1 shows 未报价, and 3 shows 已报价(3).
                int quoteSum = (int)value;
                if (0 >= quoteSum)
                {
                    if (parameter != null && ((string)parameter).Equals("image"))
                    {
                        return "pack://application:,,,/Quabevo.Special.Theme;Component/Resources/Images/BillImages/quoteNo.png";
                    }
                    else
                    {
                        return "未报价";
                    }
                }
                else
                {
                    if (parameter != null && ((string)parameter).Equals("image"))
                    {
                        return "pack://application:,,,/Quabevo.Special.Theme;Component/Resources/Images/BillImages/quoteAlready.png";
                    }
                    else
                    {
                        return string.Format("已报价({0})", quoteSum);
                    }
                }
            }
        }

        /// <summary>
        /// Implements System.Windows.Data.IValueConverter.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
