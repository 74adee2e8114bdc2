using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Domain.Modules.Bills;

namespace Quabevo.Module.Interface.PurchaseRequisition.ViewModels
{
    /// <summary>
    /// 请购单选择列表。
    /// </summary>
    public interface IPurchaseRequisitionBillSelectionListManagerViewModel : IReadOnlyListManagerViewModel<PurchaseRequisitionBillInfo>
    {
    }
}
