/*
 * Reads and writes purchase requisition product lines, which are rows in bill_prod_info with an
 * extra Purpose value kept in BILL_PROD_INFO_OF_PURCHASE_REQUISITION under the same Id. Inserts
 * and updates first write the base row through the inherited Respository methods, then call
 * SaveExtendProdInfo to write the matching extension row, so that write depends on the item
 * already carrying its Id. Reads join the two tables back together. Deletes only flag the base
 * row.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;
using Quabevo.Data.Repository.Interface;
using Quabevo.Data.Repository.Interface.Receiver;

namespace Quabevo.Data.Repository
{
    /// <summary>
    /// 采购申请明细操作类
    /// </summary>
    public class ProdInfoOfPurchaseRequisitionRepository : Respository<ProdInfoOfPurchaseRequisition>, IProdInfoOfPurchaseRequisitionRepository
    {
        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        public ProdInfoOfPurchaseRequisitionRepository()
            : base()
        {

        }

        #endregion

        #region IProdInfoOfPurchaseRequisitionRepository 成员

        /// <summary>
        /// 根据单据编号获取单据明细列表
        /// </summary>
        /// <param name="billNo"></param>
        /// <returns></returns>
        public List<ProdInfoOfPurchaseRequisition> GetProdInfoOfBills(string billNo)
        {
            // The LEFT JOIN keeps lines that have no extension row, and Purpose comes back null
            // for them. Lines flagged as deleted are left out.
            return GetList(@"SELECT t.*,r.[Purpose] FROM   bill_prod_info t 
                                    LEFT JOIN BILL_PROD_INFO_OF_PURCHASE_REQUISITION r ON r.[id] = t.[id]  
                                    WHERE  t.fk_bill_no = @BillNo AND t.isdeleted = 0 ",
                                    new
                                    {
                                        @BillNo = billNo,
                                    }).ToList();
        }
        
        /// <summary>
        /// 更新采购申请单据明细信息
        /// </summary>
        /// <param name="prodInfoOfBill"></param>
        public void UpdateProdInfoOfBill(ProdInfoOfPurchaseRequisition prodInfoOfBill)
        {
            // The base row is saved first. The extension update then runs through Execute as its
            // own statement, with no connection or transaction shared with Modify.
            Modify(prodInfoOfBill);
            
            //更新扩展单据表内容
            SaveExtendProdInfo(prodInfoOfBill, DBType.Update);

        }

        /// <summary>
        /// This is a soft delete: only IsDeleted is set and saved. Both the base row and the
        /// extension row stay, but the line drops out of GetProdInfoOfBills and GetSimpleList,
        /// which both filter on isdeleted = 0.
        /// </summary>
        public void DeleteProdInfoOfBill(ProdInfoOfPurchaseRequisition prodInfoOfBill)
        {
            prodInfoOfBill.IsDeleted = true;
            Modify(prodInfoOfBill);
        }



        public void InsertProdInfoOfBill(ProdInfoOfPurchaseRequisition item)
        {

            //插入产品表
            if (string.IsNullOrEmpty(item.PROD_TYPE))
            {
                // This default is the value GetSimpleList matches on prod_type, so lines inserted
                // without a type still show up there.
                item.PROD_TYPE = "ProdInfoOfPurchaseRequisition";
            }

            // AddEx hands a connection and transaction to the callback, and the extension insert
            // reuses them. The callback's item must carry the new positive Id, or the guard in
            // SaveExtendProdInfo skips the insert.
            AddEx(item, (prodInfoOfBill, conn, tran) =>
            {
                //插入扩展单据表内容
                SaveExtendProdInfo(prodInfoOfBill,DBType.Insert,conn,tran);
            });
        }

        #endregion

        #region 私有函数

        /// <summary>
        /// 保存扩展产品信息
        /// </summary>
        /// <param name="item"></param>
        /// <param name="dbType"></param>
        /// <param name="conn"></param>
        /// <param name="tran"></param>
        private void SaveExtendProdInfo(ProdInfoOfPurchaseRequisition item,DBType dbType,IDbConnection conn=null,IDbTransaction tran=null)
        {
            // An Id of zero or less means the base row has no key yet, so no extension row is
            // written, whatever the operation.
            if (item.Id <= 0)
            {
                return;
            }

            switch (dbType)
            {
                case DBType.Insert:
                    //获取产品扩展信息内容
                    string ExtendsInsertSql = string.Format(@"insert into BILL_PROD_INFO_OF_PURCHASE_REQUISITION (Id,Purpose) values({0},@Purpose) ",
                        item.Id);

                    // Only the insert branch uses the passed connection and transaction. The Id is
                    // formatted into the SQL text, while Purpose goes in as a parameter.
                    ExecuteEx(ExtendsInsertSql, conn,tran, new { Purpose = item.Purpose });

                    break;
                case DBType.Update:

                    string editSQL = string.Format("update " +
                                                    "BILL_PROD_INFO_OF_PURCHASE_REQUISITION set " +
                                                    "Purpose=@Purpose" +
                                                    " where " +"Id={0}", item.Id);
                    
                    // The update and delete branches ignore conn and tran and run as standalone
                    // statements.
                    Execute(editSQL, new { Purpose = item.Purpose });

                    break;
                case DBType.Delete:

                    string sql = string.Format("delete from BILL_PROD_INFO_OF_PURCHASE_REQUISITION where " +
                                               "Id ={0}", item.Id);
                    Execute(sql);

                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 获取采购申请单产品详情，用于插入询价单、采购单产品中
        /// </summary>
        /// <returns></returns>
        public IEnumerable<ProdInfoOfPurchaseRequisition> GetSimpleList()
        {
            // Only these four columns are selected, so every other property of the returned items
            // keeps its default. The prod_type filter matches the default set in
            // InsertProdInfoOfBill.
            return  GetList(@"select [fk_bill_no],[prodcustomno],[prodname],[Quantity] from bill_prod_info where Isdeleted = 0 and [prod_type] ='ProdInfoOfPurchaseRequisition'").ToList();
        }

        #endregion

    }

}
