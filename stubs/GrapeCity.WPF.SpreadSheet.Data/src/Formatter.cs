// Stand-in for the GrapeCity spread sheet's cell formatters (GrapeCity.Windows.SpreadSheet.Data): formats a value with a number or date format string.
using System;
using System.Globalization;

namespace GrapeCity.Windows.SpreadSheet.Data
{
    public interface IFormatter
    {
        string Format(object obj);

        string FormatString { get; }
    }

    public class GeneralFormatter : IFormatter
    {
        public GeneralFormatter()
            : this("General")
        {
        }

        public GeneralFormatter(string formatString)
        {
            FormatString = formatString;
        }

        public string FormatString { get; private set; }

        /// <summary>"General" (or no format) gives the plain text; otherwise the format string is applied to numbers and dates.</summary>
        public string Format(object obj)
        {
            if (obj == null)
            {
                return string.Empty;
            }

            if (string.IsNullOrEmpty(FormatString) || string.Equals(FormatString, "General", StringComparison.OrdinalIgnoreCase))
            {
                return Convert.ToString(obj, CultureInfo.CurrentCulture);
            }

            var formattable = obj as IFormattable;
            return formattable != null ? formattable.ToString(FormatString, CultureInfo.CurrentCulture) : obj.ToString();
        }
    }
}
