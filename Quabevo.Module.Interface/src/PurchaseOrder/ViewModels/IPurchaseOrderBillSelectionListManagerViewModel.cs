using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Domain.Modules.Bills;

namespace Quabevo.Module.Interface.PurchaseOrder.ViewModels
{
    /// <summary>
    /// 订购单选择列表。
    /// </summary>
    public interface IPurchaseOrderBillSelectionListManagerViewModel : IReadOnlyListManagerViewModel<PurchaseOrderBillInfo>
    {
    }
}
