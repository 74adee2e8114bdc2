/*
 * Maps the stock-check bill header to BILL_CHECK_INFO for DapperExtensions, with ID as an identity
 * key the database assigns.
 */
using DapperExtensions.Mapper;

namespace Quabevo.Data.Entity.Warehouse
{
    public class CheckWarehouseMapper : ClassMapper<CheckWarehouseBillInfo>
    {
        public CheckWarehouseMapper()
        {
            Table("BILL_CHECK_INFO");

            Map(f => f.Id).Column("ID").Key(KeyType.Identity);
            Map(f => f.BillNo).Column("BillNo");
            Map(f => f.CheckDate).Column("CheckDate");
            // The product numbers are stored as the single comma-separated string that AddProdInfo
            // builds; StoreRoom has no column here.
            Map(f => f.ProdNos).Column("ProdNos");
            Map(f => f.Remarks).Column("Remarks");
            Map(f => f.OurContacterName).Column("OurContacterName");
            Map(f => f.CheckStatus).Column("CheckStatus");
            Map(f => f.IsDeleted).Column("IsDeleted");

            Map(f => f.AddedTime).Column("AddedTime");
            Map(f => f.UpdatedTime).Column("UpdatedTime");
        }
    }
}
