/*
 * Reads, adds, updates and soft-deletes the product lines of sales orders through the inherited
 * Respository base. Deleting only sets IsDeleted and saves the row with Modify, and both queries
 * skip rows with IsDeleted set, so deleted lines stay in the table but drop out of every read
 * here.
 */
using System.Collections.Generic;
using System.Linq;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;


namespace Quabevo.Data.Repository
{
    /// <summary>
    /// 销售订单商品信息数据访问仓储
    /// </summary>
    public class ProdInfoOfSaleOrderRepository : Respository<ProdInfoOfSaleOrder>, IProdInfoOfSaleOrderRepository
    {
        /// <summary>
        /// 获取指定销售订单的商品信息
        /// </summary>
        /// <returns></returns>
        public List<ProdInfoOfSaleOrder> GetProdInfoOfOrders(string BillNo)
        {
            // Matches on FK_BILL_NO through a bound parameter; an unknown bill number gives an
            // empty list, not null.
            return GetList("select * from BILL_PROD_INFO_OF_SALE_ORDER where FK_BILL_NO=@BillNo and IsDeleted=0  ", new
            {
                BillNo = BillNo
            }).ToList();
        }

        /// <summary>
        /// 删除销售订单商品
        /// </summary>
        /// <param name="item">销售订单商品信息</param>
        public void DeleteprodInfoOfSaleOrder(ProdInfoOfSaleOrder item)
        {
            // The flag is set on the passed object before Modify writes it back, so the caller's
            // instance also reflects the deletion.
            item.IsDeleted = true;
            this.Modify(item);

        }

        /// <summary>
        /// 插入销售订单商品
        /// </summary>
        /// <param name="item">销售订单商品信息</param>
        public object InsertprodInfoOfSaleOrder(ProdInfoOfSaleOrder item)
        {
            return this.Add(item);
        }

        /// <summary>
        /// 更新销售订单商品
        /// </summary>
        /// <param name="item">销售订单商品信息</param>
        public void UpdateprodInfoOfSaleOrder(ProdInfoOfSaleOrder item)
        {

            this.Modify(item);

        }

        /// <summary>
        /// 获取所有销售订单商品列表
        /// </summary>
        /// <returns></returns>
        public IEnumerable<ProdInfoOfSaleOrder> GetSimpleList()
        {
            // Only four columns are read, so the other properties of the returned objects are not
            // loaded by this query.
            return this.GetList("select [fk_bill_no],[prodcustomno],[prodname],[Quantity] from BILL_PROD_INFO_OF_SALE_ORDER where Isdeleted = 0 ").ToList();
        }
    }
}
