/*
 * Shows an element only when the flags stored under the bound module code in
 * AuthModule.ModuleAuthorityFlags contain the integer given as the converter parameter. Otherwise
 * the element is collapsed. One-way only.
 */
using System;
using System.Linq;

namespace Quabevo.View.Authority.Specific
{
    using System.Windows;
    using System.Windows.Data;

    using Quabevo.Data.Entity.Authority;
    // ReSharper disable CheckNamespace
    public class ModuleCodeToManageVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string str = value.ToString();
            // The parameter must be integer text, or int.Parse throws.
            var method = int.Parse(parameter.ToString());
            return AuthModule.ModuleAuthorityFlags[str].Contains(method) ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
