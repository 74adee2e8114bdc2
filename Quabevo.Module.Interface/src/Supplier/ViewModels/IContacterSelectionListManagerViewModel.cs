using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Domain.Modules.Suppliers;

namespace Quabevo.Module.Interface.Supplier.ViewModels
{
    /// <summary>
    /// 联系人选择列表。
    /// </summary>
    public interface IContacterSelectionListManagerViewModel : IReadOnlyListManagerViewModel<ContacterInfo>
    {
    }
}
