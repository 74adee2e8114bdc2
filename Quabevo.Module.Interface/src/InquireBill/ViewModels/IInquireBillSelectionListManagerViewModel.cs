using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Domain.Modules.Bills;

namespace Quabevo.Module.Interface.InquireBill.ViewModels
{
    /// <summary>
    /// 询价单选择列表。
    /// </summary>
    public interface IInquireBillSelectionListManagerViewModel : IReadOnlyListManagerViewModel<InquireBillInfo>
    {
    }
}
