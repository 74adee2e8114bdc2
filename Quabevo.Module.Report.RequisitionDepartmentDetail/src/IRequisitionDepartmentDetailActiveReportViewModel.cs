using Quabevo.Module.Interface.Report.ViewModels;

namespace Quabevo.Module.Report.RequisitionDepartmentDetail
{
    /// <summary>
    /// 部门请购追踪明细表。
    /// </summary>
    public interface IRequisitionDepartmentDetailActiveReportViewModel : IChartReportViewModel
    {
    }
}
