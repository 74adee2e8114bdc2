/*
 * Turns a tree item's integer level into a left-only Thickness used for indentation. The step
 * comes from ConverterParameter. The value must be a boxed int, since the cast throws for anything
 * else, and converting back is not supported.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;

namespace Quabevo.Core.WPF.Infrastructure.Controls.TreeViewEx
{
    public class LevelToMarginConverter : IValueConverter
    {
        public object Convert(object o, Type type, object parameter, CultureInfo culture)
        {
            double offSet = 10;
            if (parameter != null)
            {
                // When parsing fails, TryParse sets offSet to 0. An unparsable parameter therefore
                // gives no indent at all rather than the default step.
                double.TryParse(parameter.ToString(), out offSet);
            }

            // Example: level 2 with the default step of 10 gives a left margin of (2 + 1) * 10 =
            // 30.
            double indent = ((int)o + 1) * offSet;
            return new Thickness(indent, 0, 0, 0);
        }

        public object ConvertBack(object o, Type type, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    public class CustomLevelToMarginConverter : IValueConverter
    {
        public object Convert(object o, Type type, object parameter, CultureInfo culture)
        {
            double offSet = 15;
            if (parameter != null)
            {
                double.TryParse(parameter.ToString(), out offSet);
            }

            var indent = 0.0;
            // Level 0 and below use the plain formula; level 1 and deeper get an extra 24. Example
            // with the default step of 15: level 0 gives 15, and level 1 gives 30 + 24 = 54.
            if ((int)o < 1)
            {
                indent = ((int)o + 1) * offSet;
            }
            else
            {
                indent = ((int)o + 1) * offSet + 24;
            }
            return new Thickness(indent, 0, 0, 0);
        }

        public object ConvertBack(object o, Type type, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
