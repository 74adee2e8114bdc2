/*
 * Provides data access for the product lines recorded on stock-check bills: listing the lines of
 * one bill, and adding, changing or removing a single line through the inherited repository
 * methods.
 */
using System.Collections.Generic;
using System.Linq;
using Quabevo.Data.Entity.Warehouse;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;

namespace Quabevo.Data.Repository
{
    public class ProdInfoOfCheckRepository : Respository<ProdInfoOfCheckWarehouse>, IProdInfoOfCheckWarehouseRepository
    {
        /// <summary>
        /// 找到单据已记录的产品列表
        /// </summary>
        /// <param name="billNo"></param>
        /// <returns></returns>
        public List<ProdInfoOfCheckWarehouse> GetProdInfoOfCheckBills(string billNo)
        {
            // Matches lines whose FK_BILL_NO equals billNo and materialises them into a list.
            return GetListByCondition<ProdInfoOfCheckWarehouse>("FK_BILL_NO", billNo).ToList();
        }








        /// <summary>
        /// 删除产品
        /// </summary>
        /// <param name="item"></param>
        public void DeleteprodInfoOfCheck(ProdInfoOfCheckWarehouse item)
        {
            // Each write method here passes the item straight to the inherited Remove, Add or
            // Modify, with no checks of its own.
            Remove(item);
        }

        /// <summary>
        /// 新建
        /// </summary>
        /// <param name="item"></param>
        public void InsertProdInfoOfCheck(ProdInfoOfCheckWarehouse item)
        {
            // Any validation of the item must happen before this call.
            Add(item);
        }

        /// <summary>
        /// 更新产品
        /// </summary>
        /// <param name="item"></param>
        public void UpdateProdInfoOfCheck(ProdInfoOfCheckWarehouse item)
        {
            // The item is saved as given.
            Modify(item);
        }


    }
}
