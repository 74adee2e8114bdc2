/*
 * Declares the data-access contract for ProdInfoOfOutWarehouse rows: a List read by a bill number
 * string, plus single-row insert, update and delete.
 */
using System.Collections.Generic;
using Quabevo.Data.Entity.Warehouse;

namespace Quabevo.Data.Repository
{
    public interface IProdInfoOfOutWarehouseRepository
    {
        List<ProdInfoOfOutWarehouse> GetProdInfoOfOutWarehouseBills(string billNo);

        void DeleteprodInfoOfOutWarehouse(ProdInfoOfOutWarehouse item);

        void InsertProdInfoOfOutWarehouse(ProdInfoOfOutWarehouse item);

        void UpdateProdInfoOfOutWarehouse(ProdInfoOfOutWarehouse item);
    }
}
