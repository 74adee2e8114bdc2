/*
 * Declares the project service: listing with an optional [无] entry, mirror lookup, duplicate name
 * and number checks, existence and deletability checks by name, and save.
 */
using System.Collections.Generic;
using Quabevo.Data.Entity;

namespace Quabevo.Data.Service
{
    public interface IProjectService : Interface.ICommonHandler<Project>
    {

        /// <summary>
        /// 获取所有项目，不包括演示数据，如果不是演示模式，那么不显示删除的项目
        /// </summary>
        /// <param name="includeNone">是否包含[无]</param>
        /// <returns></returns>
        List<Project> GetProjects(bool includeNone = true);

        Project GetMirror(long id);


        bool IsSameProjectName(Project info);
        bool IsSameProjectNo(Project info);

        bool IsProjectExsit(string projectName);

        /// <summary>
        /// Deletability is checked by project name rather than by id.
        /// </summary>
        bool CanDeleteProject(string projectName);

        void Save(Project item);
    }
}
