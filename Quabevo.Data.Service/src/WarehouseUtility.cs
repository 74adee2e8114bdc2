/*
 * Builds per-product stock change maps for bills: lines are grouped by FK_PROD_NO and summed,
 * positive for stock-in and negative for stock-out; a modified bill's change is its new map minus
 * its old one.
 */
using System.Collections.Generic;
using System.Linq;

namespace Quabevo.Data.Service
{
    public class WarehouseUtility
    {
        public static Dictionary<string, decimal> GetProdsDeltaQuantityForNew(IEnumerable<Entity.ProdInfoOfBill> uiProds, bool isEnterWare)
        {
            var allProds = uiProds.Where(r => r.IsInputted);

            return MergeQuantity(allProds, isEnterWare);
        }

        public static Dictionary<string, decimal> GetProdsDeltaQuantityForModify(IEnumerable<Entity.ProdInfoOfBill> uiProds, IEnumerable<Entity.ProdInfoOfBill> oldProds, bool isEnterWare)
        {
            // Only inputted new lines count, but every old line is merged; e.g. stock-in old A 5,
            // new A 8 and B 2 gives A 3, B 2.
            var newProdsDeltaQuantity = GetProdsDeltaQuantityForNew(uiProds, isEnterWare);
            var oldProdsDeltaQuantity = MergeQuantity(oldProds, isEnterWare);

            foreach (var item in oldProdsDeltaQuantity)
            {
                var prodNo = item.Key;

                // A product only on the old bill starts at 0, so old C 4 yields C -4, reversing
                // it.
                if (!newProdsDeltaQuantity.ContainsKey(prodNo))
                {
                    newProdsDeltaQuantity[prodNo] = 0M;
                }
                newProdsDeltaQuantity[prodNo] = newProdsDeltaQuantity[prodNo] - item.Value;
            }

            return newProdsDeltaQuantity;
        }

        public static Dictionary<string, decimal> GetProdsDeltaQuantityForDelete(IEnumerable<Entity.ProdInfoOfBill> prods, bool isEnterWare)
        {
            // The sign is flipped to undo the bill: deleting a stock-in of A 5 gives A -5.
            var ret = MergeQuantity(prods, !isEnterWare);

            return ret;
        }

        private static Dictionary<string, decimal> MergeQuantity(IEnumerable<Entity.ProdInfoOfBill> prods, bool isPositve)
        {
            // A null Quantity adds 0 to its product's sum.
            var newProds = prods.GroupBy(c => c.FK_PROD_NO).Select(g => new
            {
                ProdNo = g.Key,
                Quantity = g.Sum(a => a.Quantity ?? 0)
            });

            // GroupBy makes each key unique, so ToDictionary meets no duplicate key.
            var ret = newProds.ToDictionary(r => r.ProdNo, r =>
            {
                if (isPositve)
                    return r.Quantity;
                else
                    return -r.Quantity;
            }
            );

            return ret;
        }
    }
}
