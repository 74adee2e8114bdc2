using System.Collections;
using Quabevo.Module.Repository.Interface;

namespace Quabevo.Module.Interface.Infrastructure.Repositories
{
    /// <summary>
    /// 统计仓储。
    /// </summary>
    public interface IStatisticCountRepository : IModuleRepository
    {
        /// <summary>是否还显示演示数据。</summary>
        bool IsDemoShow();

        /// <summary>各物品按单据汇总的库存数量。</summary>
        IList GetAllWarehouseInfos();
    }
}
