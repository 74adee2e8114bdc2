/*
 * Tells DapperExtensions how CustomPropInfo rows map to the INFRA_CUSTOM_PROP_INFO table, one
 * property per named column.
 */
using DapperExtensions.Mapper;

namespace Quabevo.Data.Entity
{
    public class CustomCustomPropInfo : ClassMapper<CustomPropInfo>
    {
        public CustomCustomPropInfo()
        {
            Table("INFRA_CUSTOM_PROP_INFO");
            // With an Assigned key the caller must set Id before inserting.
            Map(f => f.Id).Column("ID").Key(KeyType.Assigned);
            Map(f => f.Module).Column("Module");
            Map(f => f.IsDeleted).Column("IsDeleted");
            Map(f => f.AddedTime).Column("AddedTime");
            Map(f => f.UpdatedTime).Column("UpdatedTime");
            Map(f => f.PropName).Column("PropName");
        }
    }
}
