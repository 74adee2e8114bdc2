/*
 * Turns a bound ProdInfo into a display string for its category path, joining up to three category
 * levels from the outermost ancestor inward with ">"; it converts one way only.
 */
using System;
using System.Windows.Data;
using Quabevo.Domain.Modules.Products;

namespace Quabevo.Module.Product.Specific
{
    class CategoryFullNameConverter:IValueConverter
    {
                #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var c = value as ProdInfo;
            if (c == null)
            {
                // Anything that is not a ProdInfo, null included, binds as null, and so does a
                // product with no category.
                return null;
            }
            var categoryFullName = (string)null;
            var category = c.CategoryInfo;
            if (category != null)
            {

                categoryFullName = category.CategoryName;
                var parent = category.ParentCategoryInfo;
                if (parent != null)
                {
                    categoryFullName = string.Format("{0}>{1}", parent.CategoryName, category.CategoryName);
                    var second = parent.ParentCategoryInfo;
                    if (second != null)
                    {
                        // Example: category "Bolts" under "Fasteners" under "Hardware" yields
                        // "Hardware>Fasteners>Bolts". Ancestors above the third level are left
                        // out.
                        categoryFullName = string.Format("{0}>{1}>{2}", second.CategoryName, parent.CategoryName, category.CategoryName);
                    }
                }
        
            }
            return categoryFullName;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
