/*
 * Maps the persistent stock fields to BILL_WAREHOUSE_INFO for DapperExtensions, with ID as a
 * database-assigned identity key.
 */
using DapperExtensions.Mapper;

namespace Quabevo.Data.Entity.Warehouse
{
    public class WarehouseInfoMapper : ClassMapper<WarehouseInfo>
    {
        public WarehouseInfoMapper()
        {
            Table("BILL_WAREHOUSE_INFO");

            Map(f => f.Id).Column("ID").Key(KeyType.Identity);
            Map(f => f.IsDeleted).Column("IsDeleted");

            Map(f => f.AddedTime).Column("AddedTime");
            Map(f => f.UpdatedTime).Column("UpdatedTime");

            // Only FK_PROD_NO is mapped for the product number; the ProdNo alias, the computed
            // Status and WarningFlag, and the display-only fields have no column here.
            Map(f => f.FK_PROD_NO).Column("FK_PROD_NO");
            Map(f => f.UpperQuantity).Column("UpperQuantity");
            Map(f => f.LowerQuantity).Column("LowerQuantity");
            Map(f => f.NowQuantity).Column("NowQuantity");
            Map(f => f.Remarks).Column("Remarks");
            Map(f => f.IsIgnoreRemind).Column("IsIgnoreRemind");
            Map(f => f.OriginalQuantity).Column("OriginalQuantity");
        }
    }
}
