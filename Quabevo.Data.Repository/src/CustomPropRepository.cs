/*
 * Reads and maintains custom property definitions in INFRA_CUSTOM_PROP_INFO, each identified by
 * module and property name. Lookups and the duplicate-name check see only rows not marked deleted.
 * Deleting a property clears its name rather than flagging the row, and can blank the matching
 * column in a bill table. Saving only updates existing rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quabevo.Data.Repository.Interface;
using Quabevo.Data.Entity;
using Quabevo.Core.DapperWrapper;
using System.Linq.Expressions;

namespace Quabevo.Data.Repository
{
    public class CustomPropRepository : Respository<CustomPropInfo>, ICustomPropRepository
    {
        public IList<CustomPropInfo> GetList()
        {
            // Returns live rows grouped by Module, then by ID within each module.
            return base.GetList<CustomPropInfo>(@"select * from  INFRA_CUSTOM_PROP_INFO where isdeleted=0
                            order by Module,ID"
                             ).ToList();          
        }
        /// <summary>
        /// 根据ID获取镜像
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public CustomPropInfo GetMirror(long Id)
        {
             // Returns null when the Id is missing or the row is marked deleted.
             var entity= base.GetList<CustomPropInfo>(@"select * from  INFRA_CUSTOM_PROP_INFO where ID=@id and isdeleted=0"
                             ,new {id=Id}).FirstOrDefault(); 
            return entity;
        }

        /// <summary>
        /// 根据名称获取镜像
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public CustomPropInfo GetMirror(CustomPropInfo info)
        {

            // Looks up by the Module and PropName of the given entity rather than by its Id; null
            // when no live row matches.
            var entity = base.GetList<CustomPropInfo>(@"select * from  INFRA_CUSTOM_PROP_INFO where Module=@Module and PropName=@PropName and isdeleted=0"
                             , new { info.Module, info.PropName }).FirstOrDefault();
            return entity;
        }
        /// <summary>
        /// 检测重名
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public bool IsSameName(CustomPropInfo info)
        {
            // Excludes the entity's own ID, so renaming a property to its current name is not
            // reported as a duplicate within its module.
            var result = GetList<int>(@"SELECT
case when EXISTS(
select * from INFRA_CUSTOM_PROP_INFO   
where Module=@Module and isdeleted=0
and PropName=@PropName and ID<>@ID)  then 1 else 0 end", new { ID = info.Id, info.Module, info.PropName }
                ).FirstOrDefault();
            return result == 1;
        }

        /// <summary>
        /// table.Item2 is the table name and table.Item1 the column name, both placed into the SQL
        /// as given.
        /// </summary>
        public void Delete(CustomPropInfo info, Tuple<string, string> table)
        {
            // The row is kept and only its PropName is emptied, so the definition stays in the
            // table with a blank name.
            info.PropName = string.Empty;
            Modify(info);
            // When both names are present, every row of that table gets the column set to an empty
            // string; with either name empty only the definition is changed.
            if (!string.IsNullOrEmpty(table.Item2) && !string.IsNullOrEmpty(table.Item1))
                Execute(string.Format("update {0} set {1}=''", table.Item2, table.Item1));
        }

        public void SaveInfo(CustomPropInfo info)
        {
            // Only updates: an entity that was never stored is not inserted here.
            this.Modify(info);
        }
    }
}
