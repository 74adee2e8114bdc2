/*
 * Maps a boolean to one of two display strings and back again. The strings come from a
 * ConverterParameter such as "yes|no": the part before the bar is used for true and the part after
 * it for false. A parameter that does not split into exactly two parts leaves the defaults "True"
 * and "False".
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace Quabevo.Core.WPF.Infrastructure.Converters
{
    public class BooleanToStringConverter : IValueConverter
    {
        #region IValueConverter 成员
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value shows "--" in place of either string.
            if (value == null) { return "--"; }

            string trueValue = "True";
            string falseValue = "False";

            if (parameter != null)
            {
                string[] para = parameter.ToString().Split(new string[] { "|" }, StringSplitOptions.None);
                if (para.Length == 2)
                {
                    trueValue = para[0];
                    falseValue = para[1];
                }
            }

            // The value is parsed from its text, so a boxed bool or the strings "true" and "false"
            // in any case are accepted. Any other text throws FormatException.
            if (!bool.Parse(value.ToString()))
            {
                return falseValue;
            }

            return trueValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null) return false;
            string trueValue = "True";
            string falseValue = "False";
            if (parameter != null)
            {
                string[] para = parameter.ToString().Split(new string[] { "|" }, StringSplitOptions.None);
                if (para.Length == 2)
                {
                    trueValue = para[0];
                    falseValue = para[1];
                }
            }

            // The comparison is ordinal and case-sensitive. A string that matches neither part
            // gives false, as does a null value.
            if (value.ToString().Equals(trueValue))
            {
                return true;
            }
            else if (value.ToString().Equals(falseValue))
            {
                return false;
            }
            return false;
        }
        #endregion
    }
}
