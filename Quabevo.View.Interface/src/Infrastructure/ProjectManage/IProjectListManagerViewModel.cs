using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface.Infrastructure.ProjectManage
{
    /// <summary>
    /// 项目管理列表
    /// </summary>
    public interface IProjectListManagerViewModel : IListManagerViewModel
    {
    }
}
