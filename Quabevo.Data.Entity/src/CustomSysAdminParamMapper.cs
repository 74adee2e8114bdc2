/*
 * Binds SysAdminParam to the SYS_ADMIN_PARAM table for DapperExtensions, with REC_ID as the
 * database-assigned identity key and seven more columns of the same names. ProvinceList,
 * ProvincePairs, Children and Parent are not mapped, so they are never loaded from or saved to the
 * table.
 */
using DapperExtensions.Mapper;

namespace Quabevo.Data.Entity
{
    public class CustomSysAdminParamMapper : ClassMapper<SysAdminParam>
    {
        public CustomSysAdminParamMapper()
        {
            Table("SYS_ADMIN_PARAM");
            Map(f => f.REC_ID)
                  .Column("REC_ID")
                  .Key(KeyType.Identity);
            Map(f => f.WEBSITE)
                  .Column("WEBSITE");
            Map(f => f.PARAMETER_TYPE)
                  .Column("PARAMETER_TYPE");
            Map(f => f.PARAMETER_NAME)
                  .Column("PARAMETER_NAME");
            Map(f => f.PARAMETER_KEY)
                  .Column("PARAMETER_KEY");
            Map(f => f.PARAMETER_VALUE)
                  .Column("PARAMETER_VALUE");
            Map(f => f.PARAMETER_ORDER)
                .Column("PARAMETER_ORDER");
            Map(f => f.REP_TIME)
                .Column("REP_TIME");
        }
    }
}
