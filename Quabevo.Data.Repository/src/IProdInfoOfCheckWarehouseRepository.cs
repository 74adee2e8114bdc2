/*
 * Operations on stock-check product lines: listing the lines of one bill number, and inserting,
 * updating or deleting a single line.
 */
using System.Collections.Generic;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity.Warehouse;

namespace Quabevo.Data.Repository
{
    public interface IProdInfoOfCheckWarehouseRepository
    {
        List<ProdInfoOfCheckWarehouse> GetProdInfoOfCheckBills(string billNo);
        void DeleteprodInfoOfCheck(ProdInfoOfCheckWarehouse item);
        void InsertProdInfoOfCheck(ProdInfoOfCheckWarehouse item);
        void UpdateProdInfoOfCheck(ProdInfoOfCheckWarehouse item);
    }
}
