/*
 * Maps a return-bill product line to the shared BILL_PROD_INFO table, with Id as the identity key.
 * ReturnedReason, IsQuantityError and TaxRate have no entry in this map.
 */
using DapperExtensions.Mapper;


namespace Quabevo.Data.Entity.Returned
{
    public class CustomProdInfoOfReturnedMapper : ClassMapper<ProdInfoOfReturnedBillInfo>
    {
        public CustomProdInfoOfReturnedMapper()
        {
            Table("BILL_PROD_INFO");
            Map(f => f.Id).Column("Id").Key(KeyType.Identity);

            Map(f => f.PROD_TYPE).Column("PROD_TYPE");
            Map(f => f.ProdNo).Column("ProdNo");
            Map(f => f.ProdName).Column("ProdName");
            Map(f => f.DescItem).Column("DescItem");
            Map(f => f.Unit).Column("Unit");
            Map(f => f.Quantity).Column("Quantity");
            Map(f => f.UnitPrice).Column("UnitPrice");
            Map(f => f.DeductAmount).Column("DeductAmount");
            Map(f => f.Amount).Column("Amount");
            Map(f => f.Remarks).Column("Remarks");

            // FK_BILL_NO holds the bill number of the bill this product row belongs to.
            Map(f => f.FK_BILL_NO).Column("FK_BILL_NO");
            Map(f => f.IsDeleted).Column("IsDeleted");
            Map(f => f.ProdCustomNo).Column("ProdCustomNo");
            Map(f=>f.IsDemo).Column("IsDemo");
            Map(f => f.AddedTime).Column("AddedTime");
            Map(f => f.UpdatedTime).Column("UpdatedTime");

        }
    }
}
