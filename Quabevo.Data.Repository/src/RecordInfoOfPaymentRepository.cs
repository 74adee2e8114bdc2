/*
 * Reads and writes payment line rows in BILL_RECORD_INFO_OF_PAYMENTRECORD, each tied to a payment
 * through FK_BILL_NO. Both reads skip rows flagged IsDeleted, and deleting sets that flag through
 * Modify rather than removing the row. A deleted line therefore vanishes from these reads but
 * remains in the table.
 */
using System.Collections.Generic;
using System.Linq;
using Quabevo.Data.Entity;
using Quabevo.Data.Repository.Interface;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Repository.Base;

namespace Quabevo.Data.Repository
{
    public class RecordInfoOfPaymentRepository : Respository<RecordInfoOfPayment>, IRecordInfoOfPaymentRepository
    {

        /// <summary>
        /// 根据BILLNO获取
        /// </summary>
        /// <param name="billno"></param>
        /// <returns></returns>
        public IList<RecordInfoOfPayment> GetRecordInfoOfPaymentsByBillNo(string billno)
        {
            // Returns the lines of one payment, found by its bill number, and an empty list for an
            // unknown number.
            return GetList("select * from BILL_RECORD_INFO_OF_PAYMENTRECORD where IsDeleted=0 and FK_Bill_NO=@billno", new { billno = billno }).ToList();
        }

        public IList<RecordInfoOfPayment> GetRecordInfoOfPayments()
        {
            // Returns every non-deleted line across all payments, in no specified order.
            return GetList("select * from BILL_RECORD_INFO_OF_PAYMENTRECORD where IsDeleted=0  ").ToList();
        }

        /// <summary>
        /// 根据Entity插入BILL_RECORD_INFO_OF_PAYMENTRECORD表
        /// </summary>
        /// <param name="recordInfo"></param>
        public void InsertRecordInfoOfPayment(RecordInfoOfPayment recordInfo)
        {
            Add(recordInfo);
        }

        /// <summary>
        /// 逻辑删除BILL_RECORD_INFO_OF_PAYMENTRECORD表
        /// </summary>
        /// <param name="RecordInfo"></param>
        public void DeleteRecordInfoOfPayment(RecordInfoOfPayment RecordInfo)
        {
            RecordInfo.IsDeleted = true;
            Modify(RecordInfo);
        }
    }
}
