using Quabevo.Module.Interface.BaseBill.Repositories;

namespace Quabevo.Module.Interface.PurchaseRequisition.Repositories
{
    /// <summary>
    /// 请购单仓储。
    /// </summary>
    public interface IPurchaseRequisitionBillRepository : IBillRepository
    {
    }
}
