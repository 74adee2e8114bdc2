using System.Collections.Generic;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;

namespace Quabevo.Data.Repository.Interface
{
    /// <summary>
    /// 应付发票信息仓储类
    /// </summary>
    public interface IInvoiceBillInfoRepository : IRespository
    {
        /// <summary>
        /// 视图列表
        /// </summary>
        /// <returns></returns>
		IList<InvoiceBillInfo> GetViewList(bool ispage = false, int page = 0, int resultsPerPage = 1000);
        /// <summary>
        /// 获取是否有相同编号的正常记录
        /// </summary>
        /// <param name="info">单据信息</param>
        /// <returns></returns>
        bool IsSameNoInNormal(InvoiceBillInfo info);

        /// <summary>
        /// 获取供应商最新的发票
        /// </summary>
        /// <param name="SupplierName"></param>
        /// <returns></returns>
        InvoiceBillInfo GetLastestInfo(string SupplierName);

        /// <summary>
        /// 获取进项发票订单的状态
        /// </summary>
        /// <param name="orderBillNo"></param>
        /// <returns></returns>
		bool GetInvoiceStatus(string orderBillNo);

        /// <summary>
        ///  添加应付发票信息
        /// </summary>
        /// <param name="item">数据实体</param>
		void Insert(InvoiceBillInfo item);

        /// <summary>
        /// 更新应付发票信息
        /// </summary>
        /// <param name="item">数据实体</param>
		void Update(InvoiceBillInfo item);

        /// <summary>
        /// 删除应付发票信息
        /// </summary>
        /// <param name="item">数据视图对象</param>
		void Delete(InvoiceBillInfo item);

        /// <summary>
        /// 获取最大的序号
        /// </summary>
        /// <returns>返回类型long</returns>
        long GetMaxCount();

        /// <summary>
        /// 获取单据镜像
        /// </summary>
        /// <param name="id">记录ID主键</param>
        /// <returns>单据镜像</returns>
        InvoiceBillInfo GetMirror(long id);

    }

}
