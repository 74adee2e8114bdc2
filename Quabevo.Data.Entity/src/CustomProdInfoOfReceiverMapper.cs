/*
 * Tells DapperExtensions how to store ProdInfoOfReceiverBillInfo objects in the BILL_PROD_INFO
 * table, mapping each listed property to a column of the same name. Only the properties listed in
 * this constructor take part, since AutoMap is not called.
 */
using DapperExtensions.Mapper;

namespace Quabevo.Data.Entity
{
    public class CustomProdInfoOfReceiverMapper : ClassMapper<ProdInfoOfReceiverBillInfo>
    {
        public CustomProdInfoOfReceiverMapper()
        {
            Table("BILL_PROD_INFO");
            // Identity key: the database assigns Id on insert, so DapperExtensions leaves it out
            // of the insert and reads the generated value back.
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
            Map(f => f.FK_BILL_NO).Column("FK_BILL_NO");
            Map(f => f.IsDeleted).Column("IsDeleted");

            Map(f => f.ProdCustomNo).Column("ProdCustomNo");
            Map(f => f.IsDemo).Column("IsDemo");

            Map(f => f.AddedTime).Column("AddedTime");
            Map(f => f.UpdatedTime).Column("UpdatedTime");
        }
    }
}
