/*
 * Handles sub-product lines of purchase orders in BILL_PROD_INFO_OF_PURCHASE_ORDER. Insert and
 * update go through the base class, while delete and the single read are raw SQL keyed on ID.
 */
using System.Linq;
using Quabevo.Data.Entity;
using Quabevo.Core.DapperWrapper;

namespace Quabevo.Data.Repository
{
    public class SubProdInfoOfPurchaseOrderRepository :Respository<SubProdInfoOfPurchaseOrder>, ISubProdInfoOfPurchaseOrderRepository
    {
        #region 保存、更新、删除
        /// <summary>
        /// 保存子注文信息
        /// </summary>
        /// <param name="SubProdInfobill"></param>
        public void InsertSubProdInfoOfPurchaseOrder(SubProdInfoOfPurchaseOrder SubProdInfobill)
        {
            Add(SubProdInfobill);   
        }

        /// <summary>
        /// 更新子注文信息
        /// </summary>
        /// <param name="SubProdInfobill"></param>
        public void UpdateSubProdInfoOfPurchaseOrder(SubProdInfoOfPurchaseOrder SubProdInfobill)
        {
            Modify(SubProdInfobill);
        }

        /// <summary>
        /// 删除子注文信息
        /// </summary>
        /// <param name="SubProdInfobill"></param>
        public void DeleteSubProdInfoOfPurchaseOrder(SubProdInfoOfPurchaseOrder SubProdInfobill)
        {
            // This is a physical delete by Id with no IsDeleted flag involved. Only the entity's
            // Id is read, and the row is gone afterwards.
            Execute("delete from BILL_PROD_INFO_OF_PURCHASE_ORDER where ID=@Id", new { Id = SubProdInfobill.Id });

        }

        #endregion

        #region get

        public SubProdInfoOfPurchaseOrder GetsubProdInfoOfPurchaseOrder(long ID)
        {
            // There is no IsDeleted filter here. Returns null when no row has that ID.
            return GetList("select * from BILL_PROD_INFO_OF_PURCHASE_ORDER where ID=@ID", new { ID = ID }).FirstOrDefault();
        }

        #endregion
    }
}
