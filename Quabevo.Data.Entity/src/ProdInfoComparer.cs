/*
 * Treats two ProdInfo objects as equal when their Id values match and takes the hash from Id, so
 * Distinct and HashSet collapse entries that share an Id.
 */
using System.Collections.Generic;

namespace Quabevo.Data.Entity
{
    public class ProdInfoComparer : IEqualityComparer<ProdInfo>
    {

        public bool Equals(ProdInfo x, ProdInfo y)
        {
            if (x.Id == y.Id)
                return true;
            else
                return false;
        }

        public int GetHashCode(ProdInfo obj)
        {
            return obj.Id.GetHashCode();
        }
    }
}
