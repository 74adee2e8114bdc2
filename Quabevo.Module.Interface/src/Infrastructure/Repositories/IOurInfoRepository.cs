using Quabevo.Module.Repository.Interface;

namespace Quabevo.Module.Interface.Infrastructure.Repositories
{
    /// <summary>
    /// 我方信息与登录信息仓储。
    /// </summary>
    public interface IOurInfoRepository : IModuleRepository
    {
    }
}
