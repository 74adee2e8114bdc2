/*
 * Report home screen that downloads reports and opens reports not yet downloaded.
 */
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Domain.Modules.Report;

namespace Quabevo.Module.Interface.Report.ViewModels
{
    /// <summary>
    /// 报表首页。
    /// </summary>
    public interface IHomeReportManagerViewModel : IScreenViewModel
    {
        void Download(object obj);

        /// <summary>
        /// Works on one ReportRecord, as the shortcut download below does.
        /// </summary>
        void OpenCurrentUndownloadedReport(ReportRecord report);

        /// <summary>快捷方式打开的报表尚未下载时先下载。</summary>
        void ShotCutReportDownload(ReportRecord report);
    }
}
