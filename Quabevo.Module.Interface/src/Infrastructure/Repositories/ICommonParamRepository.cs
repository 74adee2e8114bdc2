using Quabevo.Module.Repository.Interface;

namespace Quabevo.Module.Interface.Infrastructure.Repositories
{
    /// <summary>
    /// 常用参数仓储。
    /// </summary>
    public interface ICommonParamRepository : IModuleRepository
    {
        /// <summary>该参数类型的下一个排序号。</summary>
        int GenerateOrderNo<T>();
    }
}
