using System.Collections.Generic;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;

namespace Quabevo.Data.Repository.Interface
{
    /// <summary>
    /// 关联发票信息仓储类
    /// </summary>
    public interface IInvoiceOfPaymentRepository
    {
        /// <summary>
        /// 获取单个付款关联的关联发票信息
        /// </summary>
        /// <param name="billno"></param>
        /// <returns></returns>
        IList<InvoiceInfoOfPayment> GetInvoiceInfoOfPaymentsByBillNo(string billno);

        /// <summary>
        /// 获取全部关联发票信息
        /// </summary>
        /// <returns></returns>
        IList<InvoiceInfoOfPayment> GetInvoiceInfoOfPayments();

        /// <summary>
        /// 添加关联发票信息
        /// </summary>
        /// <param name="InvoiceInfo"></param>
        void InsertInvoiceInfoOfPayment(InvoiceInfoOfPayment InvoiceInfo);

        /// <summary>
        /// 删除关联发票信息
        /// </summary>
        /// <param name="InvoiceInfo"></param>
        void DeleteInvoiceInfoOfPayment(InvoiceInfoOfPayment InvoiceInfo);

    }
}
