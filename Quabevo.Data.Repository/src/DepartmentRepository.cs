/*
 * Reads non-deleted departments, checks a department name for clashes, and saves a department.
 * SaveInfo decides between insert and update from Id alone.
 */
using System.Collections.Generic;
using System.Linq;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;
using Quabevo.Data.Repository.Interface;
using Quabevo.Data.Repository.Base;

namespace Quabevo.Data.Repository
{
    public class DepartmentRepository : Respository<Department>, IDepartmentRepository
    {
        public List<Department> GetDepartments()
        {
            List<Department> resultes =
                (from r in GetList("select * from INFRA_DEPARTMENT where isdeleted=0")
                 select r).ToList();
            return resultes;
        }

        /// <summary>
        /// If several live departments share a name, the first row the database returns is used.
        /// </summary>
        public Department GetDepartmentByName(string name)
        {
            Department result =
             (from r in GetList("select * from INFRA_DEPARTMENT where DepartmentName=@name and isdeleted=0", new {name})
              select r).FirstOrDefault();
            return result;
        }

        public Department GetMirror(long id)
        {
            Department result =
              (from r in GetList("select * from INFRA_DEPARTMENT where id=@Id and isdeleted=0", new { Id = id })
               select r).FirstOrDefault();
            return result;
        }

        /// <summary>
        /// Returns true when another live department already uses the name. Leaving out the row's
        /// own ID lets an edit keep its current name. A new department has Id 0, which matches no
        /// stored row, so it is checked against all of them. Example: editing ID 5 named "Sales"
        /// while ID 7 is also "Sales" gives 1, so true.
        /// </summary>
        public bool IsNameSame(Department info)
        {
            var result = GetList<int>(@"SELECT
case when EXISTS(
select * from INFRA_DEPARTMENT   
where isdeleted=0
and DepartmentName=@DepartmentName and ID<>@ID)  then 1 else 0 end"
                                            , new {info.Id, info.DepartmentName}).FirstOrDefault();
            return (result == 1);
        }

        public void SaveInfo(Department info)
        {
            // Id 0 marks an unsaved department; any other value is taken to be an existing row.
            if (info.Id == 0)
            {
                Add(info);
            }
            else
            {
                Modify(info);
            }
        }
    }
}
