/*
 * Declares the stock service contract for WarehouseInfo rows: loading and saving rows, applying
 * per-key decimal quantity changes, paged listing, counting rows, and checking whether bills
 * reference a row.
 */
using System.Collections.Generic;
using Quabevo.Data.Entity.Warehouse;
namespace Quabevo.Data.Service
{
    public interface IWarehouseInfoService
    {
        IEnumerable<WarehouseInfo> GetList();
        WarehouseInfo GetWarehouseInfoByProdNo(string strProdNo);
        void Save(WarehouseInfo item);
        void SaveAll(IList<WarehouseInfo> items);
        /// <summary>
        /// Takes the same dictionary shape as UpdateWarehouse, with string keys and decimal change
        /// amounts, and returns a list of string keys.
        /// </summary>
        List<string> WillBecomeNegativeProdNos(Dictionary<string, decimal> prodsDeltaQuantity);
        List<WarehouseInfo> UpdateWarehouse(Dictionary<string, decimal> prodsDeltaQuantity);//返回一个要写入数据库的数据
        void RecalcWarehouse();
        /// <summary>
        /// Callers that omit the arguments get ispage false, page 0 and 1000 results per page.
        /// </summary>
        IEnumerable<WarehouseInfo> GetViewList(bool ispage = false, int page = 0, int resultsPerPage = 1000);
        int GetRowCount(bool IsincludeDeleted = false);
        long CountNegative();
        long CountOver();
        long CountUnder();
        /// <summary>
        /// True when a stock-in or stock-out bill lists the product of this stock row.
        /// </summary>
        bool CheckBillReferenced(WarehouseInfo info);
    }
}
