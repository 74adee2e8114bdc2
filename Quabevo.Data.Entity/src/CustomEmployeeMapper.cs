/*
 * Maps Employee to INFRA_EMPLOYEE for DapperExtensions, with an identity Id, audit columns and
 * three business columns.
 */
using DapperExtensions.Mapper;

namespace Quabevo.Data.Entity
{
    /// <summary>
    /// 员工自定义映射
    /// </summary>
    public class CustomEmployeeMapper : ClassMapper<Employee>
    {
        public CustomEmployeeMapper()
        {
            Table("INFRA_EMPLOYEE");

            // The key column is named ID here but Id in the contact mapping; each name must match
            // its own table.
            this.Map(f => f.Id).Column("ID").Key(KeyType.Identity);
            this.Map(f => f.IsDeleted).Column("IsDeleted");
            this.Map(f => f.AddedTime).Column("AddedTime");
            this.Map(f => f.UpdatedTime).Column("UpdatedTime");

            this.Map(f => f.Department).Column("Department");
            this.Map(f => f.EmployeeName).Column("EmployeeName");
            this.Map(f => f.TelNo).Column("TelNo");
        }
    }
}
