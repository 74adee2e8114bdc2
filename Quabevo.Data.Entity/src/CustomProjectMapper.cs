/*
 * Tells DapperExtensions to store Project in the INFRA_PROJECT table, matching each property to a
 * same-named column except Id, which maps to ID.
 */
using Quabevo.Core;
using DapperExtensions.Mapper;

namespace Quabevo.Data.Entity
{
    public class CustomProjectMapper : ClassMapper<Project>
    {
        public CustomProjectMapper()
        {
            Table("INFRA_PROJECT");
            // Identity marks ID as generated by the database, so DapperExtensions leaves it out of
            // inserts and reads the new value back.
            Map(f => f.Id).Column("ID").Key(KeyType.Identity);
            Map(f => f.IsDeleted).Column("IsDeleted");
            Map(f => f.AddedTime).Column("AddedTime");
            Map(f => f.UpdatedTime).Column("UpdatedTime");
            Map(f => f.ProjectNo).Column("ProjectNo");
            Map(f => f.ProjectName).Column("ProjectName");
        }
    }
}
