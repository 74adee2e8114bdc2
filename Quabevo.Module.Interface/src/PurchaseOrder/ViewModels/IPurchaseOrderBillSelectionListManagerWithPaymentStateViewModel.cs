using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Domain.Modules.Bills;

namespace Quabevo.Module.Interface.PurchaseOrder.ViewModels
{
    /// <summary>
    /// 带付款状态的订购单选择列表。
    /// </summary>
    public interface IPurchaseOrderBillSelectionListManagerWithPaymentStateViewModel : IReadOnlyListManagerViewModel<PurchaseOrderBillInfo>
    {
    }
}
