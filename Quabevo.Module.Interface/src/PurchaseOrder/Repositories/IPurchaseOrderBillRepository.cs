using Quabevo.Module.Interface.BaseBill.Repositories;

namespace Quabevo.Module.Interface.PurchaseOrder.Repositories
{
    /// <summary>
    /// 订购单仓储。
    /// </summary>
    public interface IPurchaseOrderBillRepository : IBillRepository
    {
        /// <summary>未交货完成的订购单数量。</summary>
        long CountNonDelivery();

        /// <summary>已付清的订购单数量。</summary>
        long CountNonPayment();
    }
}
