using Quabevo.Module.Repository.Interface;

namespace Quabevo.Module.Interface.Report.Repositories.Report
{
    /// <summary>
    /// 报表记录仓储。
    /// </summary>
    public interface IReportRecordRepository : IModuleRepository
    {
    }
}
