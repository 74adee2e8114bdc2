using System.Collections.Generic;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;

namespace Quabevo.Data.Repository.Interface
{
    /// <summary>
    /// 变更记录仓储类
    /// </summary>
    public interface IRecordInfoOfPaymentRepository
    {
        /// <summary>
        /// 获取单个付款关联的变更记录
        /// </summary>
        /// <param name="billno"></param>
        /// <returns></returns>
        IList<RecordInfoOfPayment> GetRecordInfoOfPaymentsByBillNo(string billno);

        /// <summary>
        /// 获取全部变更记录
        /// </summary>
        /// <returns></returns>
        IList<RecordInfoOfPayment> GetRecordInfoOfPayments();

        /// <summary>
        /// 添加变更记录
        /// </summary>
        /// <param name="recordInfo"></param>
        void InsertRecordInfoOfPayment(RecordInfoOfPayment recordInfo);

        /// <summary>
        /// 删除变更记录
        /// </summary>
        /// <param name="InvoiceInfo"></param>
        void DeleteRecordInfoOfPayment(RecordInfoOfPayment InvoiceInfo);
    }
}
