/*
 * Declares the data-access contract for ProdInfoOfSaleOrder rows, with the same member shape as
 * the purchase-order line-item repository, including the object-typed insert result.
 */
using Quabevo.Data.Entity;
using System.Collections.Generic;

namespace Quabevo.Data.Repository
{
    public interface IProdInfoOfSaleOrderRepository
    {
        List<ProdInfoOfSaleOrder> GetProdInfoOfOrders(string BillNo);

        void DeleteprodInfoOfSaleOrder(ProdInfoOfSaleOrder item);

        void UpdateprodInfoOfSaleOrder(ProdInfoOfSaleOrder item);

        object InsertprodInfoOfSaleOrder(ProdInfoOfSaleOrder item);

        IEnumerable<ProdInfoOfSaleOrder> GetSimpleList();
    }
}
