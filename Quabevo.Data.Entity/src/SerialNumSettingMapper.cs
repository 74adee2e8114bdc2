/*
 * Maps CustomSerialNumSetting onto the INFRA_CUSTOM_SERIAL_NUM table for DapperExtensions, with ID
 * as the identity key. The module is stored through its Module string, since ModuleType is not
 * mapped.
 */
using DapperExtensions.Mapper;

namespace Quabevo.Data.Entity
{
    public class SerialNumSettingMapper : ClassMapper<CustomSerialNumSetting>
    {
        public SerialNumSettingMapper()
            : base()
        {
            Table("INFRA_CUSTOM_SERIAL_NUM");
            Map(f => f.Id).Column("ID").Key(KeyType.Identity);
            Map(f => f.IsDeleted).Column("IsDeleted");
            Map(f => f.AddedTime).Column("AddedTime");
            Map(f => f.UpdatedTime).Column("UpdatedTime");
            Map(f => f.Module).Column("Module");
            Map(f => f.Prefix).Column("Prefix");
            Map(f => f.Midfix).Column("Midfix");
        }
    }
}
