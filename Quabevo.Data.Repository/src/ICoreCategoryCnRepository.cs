using System.Collections.Generic;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;

namespace Quabevo.Data.Repository
{
    /// <summary>
    /// 自定义节类目接口
    /// </summary>
    public interface ICoreCategoryCnRepository
    {
        /// <summary>
        /// 查询自定义类目表数据
        /// </summary>
        /// <returns></returns>
        IEnumerable<CoreCategoryCn> GetList();

        /// <summary>
        /// 新增自定义类目表记录
        /// </summary>
        /// <param name="info"></param>
      void AddInfo(CoreCategoryCn info);

        /// <summary>
        /// 更新自定义类目表数据
        /// </summary>
        /// <param name="info"></param>
       void MotifyInfo(CoreCategoryCn info);

        /// <summary>
        /// 删除自定义类目表数据
        /// </summary>
        /// <param name="info"></param>
      void RemoveInfo(IEnumerable<CoreCategoryCn> info);
    }
}
