using Quabevo.Module.Repository.Interface;

namespace Quabevo.Module.Interface.Infrastructure.Repositories
{
    /// <summary>
    /// 员工仓储。
    /// </summary>
    public interface IEmployeeRepository : IModuleRepository
    {
    }
}
