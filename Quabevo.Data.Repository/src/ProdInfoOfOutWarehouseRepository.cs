/*
 * Provides data access for the product lines of outbound bills: listing the lines of one bill, and
 * inserting, updating or removing one line through the inherited repository methods.
 */
using System.Collections.Generic;
using System.Linq;
using Quabevo.Data.Entity.Warehouse;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;

namespace Quabevo.Data.Repository
{
    public class ProdInfoOfOutWarehouseRepository : Respository<ProdInfoOfOutWarehouse>, IProdInfoOfOutWarehouseRepository
    {
        /// <summary>
        /// 找到单据已记录的产品列表
        /// </summary>
        /// <param name="billNo"></param>
        /// <returns></returns>
        public List<ProdInfoOfOutWarehouse> GetProdInfoOfOutWarehouseBills(string billNo)
        {
            // Selects lines whose FK_BILL_NO equals billNo and returns them as a list.
            return GetListByCondition<ProdInfoOfOutWarehouse>("FK_BILL_NO", billNo).ToList();
        }



        /// <summary>
        /// 删除产品
        /// </summary>
        /// <param name="item"></param>
        public void DeleteprodInfoOfOutWarehouse(ProdInfoOfOutWarehouse item)
        {
            // Delete, insert and update each pass the item unchanged to Remove, Add or Modify.
            Remove(item);
        }

        /// <summary>
        /// 新建
        /// </summary>
        /// <param name="item"></param>
        public void InsertProdInfoOfOutWarehouse(ProdInfoOfOutWarehouse item)
        {
            // No duplicate or bill check is made before Add.
            Add(item);
        }

        /// <summary>
        /// 更新产品
        /// </summary>
        /// <param name="item"></param>
        public void UpdateProdInfoOfOutWarehouse(ProdInfoOfOutWarehouse item)
        {
            // The caller's object is saved as it stands.
            Modify(item);
        }


    }
}
