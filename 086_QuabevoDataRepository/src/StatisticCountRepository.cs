using Quabevo.Data.Entity;
using System.Collections.Generic;
using Quabevo.Core.DapperWrapper;
using System.Linq;
using System;


namespace Quabevo.Data.Repository
{
     /// <summary>
    /// 采集表统计仓储层实现类
    /// </summary>
    
    public class StatisticCountRepository : Respository<StatisticCountEntity>, IStatisticCountRepository
    {
        /// <summary>
        /// 获得最后更新时间
        /// </summary>
        /// <returns></returns>
        public DateTime? GetLastUpdateTime()
        {
            // Only tables whose create statement mentions an UpdatedTime column are checked.
            const string strSql = "select name from sqlite_master where type='table' and upper(sql) like upper('%UpdatedTime%') ;";
            var dts = this.GetList<string>(strSql, null);
            var listDate = new List<DateTime?>();
            foreach (var dt in dts)
            {
                // Table names come from sqlite_master and are placed straight into the query text.
                var date = GetList<DateTime?>(string.Format("select max(UpdatedTime) from {0}", dt), null).ToList().FirstOrDefault();
                // Empty tables give a null maximum and are left out of the comparison.
                if (date != null)
                {
                    listDate.Add(date);
                }
            }
            // Max over an empty list gives null, so no matching tables or rows yields null.
            return listDate.Max();
        }
    }
}
