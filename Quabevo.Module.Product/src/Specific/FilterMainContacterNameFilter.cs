/*
 * A one-way WPF converter that turns a bound list of supplier contacts into the name of the first
 * contact flagged IsMain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Quabevo.Module.Product.Specific
{
    public class FilterMainContacterNameFilter : System.Windows.Data.IValueConverter
    {
        #region IValueConverter 成员

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            IList<Domain.Modules.Suppliers.ContacterInfo> collection = value as IList<Domain.Modules.Suppliers.ContacterInfo>;
            // Any value that is not an IList of ContacterInfo, null included, gives an empty
            // string instead of null.
            if (collection == null)
            {
                return string.Empty;
            }

            Domain.Modules.Suppliers.ContacterInfo info = collection.FirstOrDefault(p => p.IsMain);
            if (info != null)
            {
                return info.ContacterName;
            }

            // A list with no main contact, or an empty list, also gives an empty string.
            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A two-way binding would call this and throw, so the converter only suits one-way
            // bindings.
            throw new NotImplementedException();
        }

        #endregion
    }

}
