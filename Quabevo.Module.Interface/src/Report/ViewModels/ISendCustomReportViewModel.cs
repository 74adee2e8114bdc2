using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.Module.Interface.Report.ViewModels
{
    /// <summary>
    /// 报表定制。
    /// </summary>
    public interface ISendCustomReportViewModel : IDetailViewModel
    {
    }
}
