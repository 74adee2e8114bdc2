using Quabevo.Module.Repository.Interface;

namespace Quabevo.Module.Interface.Contract.Repositories
{
    /// <summary>
    /// 合同仓储。
    /// </summary>
    public interface IContractRepository : IModuleRepository
    {
    }
}
