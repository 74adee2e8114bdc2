/*
 * Loads and saves employees and keeps the department list in step. Saving an employee whose
 * Department name is new also stores that name as a Department, in the same unit of work as the
 * employee. GetEmployees can append a "无" placeholder employee for selection lists, and that
 * placeholder name is never stored as a department.
 */
using System.Collections.Generic;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Data.Entity;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Repository.Interface;
using Quabevo.Data.Service.Interface;


namespace Quabevo.Data.Service
{
    public class EmployeeService : IEmployeeService, ICommonHandler<Employee>
    {
        private readonly IDepartmentRepository _departmentRepository;
        private readonly IEmployeeRepository _employeeRepository;
        public EmployeeService(IEmployeeRepository employeeRepository, IDepartmentRepository departmentRepository)
        {
            _employeeRepository = employeeRepository;
            _departmentRepository = departmentRepository;
        }
        public Employee GetMirror(long id)
        {
            return _employeeRepository.GetMirror(id);
        }

        public List<Employee> GetEmployees(bool includeNone = true)
        {
            var results = _employeeRepository.GetEmployees();
            if (includeNone)
            {
                // The placeholder is added to the list the repository returned, with both
                // Department and EmployeeName set to "无".
                results.Add(new Employee() { Department = "无", EmployeeName = "无" });
            }
            return results;
        }


        public void Save(Employee item)
        {
            // A null employee is ignored without raising.
            if (item == null) return;
            SaveInfo(item);
        }


        public int GetRowCount(bool IsincludeDeleted = false)
        {
            return _employeeRepository.GetRowCount(IsincludeDeleted);
        }

        /// <summary>
        /// 通过自己的唯一ID
        /// </summary>
        public Employee GetMirror(Employee item, bool IsRelatedDataInclude = false)
        {
            // Reloads by item.Id, so a null item throws NullReferenceException.
            return GetMirror(item.Id);
        }

        /// <summary>
        /// 取得相关联的数据
        /// </summary>
        public Employee GetRelativeEntity(Employee Entity)
        {
            return Entity;
        }

        private void SaveInfo(Employee info)
        {
            using (var unitWork = new UnitOfWork())
            {
                // The department is written before the employee inside the same unit, so Complete
                // covers both writes.
                SaveDepartment(info);
                _employeeRepository.SaveInfo(info);
                unitWork.Complete();
            }
        }

        public void SaveDepartment(Employee employee)
        {
            // Skips an empty name and the placeholder; for example, an employee with Department
            // "无" saves no department row.
            if (employee.Department.IsNullOrEmpty() || employee.Department == "无")
            {
                return;
            }
            var department = new Department {DepartmentName = employee.Department};
            // A department already known by this name is kept. Only a name the repository reports
            // as not present is inserted, for example "Sales" when no Sales department exists.
            if (_departmentRepository.IsNameSame(department))
            {
                return;
            }

            _departmentRepository.SaveInfo(department);
        }
    }
}
