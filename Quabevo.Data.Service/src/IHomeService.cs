using Quabevo.Data.Entity;
namespace Quabevo.Data.Service
{
    /// <summary>
    /// Counters shown on the home page.
    /// </summary>
    public interface IHomeService
    {
        /// <summary>
        /// 获取近三个月采购订单数
        /// </summary>
        /// <returns></returns>
        int GetPurchaseOrderCoutOfLastThreeMonth();
        /// <summary>
        /// 获取近三个月出入库单数
        /// </summary>
        /// <returns></returns>
        int GetEnterOutWarehouseCoutOfLastThreeMonth();
    }
}
