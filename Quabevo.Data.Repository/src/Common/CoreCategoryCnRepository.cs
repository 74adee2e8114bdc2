/*
 * Reads and writes Sys_CoreCategoryCn rows through the generic Respository base, which is bound to
 * a new DbSdContext. Listing runs a fixed filtered query. Adding, updating and single removal pass
 * straight to the base Add, Modify and Remove. Bulk removal builds one delete statement from the
 * records' REC_ID values.
 */
using System.Collections.Generic;
using System.Linq;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Data.Repository.Common;

namespace Quabevo.Data.Repository.Common
{
    /// <summary>
    /// 自定义节类目仓储层实现类
    /// </summary>
    public class CoreCategoryCnRepository : Respository<CoreCategoryCn>, ICoreCategoryCnRepository
    {
        /// <summary>
        /// 自定义节类目仓储层实现类
        /// </summary>
        public CoreCategoryCnRepository(): base(new DbSdContext()) { }

        /// <summary>
        /// 查询自定义类目表数据
        /// </summary>
        /// <returns></returns>
        public IEnumerable<CoreCategoryCn> GetList()
        {
            const string sqlCondition = "select * from Sys_CoreCategoryCn where CAT_STATUS=1 and LINK_CAT_CODE=0";
            // The query takes no parameters, so null is passed for them.
            return base.GetList(sqlCondition, null);
        }

        /// <summary>
        /// 新增自定义类目表记录
        /// </summary>
        /// <param name="info"></param>
        public void AddInfo(CoreCategoryCn info)
        {
            this.Add(info);
        }

        /// <summary>
        /// 更新自定义类目表数据
        /// </summary>
        /// <param name="info"></param>
        public void MotifyInfo(CoreCategoryCn info)
        {
            this.Modify(info);
        }

        /// <summary>
        /// 删除自定义类目表数据
        /// </summary>
        /// <param name="infos"></param>
        public void RemoveInfo(IEnumerable<CoreCategoryCn> infos)
        {
            // An empty sequence issues no statement at all.
            if (infos.Any())
            {
                // Each REC_ID is quoted and followed by a comma, so ids 5 and 7 give "'5','7',".
                var strID = infos.Aggregate(string.Empty, (current, info) => (current + ("'" + info.REC_ID + "',")));
                // Drops the trailing comma, giving "'5','7'" for the IN list; the Any check above
                // guarantees the string is not empty here.
                strID = strID.Substring(0, strID.Length - 1);
                this.Execute(string.Format("delete from Sys_CoreCategoryCn where REC_ID in ({0})", strID), null);
            }
        }

        /// <summary>
        /// 删除自定义类目表数据
        /// </summary>
        /// <param name="info"></param>
        public void RemoveInfo(CoreCategoryCn info)
        {
            this.Remove(info);
        }
    }
}
