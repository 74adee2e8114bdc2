using Quabevo.Module.Repository.Interface;

namespace Quabevo.Module.Interface.Report.Repositories
{
    /// <summary>
    /// 报表数据仓储。
    /// </summary>
    public interface IReportRepository : IModuleRepository
    {
    }
}
