/*
 * Stores received-goods product lines over two tables: the shared BILL_PROD_INFO row, handled by
 * the base Respository, and a BILL_PROD_INFO_OF_RECEIVER row with the same Id holding
 * ActualReceivedQuantity and DifferentQuantity. Reads left join the two, so lines without a side
 * row return null quantities. Writes change the base row first and then mirror it in the side
 * table through SaveProdInfoOfReceiver; only the insert runs inside the base call's connection and
 * transaction.
 */
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;
using Quabevo.Data.Repository.Interface.Receiver;
using System.Text;
using System.Data;
using System.Collections.Generic;
using Quabevo.Data.Repository.Base;
using System.Linq;

namespace Quabevo.Data.Repository.Receiver
{
    /// <summary>
    /// 收货数据接口实现
    /// </summary>
    public class ProdInfoOfReceiverRepository : Respository<ProdInfoOfReceiverBillInfo>, IProdInfoOfReceiverRepository
    {
        /// <summary>
        /// Filters on bill number and undeleted base rows; the side table is matched on the shared
        /// Id.
        /// </summary>
        public List<ProdInfoOfReceiverBillInfo> GetProdInfoOfReceivers(string billNo)
        {
            return GetList(@"SELECT t.*,r.[ActualReceivedQuantity],r.[DifferentQuantity]
                FROM   bill_prod_info t
                        LEFT JOIN bill_prod_info_of_receiver r
                            ON r.[id] = t.[id]
                WHERE  t.fk_bill_no = @BillNo
                        AND t.isdeleted = 0 ", new { BillNo = billNo }).ToList();
        }

        public void DeleteprodInfoOfReceiver(ProdInfoOfReceiverBillInfo item)
        {
            this.Remove(item);
            // Runs after Remove and reads item.Id again, so the entity must still hold its Id.
            this.SaveProdInfoOfReceiver(item, DBType.Delete, tableName: "BILL_PROD_INFO_OF_RECEIVER");
        }

        public void InsertProdInfoOfReceiver(ProdInfoOfReceiverBillInfo item)
        {
            // The callback gets the inserted entity plus the base insert's connection and
            // transaction, so both rows go through them; an Id of zero or less there skips the
            // side row.
            this.AddEx(item, (billInfo, conn, tran) =>
            {
                this.SaveProdInfoOfReceiver(billInfo, DBType.Insert, tableName: "BILL_PROD_INFO_OF_RECEIVER", conn: conn, tran: tran);
            });
        }

        public void UpdateProdInfoOfReceiver(ProdInfoOfReceiverBillInfo item)
        {
            this.Modify(item);
            this.SaveProdInfoOfReceiver(item, DBType.Update, tableName: "BILL_PROD_INFO_OF_RECEIVER");
        }

        private void SaveProdInfoOfReceiver(ProdInfoOfReceiverBillInfo item, DBType dbType, string tableName = "BILL_PROD_INFO_OF_RECEIVER", IDbConnection conn = null, IDbTransaction tran = null, dynamic parameters = null)
        {
            // An Id of zero or less has no base row to pair with, so nothing is written.
            if (item.Id <= 0) return;
            var strSQl = new StringBuilder();
            switch (dbType)
            {
                case DBType.Insert:
                    strSQl.Append("insert into " + tableName + "(Id,ActualReceivedQuantity,DifferentQuantity) ")
                          .Append(" values(" + item.Id + "," + item.ActualReceivedQuantity.GetValueOrDefault(0) + "," + item.DifferentQuantity.GetValueOrDefault(0) + ") ");
                    if (conn != null)
                    {
                        // The statement has no placeholders; parameters is null unless a caller
                        // passes one.
                        this.ExecuteEx(strSQl.ToString(), conn, tran, parameters);
                    }
                    else
                    {
                        this.Execute(strSQl.ToString());
                    }
                    break;
                case DBType.Update:
                    // Both quantities are rewritten every time, and a null on the entity sets its
                    // column to 0 instead of leaving the stored value.
                    strSQl.Append("update " + tableName + " set ActualReceivedQuantity = " + item.ActualReceivedQuantity.GetValueOrDefault(0) + ",DifferentQuantity = " + item.DifferentQuantity.GetValueOrDefault(0))
                        .Append(" where Id=" + item.Id);
                    this.Execute(strSQl.ToString());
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
