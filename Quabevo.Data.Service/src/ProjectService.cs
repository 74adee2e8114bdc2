#region

using System.Collections.Generic;
using Quabevo.Core.Common;
using Quabevo.Core.Container;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;
using Quabevo.Data.Repository.Interface;
using Quabevo.Data.Service.Interface;

#endregion

namespace Quabevo.Data.Service
{
    /// <summary>
    /// Registered as a singleton, so one instance and its repository serve every caller.
    /// </summary>
    [Implements(typeof(IProjectService), LifeTime.Singleton)]
    public class ProjectService : IProjectService, ICommonHandler<Project>
    {

        private readonly IProjectRepository projectRepository;


        public ProjectService(IProjectRepository _projectRepository)
        {
            projectRepository = _projectRepository;
        }


        /// <summary>
        /// With includeNone, a placeholder project named "无" is appended after the stored projects.
        /// </summary>
        public List<Project> GetProjects(bool includeNone = true)
        {
            var projects = projectRepository.GetProjects();
            if (includeNone)
            {
                projects.Add(new Project { ProjectName = "无" });
            }

            return projects;
        }

        public Project GetMirror(long id)
        {
            return projectRepository.GetMirror(id);

        }

        public bool IsSameProjectName(Project info)
        {
            return projectRepository.IsSameProjectName(info);
        }

        public bool IsSameProjectNo(Project info)
        {
            return projectRepository.IsSameProjectNo(info);
        }

        public bool IsProjectExsit(string projectName)
        {
            return projectRepository.IsProjectExsit(projectName);
        }

        public bool CanDeleteProject(string projectName)
        {
            return projectRepository.CanDeleteProject(projectName);
        }


        #region ICommonHandler
        public void Save(Project item)
        {

            // Both branches call SaveInfo, so IsDeleted does not change what is done here.
            if (item.IsDeleted)
            {
                this.SaveInfo(item);
            }
            else
            {
                this.SaveInfo(item);
            }
        }

        public int GetRowCount(bool IsincludeDeleted = false)
        {
            return projectRepository.GetRowCount(IsincludeDeleted);
        }

        /// <summary>
        /// IsRelatedDataInclude is not used; the project is always reloaded by item.Id alone.
        /// </summary>
        public Project GetMirror(Project item, bool IsRelatedDataInclude = false)
        {
            var curItem = projectRepository.GetMirror(item.Id);

            //不需要获取相关数据，直接返回
            return curItem;
        }

        /// <summary>
        /// Returns the given entity unchanged, since a project has no related data to load.
        /// </summary>
        public Project GetRelativeEntity(Project Entity)
        {
            return Entity;
        }

        public void SaveInfo(Project info)
        {
            // The repository call runs inside a unit of work, and Complete is reached only if that
            // call returns without throwing.
            using (var scope = new UnitOfWork())
            {
                projectRepository.SaveInfo(info);
                scope.Complete();
            }
        }

        public void Delete(Project info)
        {
            // Same pattern as SaveInfo: Complete runs only after the repository delete returns.
            using (var scope = new UnitOfWork())
            {
                projectRepository.Delete(info);
                scope.Complete();
            }
        }


        #endregion
    }
}
