using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Domain.Modules.Bills;

namespace Quabevo.Module.Interface.QuoteBill.ViewModels
{
    /// <summary>
    /// 报价单选择列表。
    /// </summary>
    public interface IQuoteBillSelectionListManagerViewModel : IReadOnlyListManagerViewModel<QuoteBillInfo>
    {
    }
}
