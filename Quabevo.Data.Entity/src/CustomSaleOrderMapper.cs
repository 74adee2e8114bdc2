/*
 * Maps SaleOrderBillInfo onto the BILL_Sale_ORDER table for DapperExtensions, tying each listed
 * property to a column of the same name. Only properties named in this constructor take part in
 * the generated SQL, because AutoMap is never called. A new property therefore needs its own Map
 * line here before it is read or written.
 */
using DapperExtensions.Mapper;

namespace Quabevo.Data.Entity
{
    public class CustomSaleOrderMapper : ClassMapper<SaleOrderBillInfo>
    {
        public CustomSaleOrderMapper()
        {
            Table("BILL_Sale_ORDER");
            // Id is an identity key, so the database assigns it on insert and inserts do not send
            // it.
            Map(f => f.Id)
                  .Column("Id")
                  .Key(KeyType.Identity);
            Map(f => f.IsDeleted)
                  .Column("IsDeleted");
            Map(f => f.AddedTime)
                  .Column("AddedTime");
            Map(f => f.UpdatedTime)
                  .Column("UpdatedTime");
            Map(f => f.BillNo)
                .Column("BillNo");
            Map(f => f.BillCustomNo)
                .Column("BillCustomNo");
            Map(f => f.CustomerName)
                .Column("CustomerName");
            Map(f => f.CustomerContacterName)
                .Column("CustomerContacterName");
            Map(f => f.CustomerTelNo)
                .Column("CustomerTelNo");
            Map(f => f.OurName)
                .Column("OurName");
            Map(f => f.OurContacterName)
                .Column("OurContacterName");
            Map(f => f.OurTelNo)
                .Column("OurTelNo");
            Map(f => f.AggregateAmount)
                .Column("AggregateAmount");
            Map(f => f.DeliveryDeadlineDate)
                .Column("DeliveryDeadlineDate");
            Map(f => f.DeliveryAddress)
                .Column("DeliveryAddress");
            Map(f => f.Remarks)
                .Column("Remarks");
            Map(f => f.SaleOrderDate)
                .Column("SaleOrderDate");
            // Province and city are each stored as a code column and a text column. Nothing here
            // derives one from the other, so callers must keep each pair consistent.
            Map(f => f.DeliveryProvinceCode)
                .Column("DeliveryProvinceCode");
            Map(f => f.DeliveryProvinceText)
                .Column("DeliveryProvinceText");
            Map(f => f.DeliveryCityCode)
                .Column("DeliveryCityCode");
            Map(f => f.DeliveryCityText)
                .Column("DeliveryCityText");
            Map(f => f.FK_CUSTOMER_NO)
                .Column("FK_CUSTOMER_NO");
            // The three PropValue columns are stored as they stand, with no conversion.
            Map(f => f.PropValue1)
                .Column("PropValue1");
            Map(f => f.PropValue2)
                .Column("PropValue2");
            Map(f => f.PropValue3)
                .Column("PropValue3");
            Map(f => f.ProjectName)
                .Column("ProjectName");
        }
    }
}
