/*
 * Tells DapperExtensions how ProdInfoOfBill maps to the BILL_PROD_INFO table, one property to one
 * column. Because AutoMap is never called, only the properties named here are read or written.
 */
using DapperExtensions.Mapper;

namespace Quabevo.Data.Entity
{
    public class CustomProdInfoOfBillMapper : ClassMapper<ProdInfoOfBill>
    {
        public CustomProdInfoOfBillMapper()
        {
            base.Table("BILL_PROD_INFO");
            // KeyType.Identity means the database assigns Id on insert, so callers do not supply
            // it.
            base.Map(f => f.Id).Column("Id").Key(KeyType.Identity);
            // This is the one mapping where the property name and the column differ: UsingProdNo
            // is stored in ProdNo.
            base.Map(f => f.UsingProdNo).Column("ProdNo");
            base.Map(f => f.ProdName).Column("ProdName");
            base.Map(f => f.DescItem).Column("DescItem");
            base.Map(f => f.Unit).Column("Unit");
            base.Map(f => f.Quantity).Column("Quantity");
            base.Map(f => f.UnitPrice).Column("UnitPrice");
            base.Map(f => f.Amount).Column("Amount");
            base.Map(f => f.Remarks).Column("Remarks");
            base.Map(f => f.FK_BILL_NO).Column("FK_BILL_NO");
            base.Map(f => f.IsDeleted).Column("IsDeleted");

            base.Map(f => f.ProdCustomNo).Column("ProdCustomNo");
            base.Map(f => f.IsDemo).Column("IsDemo");

            #region 时间类型
            base.Map(f => f.AddedTime).Column("AddedTime");
            base.Map(f => f.UpdatedTime).Column("UpdatedTime");
            #endregion
        }
    }
}
