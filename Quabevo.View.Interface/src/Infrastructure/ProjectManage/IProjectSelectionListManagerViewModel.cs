using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Data.Entity;

namespace Quabevo.View.Interface.Infrastructure.ProjectManage
{
    /// <summary>
    /// 项目选择列表
    /// </summary>
    public interface IProjectSelectionListManagerViewModel : IReadOnlyListManagerViewModel<Project>
    {
    }
}
