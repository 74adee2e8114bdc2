/*
 * Turns an inquiry bill, or a plain quote count, into either a quote-status text or a pack URI of
 * a status image for a WPF binding. An InquireBillInfo is judged by the number of its
 * SubordinateInfos, and any other value is cast to int, with null counting as zero. The converter
 * parameter "image" selects the image path, and any other parameter, or none, selects the text. A
 * count of zero or less gives the not-quoted text or image.
 */
using Quabevo.Data.Entity;
using System;
using System.Linq;
using System.Windows.Data;

namespace Quabevo.View.InquireBill.Specific
{
    public class InquireBillQuoteSumToStringCoverter:IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is InquireBillInfo)
            {
                var info= (InquireBillInfo)value;
                // A missing or empty SubordinateInfos list counts as not yet quoted.
                if (info == null || info.SubordinateInfos == null || info.SubordinateInfos.Count <= 0)
                {
                    // The parameter is cast to string, so a non-string parameter throws
                    // InvalidCastException here.
                    if (parameter == null || !((string)parameter).Equals("image"))
                    {
                        return "未报价";
                    }
                    else
                    {
                        return "pack://application:,,,/Quabevo.Special.Theme;Component/Resources/Images/BillImages/quoteNo.png";
                    }

                }
                else
                {
                    if (parameter == null || !((string)parameter).Equals("image"))
                    {
                        // For example, three subordinate entries give 已报价(3).
                        return string.Format("已报价({0})", info.SubordinateInfos.Count);
                    }
                    else
                    {
                        return "pack://application:,,,/Quabevo.Special.Theme;Component/Resources/Images/BillImages/quoteAlready.png";
                    }
                }
            }
            else
            {
                // Any other non-null value must be a boxed int, or the unboxing cast throws
                // InvalidCastException.
                var count = value == null ? 0 : (int)value;
                if (count <= 0)
                {
                    if (parameter == null || !((string)parameter).Equals("image"))
                    {
                        return "未报价";
                    }
                    else
                    {
                        return "pack://application:,,,/Quabevo.Special.Theme;Component/Resources/Images/BillImages/quoteNo.png";
                    }
                }
                else
                {
                    if (parameter == null || !((string)parameter).Equals("image"))
                    {
                        return string.Format("已报价({0})", count);
                    }
                    else
                    {
                        return "pack://application:,,,/Quabevo.Special.Theme;Component/Resources/Images/BillImages/quoteAlready.png";
                    }
                }
            }


        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // One-way only: writing back to the source throws NotSupportedException.
            throw new NotSupportedException();
        }
    }
}
