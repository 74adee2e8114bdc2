/*
 * Reads and maintains projects in INFRA_PROJECT, where rows carry an IsDeleted flag. Callers can
 * check name and number duplicates and test whether a name exists before saving, and SaveInfo
 * inserts or updates by Id. Before deleting, CanDeleteProject scans every bill table that has a
 * project-name column for live references to the project.
 */
using System.Collections.Generic;
using System.Linq;
using Quabevo.Data.Repository.Interface;
using Quabevo.Data.Entity;
using Quabevo.Core.DapperWrapper;
using Quabevo.Core.Infrastructure;

namespace Quabevo.Data.Repository
{
    /// <summary>
    /// 项目数据层服务实现
    /// </summary>
    public class ProjectRepository : Respository<Project>, IProjectRepository
    {
        public List<Project> GetProjects()
        {
            // Only projects not marked deleted, as a list.
            return GetList("select * from INFRA_PROJECT where IsDeleted=0", null).ToList();
        }

        /// <summary>
        /// 根据ID获取镜像
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public Project GetMirror(long id)
        {
            // Returns null when the id is missing or the project is marked deleted.
            return GetList<Project>("select * from INFRA_PROJECT where IsDeleted=0 and id=@id", new { id = id }).FirstOrDefault();
        }
        /// <summary>
        /// 检测新增或修改时的项目名称重复
        /// </summary>
        /// <param name="info">项目实体</param>
        /// <returns></returns>
        public bool IsSameProjectName(Project info)
        {
            // The ID<>@ID term skips the project being edited, so keeping its own name is not a
            // clash; a new project with Id 0 is checked against all live rows.
            var result = this.GetList<int>(@"SELECT
case when EXISTS(
select * from INFRA_PROJECT   
where isdeleted=0
and ProjectName=@ProjectName and ID<>@ID)  then 1 else 0 end", new { ID = info.Id, info.ProjectName }
                ).FirstOrDefault();
            return result == 1;
        }

        /// <summary>
        /// 检测新增或修改时的项目编号重复
        /// </summary>
        /// <param name="info">项目实体</param>
        /// <returns></returns>
        public bool IsSameProjectNo(Project info)
        {
            // Same scheme as the name check, applied to ProjectNo.
            var result = this.GetList<int>(@"SELECT
case when EXISTS(
select * from INFRA_PROJECT   
where  isdeleted=0
and ProjectNo=@ProjectNo and ID<>@ID)  then 1 else 0 end", new { ID = info.Id, info.ProjectNo }
                ).FirstOrDefault();
            return result == 1;
        }
        /// <summary>
        /// 检测指定的项目是否存在
        /// </summary>
        /// <param name="projectName">项目名称</param>
        /// <returns></returns>
        public bool IsProjectExsit(string projectName)
        {
            // True when at least one live project has exactly this name.
            var projectCount = this.GetList<long>("select count(*) from INFRA_PROJECT where ProjectName=@projectName and IsDeleted=0", new { projectName = projectName }).FirstOrDefault();
            return projectCount > 0 ? true : false;
        }

        /// <summary>
        /// 保存项目信息
        /// </summary>
        /// <param name="info"></param>
        public void SaveInfo(Project info)
        {
            // Id 0 means the project was never stored, so it is added; otherwise it is updated.
            if (info.Id == 0)
                Add(info);
            else
                Modify(info);
        }

        public void Delete(Project info)
        {
            // Hands the entity to the base Remove.
            Remove(info);
        }
        /// <summary>
        /// 是否删除项目.存在引用则提示不能删除
        /// </summary>
        /// <param name="projectName"></param>
        /// <returns></returns>
        public bool CanDeleteProject(string projectName)
        {
            // Finds tables in the SQLite schema whose name contains "bill" and whose CREATE
            // statement mentions projectname; SQLite LIKE ignores ASCII case, so PROJECTNAME also
            // matches.
            var tables = this.GetList<string>("select name from sqlite_master where type='table' and name like '%bill%' and sql like '%projectname%';");
            var rowCount = tables.Select(table =>
            {
                // Each table name is placed into the SQL text, and each count only covers live
                // rows that use this project name.
                return GetList<int>(string.Format("select count(*) from {0} where ProjectName=@projectName and isdeleted=0", table), new { projectName })
                    ;
            }).Aggregate(0, (current, rowcount) => current + rowcount.FirstOrDefault());
            return rowCount == 0;
        }
    }
}
