/*
 * Turns a module code into a localized caption. The purchase-price and sale-price modules get the
 * text for "Display", and every other code gets "Read". Only one-way binding works, because
 * ConvertBack throws.
 */
using System;

// ReSharper disable CheckNamespace
namespace Quabevo.View.Authority.Specific
{
    using System.Windows.Data;

    using Quabevo.Core.WPF.Common.LanguageEx;
    using Quabevo.Data.Entity.Authority;
    public class ModuleCodeToDisplayName : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The bound value must be non-null, because calling ToString on a null reference
            // throws.
            string str = value.ToString();
            if (str == AuthModule.PricePurchase || str == AuthModule.PriceSale)
            {
                return LanguageReader.GetValue("Display");
            }
            else
            {
                return LanguageReader.GetValue("Read");
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
