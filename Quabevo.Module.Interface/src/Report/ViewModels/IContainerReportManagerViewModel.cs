using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.Module.Interface.Report.ViewModels
{
    /// <summary>
    /// 报表容器。
    /// </summary>
    public interface IContainerReportManagerViewModel : IContainerManagerViewModel
    {
    }
}
