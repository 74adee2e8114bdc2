using Quabevo.Module.Repository.Interface;

namespace Quabevo.Module.Interface.Home.Repositories
{
    /// <summary>
    /// 日程仓储。
    /// </summary>
    public interface IScheduleRepository : IModuleRepository
    {
    }
}
