/*
 * Declares a repository for Employee: a List read, GetMirror by id, delete, save, and a row count
 * whose flag defaults to false.
 */
using System.Collections.Generic;
using Quabevo.Data.Entity;

namespace Quabevo.Data.Repository.Interface
{
    public interface IEmployeeRepository
    {
        List<Employee> GetEmployees();

        Employee GetMirror(long id);

        void DeleteEmployee(Employee info);

        void SaveInfo(Employee Info);

        int GetRowCount(bool IsincludeDeleted = false);  
    }
}
