using Quabevo.Module.Bill.Base;
using Quabevo.Module.Interface.PurchaseRequisition.Repositories;

namespace Quabevo.Module.PurchaseRequisition.Repositories
{
    /// <summary>
    /// 请购单Repository
    /// </summary>
    public class PurchaseRequisitionBillRepository : BillRepository, IPurchaseRequisitionBillRepository
    {
    }
}
