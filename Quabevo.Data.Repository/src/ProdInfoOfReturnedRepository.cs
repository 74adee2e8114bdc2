/*
 * Stores returned-goods product lines over two tables: the shared BILL_PROD_INFO row, handled by
 * the base Respository, and a row in BILL_PROD_INFO_OF_Returned with the same Id that carries
 * ReturnedReason. Reads left join the two, so lines without a side row still come back, with a
 * null reason. Each write changes the base row first and then mirrors the change in the side table
 * through SaveProdInfoOfReturned. Only the insert runs its side write inside the base call's
 * connection and transaction; update and delete run it as a separate statement.
 */
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;
using Quabevo.Data.Repository.Interface.Receiver;
using System.Text;
using System.Data;
using System.Collections.Generic;
using Quabevo.Data.Repository.Base;
using System.Linq;
using Quabevo.Data.Entity.Returned;

namespace Quabevo.Data.Repository
{
    /// <summary>
    /// 退货数据接口实现
    /// </summary>
    public class ProdInfoOfReturnedRepository : Respository<ProdInfoOfReturnedBillInfo>, IProdInfoOfReturnedRepository
    {
        /// <summary>
        /// Rows are picked by bill number and undeleted base rows, and the join matches on Id, so a
        /// side row pairs only with the base row that shares its Id.
        /// </summary>
        public List<ProdInfoOfReturnedBillInfo> GetProdInfoOfReturnedBills(string billNo)
        {
            return GetList(@"SELECT t.*,r.[ReturnedReason]
                FROM   bill_prod_info t
                        LEFT JOIN bill_prod_info_of_returned r
                            ON r.[id] = t.[id]
                WHERE  t.fk_bill_no = @BillNo
                        AND t.isdeleted = 0 ", new { BillNo = billNo }).ToList();
        }

        public void DeleteprodInfoOfReturned(ProdInfoOfReturnedBillInfo item)
        {
            this.Remove(item);
            // Runs after Remove and reads item.Id again, so the entity must still hold its Id.
            this.SaveProdInfoOfReturned(item, DBType.Delete, tableName: "BILL_PROD_INFO_OF_Returned");
        }

        public void InsertProdInfoOfReturned(ProdInfoOfReturnedBillInfo item)
        {
            // The callback gets the inserted entity and the base insert's connection and
            // transaction, so both rows go through that connection and transaction; if Id is still
            // zero or less there, no side row is written.
            this.AddEx(item, (billInfo, conn, tran) =>
            {
                this.SaveProdInfoOfReturned(billInfo, DBType.Insert, tableName: "BILL_PROD_INFO_OF_Returned", conn: conn, tran: tran);
            });
        }

        public void UpdateProdInfoOfReturned(ProdInfoOfReturnedBillInfo item)
        {
            this.Modify(item);
            this.SaveProdInfoOfReturned(item, DBType.Update, tableName: "BILL_PROD_INFO_OF_Returned");
        }

        private void SaveProdInfoOfReturned(ProdInfoOfReturnedBillInfo item, DBType dbType, string tableName = "BILL_PROD_INFO_OF_Returned", IDbConnection conn = null, IDbTransaction tran = null, dynamic parameters = null)
        {
            // An Id of zero or less has no base row to pair with, so nothing is written.
            if (item.Id <= 0) return;
            var strSQl = new StringBuilder();
            // A null reason is stored as an empty string.
            var sqlParams = new { ReturnedReason = item.ReturnedReason ?? string.Empty };
            switch (dbType)
            {
                case DBType.Insert:
                    strSQl.Append("insert into " + tableName + "(Id,ReturnedReason) ")
                          .Append(" values(" + item.Id + ",@ReturnedReason) ");
                    if (conn != null)
                    {
                        // A caller-supplied parameters object replaces sqlParams only in this
                        // branch; the Execute branch always uses sqlParams.
                        this.ExecuteEx(strSQl.ToString(), conn, tran, parameters ?? sqlParams);
                    }
                    else
                    {
                        this.Execute(strSQl.ToString(), sqlParams);
                    }
                    break;
                case DBType.Update:
                    strSQl.Append("update " + tableName + " set ReturnedReason = @ReturnedReason where Id=" + item.Id);
                    this.Execute(strSQl.ToString(), sqlParams);
                    break;
                case DBType.Delete:
                    strSQl.Append("delete from " + tableName + " where Id = " + item.Id);
                    this.Execute(strSQl.ToString());
                    break;
                default:
                    break;
            }
        }
    }
}
