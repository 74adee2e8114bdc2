using System.Collections.Generic;
using Quabevo.Domain.Modules.Products;

namespace Quabevo.Module.Report.ViewModels
{
    /// <summary>
    /// Two products are equal when their Ids match, so a product already chosen is not offered or
    /// counted again. Both arguments must be non-null.
    /// </summary>
    public class ProdInfoComparer : IEqualityComparer<ProdInfo>
    {
        public bool Equals(ProdInfo x, ProdInfo y)
        {
            return x.Id == y.Id;
        }

        public int GetHashCode(ProdInfo obj)
        {
            return obj.Id.GetHashCode();
        }
    }
}
