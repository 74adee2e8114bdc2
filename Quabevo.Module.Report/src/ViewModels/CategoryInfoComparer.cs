using System.Collections.Generic;
using Quabevo.Domain.Modules.Products;

namespace Quabevo.Module.Report.ViewModels
{
    /// <summary>
    /// Two product categories are equal when their category codes match. Both arguments must be
    /// non-null.
    /// </summary>
    public class CategoryInfoComparer : IEqualityComparer<ProdCategoryInfo>
    {
        public bool Equals(ProdCategoryInfo x, ProdCategoryInfo y)
        {
            return x.CatCode == y.CatCode;
        }

        public int GetHashCode(ProdCategoryInfo obj)
        {
            return obj.CatCode == null ? 0 : obj.CatCode.GetHashCode();
        }
    }
}
