/*
 * Department service that forwards lookups, name checks, saves and row counts to the department
 * repository. GetDepartments can also append a placeholder department named "无" so that a list of
 * departments ends with a none choice.
 */
using System.Collections.Generic;
using Quabevo.Data.Entity;
using Quabevo.Data.Repository.Interface;
using Quabevo.Data.Service.Interface;

namespace Quabevo.Data.Service
{
    public class DepartmentService : IDepartmentService
    {
        private readonly IDepartmentRepository _departmentRepository;

        public DepartmentService(IDepartmentRepository dempartmentRepository)
        {
            this._departmentRepository = dempartmentRepository;
        }

        #region IDepartmentService 成员

        public List<Department> GetDepartments(bool includeNone = true)
        {
            List<Department> departments = this._departmentRepository.GetDepartments();
            // The placeholder goes after the rows the repository returned and has only
            // DepartmentName set. It is added to the same list the repository handed back, not to
            // a copy made here.
            if (includeNone)
            {
                departments.Add(new Department
                {
                    DepartmentName = "无",
                });
            }
            return departments;
        }
        #endregion

        public Department GetMirror(long id)
        {
            return this._departmentRepository.GetMirror(id);
        }

        public bool IsNameSame(Department info)
        {
            return _departmentRepository.IsNameSame(info);
        }

        public void Save(Department item)
        {
            _departmentRepository.SaveInfo(item);
        }

       
        /// <summary>
        /// IsRelatedDataInclude is not used; the department is simply reloaded by item.Id through
        /// the single-argument overload.
        /// </summary>
        public Department GetMirror(Department item, bool IsRelatedDataInclude = true)
        {
            return this.GetMirror(item.Id);
        }

        public int GetRowCount(bool IsincludeDeleted = false)
        {
           // The flag is passed straight through, with false as the default.
           return  _departmentRepository.GetRowCount(IsincludeDeleted);
        }
        public Department GetRelativeEntity(Department Entity)
        {
            // The same instance comes back unchanged; nothing is loaded onto it.
            return Entity;
        }
    }
}
