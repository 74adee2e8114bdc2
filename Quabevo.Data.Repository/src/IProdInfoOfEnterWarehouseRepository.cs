/*
 * Declares the data-access contract for ProdInfoOfEnterWarehouse rows: reads by a bill number
 * string, single-row insert, update and delete, a price lookup, and a parameterless list method.
 */
using System.Collections.Generic;
using Quabevo.Data.Entity.Warehouse;

namespace Quabevo.Data.Repository
{
    public interface IProdInfoOfEnterWarehouseRepository
    {
        List<ProdInfoOfEnterWarehouse> GetProdInfoOfEnterWarehouseBills(string billNo);

        /// <summary>
        /// Returns decimal?, so callers must handle a null result instead of assuming a price is
        /// always found.
        /// </summary>
        decimal? GetProdLatestEnterWarehousePrice(string prodNo, string exceptBillNo);

        void DeleteprodInfoOfEnterWarehouse(ProdInfoOfEnterWarehouse item);

        void InsertProdInfoOfEnterWarehouse(ProdInfoOfEnterWarehouse item);

        void UpdateProdInfoOfEnterWarehouse(ProdInfoOfEnterWarehouse item);

        IList<ProdInfoOfEnterWarehouse> GetProdsOfReceverToEnter();
    }
}
