using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace Quabevo.Core.WPF.Infrastructure.Converters
{
    /// <summary>
    /// Colour text ("#FF4292DA", "Red") or Color to a SolidColorBrush, and a SolidColorBrush back
    /// to its colour text. Null or unknown text gives null.
    /// </summary>
    public class ColorToString : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is Color)
                return new SolidColorBrush((Color)value);
            var text = value as string;
            if (string.IsNullOrWhiteSpace(text))
                return null;
            try
            {
                return new SolidColorBrush((Color)ColorConverter.ConvertFromString(text.Trim()));
            }
            catch (FormatException)
            {
                return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var brush = value as SolidColorBrush;
            return brush == null ? null : brush.Color.ToString(CultureInfo.InvariantCulture);
        }
    }
}
