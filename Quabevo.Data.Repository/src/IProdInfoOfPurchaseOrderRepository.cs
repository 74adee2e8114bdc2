/*
 * Declares the data-access contract for ProdInfoOfPurchaseOrder rows: a List read by bill number,
 * single-row delete, update and insert, and a parameterless enumerable list.
 */
using Quabevo.Data.Entity;
using System.Collections.Generic;

namespace Quabevo.Data.Repository
{
    public interface IProdInfoOfPurchaseOrderRepository
    {
        List<ProdInfoOfPurchaseOrder> GetProdInfoOfOrders(string BillNo);

        void DeleteprodInfoOfPurchaseOrder(ProdInfoOfPurchaseOrder item);

        void UpdateprodInfoOfPurchaseOrder(ProdInfoOfPurchaseOrder item);

        /// <summary>
        /// Returns object rather than a typed key, so callers must cast the value themselves.
        /// </summary>
        object InsertprodInfoOfPurchaseOrder(ProdInfoOfPurchaseOrder item);

        IEnumerable<ProdInfoOfPurchaseOrder> GetSimpleList();
    }
}
