/*
 * Maps each outbound product line to BILL_PROD_INFO_OF_OUTWAREHOUSE for DapperExtensions, with Id
 * as a database-assigned identity key.
 */
using DapperExtensions.Mapper;

namespace Quabevo.Data.Entity.Warehouse
{
    public class CustomProdInfoOfOutWarehouseMapper : ClassMapper<ProdInfoOfOutWarehouse>
    {
        public CustomProdInfoOfOutWarehouseMapper()
        {
            this.Table("BILL_PROD_INFO_OF_OUTWAREHOUSE");

            this.Map(f => f.Id).Column("Id").Key(KeyType.Identity);
            // UsingProdNo is stored under FK_PROD_NO, the same column name the check line mapper
            // uses.
            this.Map(f => f.UsingProdNo).Column("FK_PROD_NO");
            this.Map(f => f.ProdName).Column("ProdName");
            this.Map(f => f.DescItem).Column("DescItem");
            this.Map(f => f.Unit).Column("Unit");
            this.Map(f => f.Quantity).Column("Quantity");
            this.Map(f => f.UnitPrice).Column("UnitPrice");
            // Amount is stored as its own column and is not recomputed here from quantity and unit
            // price.
            this.Map(f => f.Amount).Column("Amount");
            this.Map(f => f.Remarks).Column("Remarks");
            this.Map(f => f.FK_BILL_NO).Column("FK_BILL_NO");
            this.Map(f => f.IsDeleted).Column("IsDeleted");

            this.Map(f => f.ProdCustomNo).Column("ProdCustomNo");
            this.Map(f => f.AddedTime).Column("AddedTime");
            this.Map(f => f.UpdatedTime).Column("UpdatedTime");
        }
    }
}
