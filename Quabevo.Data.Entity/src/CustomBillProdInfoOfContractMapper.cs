/*
 * Maps BillProdInfoOfContract to the BILL_PROD_INFO_OF_CONTRACT table for DapperExtensions. Each
 * listed property maps to a column with the same name.
 */
using DapperExtensions.Mapper;

namespace Quabevo.Data.Entity
{
    public class CustomBillProdInfoOfContractMapper: ClassMapper<BillProdInfoOfContract>
    {
        public CustomBillProdInfoOfContractMapper()
        {
            Table("BILL_PROD_INFO_OF_CONTRACT");
            Map(f => f.Id).Column("Id");
            Map(f => f.CategoryFullName).Column("CategoryFullName");
            Map(f => f.IsDiscount).Column("IsDiscount");
            Map(f => f.DiscountRate).Column("DiscountRate");
            Map(f => f.ReferencePrice).Column("ReferencePrice");
        }
    }
}
