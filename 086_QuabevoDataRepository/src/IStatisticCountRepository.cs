using System;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;

namespace Quabevo.Data.Repository
{
    /// <summary>
    /// 采集表统计接口
    /// </summary>
    public interface IStatisticCountRepository
    {
        /// <summary>
        /// 得到最后的更新时间
        /// </summary>
        /// <returns></returns>
         DateTime? GetLastUpdateTime();

    }
}
