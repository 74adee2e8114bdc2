using Quabevo.Module.Repository.Interface;

namespace Quabevo.Module.Interface.Home.Repositories
{
    /// <summary>
    /// 评价仓储。
    /// </summary>
    public interface IEvaluationRepository : IModuleRepository
    {
    }
}
