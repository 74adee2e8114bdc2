using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface.Report.ViewModels
{
    /// <summary>
    /// 报表定制。
    /// </summary>
    public interface ISendCustomReportViewModel : IDetailViewModel
    {
    }
}
