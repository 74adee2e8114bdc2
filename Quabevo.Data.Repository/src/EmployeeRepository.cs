/*
 * Lists, loads, saves and removes employee records through the generic base repository; reads
 * return only rows whose IsDeleted flag is clear.
 */
using System.Collections.Generic;
using System.Linq;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;
using Quabevo.Data.Repository.Interface;

namespace Quabevo.Data.Repository
{
    public class EmployeeRepository:Respository<Employee>, IEmployeeRepository
    {


        #region IEmployeeRepository 成员

        public List<Employee> GetEmployees()
        {
 
            // Sorting by EmployeeName is done in memory after the query, not in the SQL.
            return  GetList<Employee>("select * from INFRA_EMPLOYEE where IsDeleted=0",null).OrderBy(tr => tr.EmployeeName).ToList();
        }

        public Employee GetMirror(long id)
        {
            var result = GetList<Employee>("select * from INFRA_EMPLOYEE where id=@id and IsDeleted=0", new {id});
            return result.FirstOrDefault();
        }

        public void DeleteEmployee(Employee info)
        {
            Remove(info);
        }

        public void SaveInfo(Employee info)
        {
            // An Id of 0 marks an unsaved employee, which is added; any other Id updates the
            // existing row.
            if (info.Id == 0)
            {
                base.Add(info);
            }
            else
            {
                base.Modify(info);
            }
        }

        #endregion
    }
}
