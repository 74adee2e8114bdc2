/*
 * Declares the employee service: listing with an optional [无] entry, mirror lookup by id, and
 * save.
 */
using System.Collections.Generic;
using Quabevo.Data.Entity;

namespace Quabevo.Data.Service
{
    public interface IEmployeeService : Interface.ICommonHandler<Employee>
    {

        /// <summary>
        /// 获取所有员工，不包括演示数据              
        /// </summary>
        /// <param name="includeNone">是否包含[无]</param>
        /// <returns></returns>
        List<Employee> GetEmployees(bool includeNone = true);

        Employee GetMirror(long id);
        void Save(Employee item);
    }
}
