using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Data.Entity;

namespace Quabevo.View.Interface.Supplier
{
    /// <summary>
    /// 联系人选择列表
    /// </summary>
    public interface IContacterSelectionListManagerViewModel : IReadOnlyListManagerViewModel<ContacterInfo>
    {
    }
}
