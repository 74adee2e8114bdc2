using System.Collections.Generic;
using System.Windows.Controls;
using Quabevo.Data.Entity;

namespace Quabevo.View.Base.Common
{
    /// <summary>
    /// Compares items by their ProdName, resolved at run time, so both items must expose a ProdName
    /// property.
    /// </summary>
    public class CustomChineseGroupCollectionViewComparer : System.Collections.IComparer
    {
        public int Compare(object x, object y)
        {
            dynamic entity1 = x;
            dynamic entity2 = y;

            dynamic originValue = string.Compare(entity1.ProdName, entity2.ProdName);

            // Returns 0 only when the names are equal; otherwise -1 or 1 by which name sorts
            // first.
            if ((originValue == 0))
                return 0;

            return originValue < 0 ? -1 : 1;
        }
    }
}
