/*
 * Declares a repository for Department: a List read, lookups by name and by id, a name duplicate
 * check, save, and a row count.
 */
using System.Collections.Generic;
using Quabevo.Data.Entity;

namespace Quabevo.Data.Repository.Interface
{
    public interface IDepartmentRepository
    {
        List<Department> GetDepartments();

        Department GetDepartmentByName(string name);

        Department GetMirror(long id);

        bool IsNameSame(Department info);

        void SaveInfo(Department info);

        /// <summary>
        /// IsincludeDeleted defaults to false at call sites that use this interface.
        /// </summary>
        int GetRowCount(bool IsincludeDeleted = false);  
    }
}
