/*
 * Two LoadReport overloads, each with an optional current object.
 */
using Quabevo.Domain.Modules.Report;

namespace Quabevo.Module.Interface.Report.ViewModels
{
    /// <summary>
    /// 按报表名或报表记录加载报表。
    /// </summary>
    public interface IReportBuilder
    {
        void LoadReport(string reporttitle, object currentObj = null);

        /// <summary>
        /// Only the record overload returns a bool result.
        /// </summary>
        bool LoadReport(ReportRecord report, object currentObj = null);
    }
}
