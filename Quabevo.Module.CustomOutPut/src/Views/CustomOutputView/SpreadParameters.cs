namespace Quabevo.Module.CustomOutPut.Views.CustomOutputView
{
    using System;
    using System.Globalization;

    using Quabevo.Module.CustomOutPut.Common;

    /// <summary>
    /// Format strings the designer offers for cells. The constants are fixed; the currency and
    /// accounting entries are built from the culture in effect when this class is first touched.
    /// </summary>
    public static class SpreadParameters
    {
        /// <summary>
        /// Gets external format string of built-in accounting style(US English).
        /// </summary>
        public const string US_ACCOUNTING = "[$$-409] #,##0.00;[$$-409] (#,##0.00);[$$-409] \"-\"??;@";

        /// <summary>
        /// Gets external format string of built-in accounting style(UK English).
        /// </summary>
        public const string UK_ACCOUNTING = "[$£-809] #,##0.00_-;-[$£-809] #,##0.00;[$£-809] \"-\"??;@";

        /// <summary>
        /// Gets external format string of built-in accounting style(Euro).
        /// </summary>
        public const string EURO = "[$€-2]  #,##0.00;[$€-2]  (#,##0.00);[$€-2]  \" - \"??;@";

        /// <summary>
        /// Gets external format string of built-in accounting style(Chinese).
        /// </summary>
        public const string CHINESE = "[$¥-804] #,##0.00 ;[$¥-804] -#,##0.00;[$¥-804] \" - \"??;@";

        /// <summary>
        /// Gets external format string of built-in accounting style(French).
        /// </summary>
        public const string FRENCH = "[$fr.-100C]  #,##0.00;[$fr.-100C]  -#,##0.00;[$fr.-100C]  \" - \"??;@";

        /// <summary>
        /// Gets external format string of built-in percentage-value style.
        /// </summary>
        public const string STANDARD_PERCENTAGE = "0%";

        /// <summary>
        /// Gets external format string of built-in number style.
        /// </summary>
        public const string STANDARD_NUMBER = "0.00";

        /// <summary>
        /// Gets external format string of built-in shortdate style.
        /// </summary>
        public const string STANDARD_SHORTDATE = "m/d/yyyy";

        /// <summary>
        /// Gets external format string of built-in longdate style template.
        /// </summary>
        public const string STANDARD_LONGDATE_TEMPLATE = "[$-F800]dddd, mmmm dd, yyyy";

        /// <summary>
        /// Gets external format string of built-in time style template.
        /// </summary>
        public const string STANDARD_TIME_TEMPLATE = "[$-F400]h:mm:ss AM/PM";

        /// <summary>
        /// Gets external format string of built-in fraction style.
        /// </summary>
        public const string STANDARD_FRACTION = "# ?/?";

        /// <summary>
        /// Gets external format string of built-in scientific notation style.
        /// </summary>
        public const string STANDARD_SCIENTIFIC = "0.00E+00";

        /// <summary>
        /// Gets external format string of built-in text style.
        /// </summary>
        public const string STANDARD_TEXT = "@";

        /// <summary>
        /// Gets external format string of built-in comma style.
        /// </summary>
        public const string STANDARD_COMMA = " #,##0.00; (#,##0.00); \"-\"??;@";

        /// <summary>
        /// Evaluated once, when the class is first used, so it reflects the culture at that moment;
        /// a later culture change does not update it. The arguments 0 and 2 go to CurrencyHelper,
        /// whose meaning is defined there.
        /// </summary>
        public static readonly string STANDARD_CURRENCY = CurrencyHelper.GetCurrencyFormat(0, 2, CultureInfo.CurrentCulture.NumberFormat.CurrencySymbol);

        /// <summary>
        /// Fixed to two decimal places and to the current culture's currency symbol, read once at
        /// type initialization like the currency format above.
        /// </summary>
        public static readonly string STANDARD_ACCOUNTING = CurrencyHelper.GetAccountingFormat(2, CultureInfo.CurrentCulture.NumberFormat.CurrencySymbol);

        /// <summary>
        /// Not readonly, so it can be reassigned at run time. The resource string must contain a
        /// {0} placeholder, which receives the full four-part assembly version.
        /// </summary>
        public static string DESIGNER_CAPTION = string.Format(GrapeCity.Windows.SpreadSheet.Design.Properties.Resources.SpreadDesignerTitle, typeof(SpreadParameters).Assembly.GetName().Version.ToString());

        /// <summary>
        /// Gets the "Workbook" scope string.
        /// </summary>
        public const string SCOPE_WORKBOOK = "Workbook";
    }
}
