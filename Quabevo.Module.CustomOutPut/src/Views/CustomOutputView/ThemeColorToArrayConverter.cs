namespace Quabevo.Module.CustomOutPut.Views.CustomOutputView
{
    using System;
    using System.Linq;
    using System.Windows.Data;

    using GrapeCity.Windows.SpreadSheet.Data;

    // <summary>
    // ThemeColorToArrayConverter is a convert from a theme color element to theme color values array.
    // </summary>
    public class ThemeColorToArrayConverter : ThemeColorConverterBase, IValueConverter
    {
        // <summary>
        // Convert a theme color element to theme color values array.
        // </summary>
        // <param name="value">theme color element</param>
        // <param name="targetType">target type of theme color values array.</param>
        // <param name="parameter">parameter is bool value, null interpreted as false, indicates whether to also include the hyperlink colors.</param>
        // <param name="culture">culture info is not used.</param>
        // <returns>theme color values array.</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var themeColor = value as ThemeColor;
            if (themeColor == null)
            {
                // A null or non-ThemeColor value, such as a workbook without a theme yet, falls
                // back to the built-in Office colours, so the gallery is never empty.
                themeColor = ThemeColors.Office;
            }

            bool integrated = false;
            // Any non-bool parameter, including null or the string "true" from XAML, is treated as
            // false.
            if (parameter is bool)
            {
                integrated = (bool)parameter;
            }

            return this.GetThemeColorsArray(themeColor, integrated);
        }

        // <summary>
        // convert back data from target to source is not supported.
        // </summary>
        // <param name="value">source value.</param>
        // <param name="targetType">source type.</param>
        // <param name="parameter">conver parameter.</param>
        // <param name="culture">culture info.</param>
        // <returns>source data.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The binding is one-way from the workbook theme to the gallery; picking a colour
            // never writes a theme back.
            throw new NotSupportedException();
        }
    }
}
