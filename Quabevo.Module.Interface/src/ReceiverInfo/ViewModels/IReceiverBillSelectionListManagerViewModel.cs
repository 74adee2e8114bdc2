using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Domain.Modules.Bills;

namespace Quabevo.Module.Interface.ReceiverInfo.ViewModels
{
    /// <summary>
    /// 收货单选择列表。
    /// </summary>
    public interface IReceiverBillSelectionListManagerViewModel : IReadOnlyListManagerViewModel<ReceiverBillInfo>
    {
    }
}
