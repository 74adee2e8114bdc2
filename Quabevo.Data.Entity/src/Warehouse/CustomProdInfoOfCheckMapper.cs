/*
 * Maps each stock-check product line to BILL_PROD_INFO_CHECK for DapperExtensions. FK_BILL_NO ties
 * a line to its bill, and Id is a database-assigned identity.
 */
using DapperExtensions.Mapper;

namespace Quabevo.Data.Entity.Warehouse
{
    public class CustomProdInfoOfCheckMapper : ClassMapper<ProdInfoOfCheckWarehouse>
    {
        public CustomProdInfoOfCheckMapper()
        {
            Table("BILL_PROD_INFO_CHECK");

            Map(f => f.Id).Column("Id").Key(KeyType.Identity);
            Map(f => f.FK_BILL_NO).Column("FK_BILL_NO");
            Map(f => f.UsingProdNo).Column("FK_PROD_NO");
            Map(f => f.ProdName).Column("ProdName");
            Map(f => f.ProdCustomNo).Column("ProdCustomNo");
            Map(f => f.DescItem).Column("DescItem");
            Map(f => f.Unit).Column("Unit");
            // Quantities go to the Num columns. Profit/loss and check result are computed getters,
            // so the values written are the ones computed from the system and actual quantities
            // when the row is saved.
            Map(f => f.SystemQuantity).Column("SystemNum");
            Map(f => f.ActualQuantity).Column("ActualNum");
            Map(f => f.ProfitLossQuantity).Column("ProfitLossNum");
            Map(f => f.CheckResult).Column("CheckResult");
            Map(f => f.Remarks).Column("Remarks");
            Map(f => f.IsDeleted).Column("IsDeleted");

            Map(f => f.AddedTime).Column("AddedTime");
            Map(f => f.UpdatedTime).Column("UpdatedTime");

        }
    }
}
