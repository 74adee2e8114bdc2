/*
 * Reads and writes quote product lines: the shared bill_prod_info row plus a QuoteRemarks value
 * kept in BILL_PROD_INFO_OF_QUOTE under the same Id. Writes go first to the base row through the
 * inherited Respository methods and then to the extension row through SaveExtendProdInfo. Reads
 * join the two back together, and deletes only flag the base row.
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
    /// 报价明细操作类
    /// </summary>
    public class ProdInfoOfQuoteRepository : Respository<ProdInfoOfQuote>, IProdInfoOfQuoteRepository
    {
        #region IProdInfoOfQuoteRepository 成员


        public void UpdateProdInfoOfBill(ProdInfoOfQuote prodInfoOfBill)
        {
            // The base row is saved first. The extension update follows as a separate statement,
            // with no shared connection or transaction.
            Modify(prodInfoOfBill);
            
            //更新扩展单据表内容
            SaveExtendProdInfo(prodInfoOfBill, DBType.Update);
        }

        public List<ProdInfoOfQuote> GetProdInfoOfBills(string billNo)
        {
            // The LEFT JOIN keeps lines that lack an extension row and returns null QuoteRemarks
            // for them. Flagged lines are skipped.
            return GetList(@"SELECT t.*,r.[QuoteRemarks] FROM   bill_prod_info t 
                                    LEFT JOIN BILL_PROD_INFO_OF_QUOTE r ON r.[id] = t.[id]  
                                    WHERE  t.fk_bill_no = @BillNo AND t.isdeleted = 0 ",
                                    new
                                    {
                                        @BillNo = billNo,
                                    }).ToList();
        }

        public void DeleteProdInfoOfBill(ProdInfoOfQuote prodInfoOfBill)
        {
            // This is a soft delete. The extension row is left in place, and the line disappears
            // from the isdeleted = 0 queries.
            prodInfoOfBill.IsDeleted = true;
            Modify(prodInfoOfBill);
        }

        public void InsertProdInfoOfBill(ProdInfoOfQuote prodInfoOfBill)
        {
            //插入产品表
            if (string.IsNullOrEmpty(prodInfoOfBill.PROD_TYPE))
            {
                // Both GetSimpleList and QuoteRepository.GetViewList match prod_type against this
                // value, so untyped lines stay visible to both.
                prodInfoOfBill.PROD_TYPE = "ProdInfoOfQuote";
            }

            // The extension insert runs in the connection and transaction that AddEx supplies. It
            // is skipped if the item in the callback has no positive Id.
            AddEx(prodInfoOfBill, (prodInfo, conn, tran) =>
            {
                //插入扩展单据表内容
                SaveExtendProdInfo(prodInfo,DBType.Insert,conn,tran);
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
        private void SaveExtendProdInfo(ProdInfoOfQuote item, DBType dbType, IDbConnection conn = null, IDbTransaction tran = null)
        {
            // Without a positive key no extension row is touched, for any operation.
            if (item.Id <= 0)
            {
                return;
            }

            switch (dbType)
            {
                case DBType.Insert:
                    //获取产品扩展信息内容
                    string ExtendsInsertSql = string.Format(@"insert into BILL_PROD_INFO_OF_QUOTE (Id,QuoteRemarks) values({0},@QuoteRemarks) ",
                        item.Id);

                    // The Id is placed in the SQL text and QuoteRemarks is bound as a parameter.
                    ExecuteEx(ExtendsInsertSql, conn, tran, new { QuoteRemarks = item.QuoteRemarks });

                    break;
                case DBType.Update:

                    string editSQL = string.Format("update " +
                                                    "BILL_PROD_INFO_OF_QUOTE set " +
                                                    "QuoteRemarks=@QuoteRemarks" +
                                                    " where " + "Id={0}", item.Id);

                    // Update and delete ignore conn and tran and run on their own.
                    Execute(editSQL, new { QuoteRemarks = item.QuoteRemarks });

                    break;
                case DBType.Delete:

                    string sql = string.Format("delete from BILL_PROD_INFO_OF_QUOTE where " +
                                               "Id ={0}", item.Id);
                    Execute(sql);

                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 获取报价单产品详情
        /// </summary>
        /// <returns></returns>
        public System.Collections.Generic.IEnumerable<ProdInfoOfQuote> GetSimpleList()
        {
            // Only three columns are read. Unlike the requisition version Quantity is not
            // selected, so it keeps its default, as do all other properties.
            return GetList(@"select [fk_bill_no],[prodcustomno],[prodname] from bill_prod_info where Isdeleted = 0 and [prod_type] ='ProdInfoOfQuote'").ToList();
        }

        #endregion
    }
}
