/*
 * Reads and writes the line items of purchase orders in BILL_PROD_INFO_OF_PURCHASE_ORDER, each
 * tied to its bill through FK_BILL_NO. Reads skip rows flagged IsDeleted, and deletion only sets
 * that flag and saves through Modify, so removed lines stay in the table.
 */
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;
using System.Collections.Generic;
using System.Linq;

namespace Quabevo.Data.Repository
{
    public class ProdInfoOfPurchaseOrderRepository : Respository<ProdInfoOfPurchaseOrder>, IProdInfoOfPurchaseOrderRepository
    {
        /// <summary>
        /// 获取订单明细
        /// </summary>
        /// <param name="BillNo"></param>
        /// <returns></returns>
        public List<ProdInfoOfPurchaseOrder> GetProdInfoOfOrders( string BillNo)
        {
            // An unknown bill number, or a bill whose lines are all deleted, gives an empty list.
            string strSql = "select * from BILL_PROD_INFO_OF_PURCHASE_ORDER where FK_BILL_NO=@BillNo and IsDeleted=0  ";
            return GetList(
                            strSql,
                            new
                            {
                                BillNo = BillNo
                            }
                        ).ToList<ProdInfoOfPurchaseOrder>();
        }

        /// <summary>
        ///删除指定ProdInfoOfPurchaseOrder
        /// </summary>
        /// <param name="item"></param>
        public void DeleteprodInfoOfPurchaseOrder(ProdInfoOfPurchaseOrder item)
        {
            item.IsDeleted = true;
            Modify(item);
        }

        public object InsertprodInfoOfPurchaseOrder(ProdInfoOfPurchaseOrder item)
        {
            // Returns whatever the base Add yields for the new row.
            return Add(item);
        }
        //修改
        public void UpdateprodInfoOfPurchaseOrder(ProdInfoOfPurchaseOrder item)
        {
            Modify(item);
        }

        /// <summary>
        /// 获取简单的采购订单商品列表
        /// </summary>
        /// <returns></returns>
        public IEnumerable<ProdInfoOfPurchaseOrder> GetSimpleList() {
           // Reads only the bill number, custom number, name and quantity columns, across every
           // bill, so no other properties are filled from this query.
           string strSql = "select [fk_bill_no],[prodcustomno],[prodname],[Quantity] from BILL_PROD_INFO_OF_PURCHASE_ORDER where Isdeleted = 0 ";
            return GetList(strSql).ToList<ProdInfoOfPurchaseOrder>(); 
        }
    }
}
