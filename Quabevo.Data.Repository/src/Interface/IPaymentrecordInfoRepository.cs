using System.Collections.Generic;
using Quabevo.Core.Common.Helpers;
using Quabevo.Data.Entity;

namespace Quabevo.Data.Repository.Interface
{
    /// <summary>
    /// 付款信息仓储类
    /// </summary>
    public interface IPaymentrecordInfoRepository
    {
        /// <summary>
        /// 获取视图数据列表
        /// </summary>
        /// <returns>返回源类型List</returns>
		IList<PaymentrecordInfo> GetViewList(bool ispage = false, int page = 0, int resultsPerPage = 1000);

        /// <summary>
        /// Total paid amount returned as text; hasDemoDate tells whether demo records are counted,
        /// as in ReceiverAmount.
        /// </summary>
        string PaymentrecordAmount(bool hasDemoDate);

        /// <summary>
        /// 获取单据镜像
        /// </summary>
        /// <param name="Id">记录ID主键</param>
        /// <returns>单据镜像</returns>
        PaymentrecordInfo GetMirror(long Id);

        /// <summary>
        /// 获取记录条数
        /// </summary>
        /// <param name="IsincludeDeleted">程序是否包含删除记录</param>
        /// <returns></returns>
        int GetRowCount(bool IsincludeDeleted = false);

        /// <summary>
        /// 获取付款单表最大记录数
        /// </summary>
        /// <returns></returns>
        long GetMaxCount();

        /// <summary>
        /// 添加付款信息
        /// </summary>
        /// <param name="billInfo"></param>
        void InsertPaymentrecord(PaymentrecordInfo billInfo);

        /// <summary>
        /// 更新付款信息
        /// </summary>
        /// <param name="billInfo"></param>
        void UpdatePaymentRecord(PaymentrecordInfo billInfo);

        /// <summary>
        /// 删除付款信息
        /// </summary>
        /// <param name="billInfo"></param>
        void DeletePaymentRecord(PaymentrecordInfo billInfo);

        /// <summary>
        /// 获取某个供应商最近的一个付款信息中主体和供应商信息
        /// </summary>
        /// <param name="SupplierName"></param>
        /// <returns></returns>
        PaymentrecordInfo GetLastestInfo(string SupplierName);

        /// <summary>
        /// 获取订单对应的付款信息中付款状态是否是全部付款的状态
        /// </summary>
        /// <param name="orderBillNo"></param>
        /// <returns></returns>
        bool HasAllPayed(string orderBillNo);

        /// <summary>
        /// 获取单个发票对应的付款信息
        /// </summary>
        /// <param name="InvoiceNo"></param>
        /// <returns></returns>
        List<PaymentrecordInfo> GetPaymentInfoByInvoice(string InvoiceNo);

        /// <summary>
        /// 获取采购订单变更记录,生成一个付款信息的变更记录
        /// </summary>
        /// <param name="currentInfo"></param>
        /// <param name="sourceInfo"></param>
        /// <returns></returns>
        IList<RecordInfoOfPayment> CopyOrderRecond(PaymentrecordInfo currentInfo, dynamic sourceInfo);
        
        /// <summary>
        /// 删除相应的发票号的付款单中的发票号
        /// </summary>
        /// <param name="InvoiceNo"></param>
        void DeleteInvoiceByInvoiceNo(string InvoiceNo);

        /// <summary>
        /// 是否有相应的发票号
        /// </summary>
        /// <param name="InvoiceNo"></param>
        /// <returns></returns>
        bool HasInvoice(string InvoiceNo);
        /// <summary>
        /// Generic query on one column of any entity type. isEqual picks an exact match over the
        /// default comparison, and removeDelete, on by default, leaves out deleted rows.
        /// </summary>
        IEnumerable<T> GetListByCondition<T>(string columnName, object value, bool isEqual = false,
            bool removeDelete = true) where T : class, IEntity;
    }
}
