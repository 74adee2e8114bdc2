namespace Quabevo.Module.InquireBill.Specific
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    /// <summary>
    /// toolTip 转换器
    /// </summary>
    class TooltipConverter : IValueConverter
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
            // A null or empty value gives an empty tooltip. Any other value goes through ToString
            // and is placed into the already-published message, e.g. "abc" gives
            // 已被示例采购网用户abc发布到示例采购网，无法再发布。
            if (value == null || value.Equals(""))
            {
                return "";
            }
            var text = value.ToString();
            return "已被示例采购网用户" + text + "发布到示例采购网，无法再发布。";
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
            // Only one-way bindings are supported.
            throw new NotSupportedException();
        }
    }
}
