/*
 * Declares a repository for Project: a List read, GetMirror by id, name and number duplicate
 * checks, an existence check by name, save, delete, a row count and a delete check.
 */
using System.Collections.Generic;
using Quabevo.Data.Entity;

namespace Quabevo.Data.Repository.Interface
{
    public interface IProjectRepository
    {
        List<Project> GetProjects();

        Project GetMirror(long id);

        bool IsSameProjectName(Project info);

        bool IsSameProjectNo(Project info);

        bool IsProjectExsit(string projectName);

        void SaveInfo(Project info);

        void Delete(Project info);

        int GetRowCount(bool IsincludeDeleted = false);

        /// <summary>
        /// Takes a project name string rather than a Project, like IsProjectExsit above.
        /// </summary>
        bool CanDeleteProject(string projectName);  
    }
}
