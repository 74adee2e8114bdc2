using System.Globalization;

namespace Quabevo.Module.CustomOutPut.Views.CustomOutputView
{
    /// <summary>
    /// Currency number formats of the format-cells dialog: the symbol-less, decimal-less patterns
    /// (the negative-number choices), the symbols offered, and the builders that put decimals and a
    /// symbol into a pattern ("[$symbol]" in front of each section, as the dialog reads it back).
    /// </summary>
    public static class CurrencyHelper
    {
        /// <summary>
        /// The negative-number choices, without symbol and decimal places.
        /// </summary>
        public static readonly string[] CurrencyFormats =
        {
            "#,##0",
            "#,##0;[Red]#,##0",
            "#,##0_);(#,##0)",
            "#,##0_);[Red](#,##0)",
        };

        /// <summary>
        /// Column 0 is shown in the symbol list, column 1 is the symbol written into the format.
        /// </summary>
        public static readonly string[,] Symbols =
        {
            { "$", "$" },
            { "¥", "¥" },
            { "€", "€" },
            { "£", "£" },
            { "HK$", "HK$" },
        };

        /// <summary>
        /// ISO currency codes offered after the symbols.
        /// </summary>
        public static readonly string[] ISOSymbols =
        {
            "CNY", "USD", "EUR", "GBP", "JPY", "HKD",
        };

        /// <summary>
        /// Whether the current culture writes the currency symbol before the number.
        /// </summary>
        public static bool IsCurrencyInFront
        {
            get
            {
                var pattern = CultureInfo.CurrentCulture.NumberFormat.CurrencyPositivePattern;
                return pattern == 0 || pattern == 2;
            }
        }

        /// <summary>
        /// The currency format of choice listIndex with decimalPlaces decimals; an empty symbol gives
        /// the pattern without one.
        /// </summary>
        public static string GetCurrencyFormat(int listIndex, int decimalPlaces, string symbol)
        {
            string result = CurrencyFormats[listIndex];
            if (decimalPlaces > 0)
            {
                result = result.Replace("0", "0." + new string('0', decimalPlaces));
            }
            if (string.IsNullOrEmpty(symbol))
            {
                return result;
            }
            var prefix = "[$" + symbol + "]";
            var sections = result.Split(';');
            for (int i = 0; i < sections.Length; i++)
            {
                sections[i] = sections[i].StartsWith("[Red]")
                    ? "[Red]" + prefix + sections[i].Substring("[Red]".Length)
                    : prefix + sections[i];
            }
            return string.Join(";", sections);
        }

        /// <summary>
        /// The accounting format (symbol aligned to the left, zero shown as "-") with decimalPlaces
        /// decimals.
        /// </summary>
        public static string GetAccountingFormat(int decimalPlaces, string symbol)
        {
            var number = decimalPlaces > 0 ? "#,##0." + new string('0', decimalPlaces) : "#,##0";
            var prefix = "[$" + symbol + "]*";
            return string.Format("_-{0} {1}_-;-{0} {1}_-;_-{0} \"-\"??_-;_-@_-", prefix, number);
        }
    }
}
