/*
 * A DapperExtensions class map that ties ReceiverBillInfo properties to columns of the
 * BILL_RECEIVER table. Every column name is the same string as its property name, so a renamed
 * property needs its Column text kept in step. Id is the identity key, and the product list is
 * excluded from the row.
 */
using DapperExtensions.Mapper;


namespace Quabevo.Data.Entity
{
    public class CustomReceiverMapper : ClassMapper<ReceiverBillInfo>
    {
        public CustomReceiverMapper()
        {
            // All reads and writes through this map go to BILL_RECEIVER.
            Table("BILL_RECEIVER");
            // KeyType.Identity means the database supplies Id when a row is inserted, so a new
            // bill's Id is not set by the caller.
            Map(f => f.Id).Column("Id").Key(KeyType.Identity);
            Map(f => f.IsDeleted).Column("IsDeleted");
            Map(f => f.AddedTime).Column("AddedTime");
            Map(f => f.UpdatedTime).Column("UpdatedTime");



            Map(f => f.BillNo).Column("BillNo");
            Map(f => f.SupplierName).Column("SupplierName");
            Map(f => f.SupplierContacterName).Column("SupplierContacterName");
            // Column strings copy the property spelling exactly, SupplierMobie included; changing
            // either side alone breaks the column binding.
            Map(f=>f.SupplierMobie).Column("SupplierMobie");
            Map(f=>f.SupplierEmail).Column("SupplierEmail");
            Map(f => f.SupplierTelCountryNo).Column("SupplierTelCountryNo");
            Map(f=>f.SupplierTelNo).Column("SupplierTelNo");
            Map(f => f.SupplierFaxCountryNo).Column("SupplierFaxCountryNo");
            Map(f=>f.SupplierFaxNo).Column("SupplierFaxNo");
            Map(f => f.Remarks).Column("Remarks");
            Map(f=>f.ResponsiblePerson).Column("ResponsiblePerson");
            Map(f => f.AggregateAmount).Column("AggregateAmount");

            Map(f=>f.DeliveryMode).Column("DeliveryMode");




            Map(f => f.ReceiverProvinceCode).Column("ReceiverProvinceCode");
            Map(f => f.ReceiverProvinceText).Column("ReceiverProvinceText");
            Map(f => f.ReceiverCityCode).Column("ReceiverCityCode");
            Map(f => f.ReceiverCityText).Column("ReceiverCityText");
            Map(f => f.DeliveryAddress).Column("DeliveryAddress");

            Map(f => f.IsInvoced).Column("IsInvoced");
            Map(f => f.InvoiceType).Column("InvoiceType");
            Map(f => f.InvoiceNo).Column("InvoiceNo");


            Map(f => f.PaymentMode).Column("PaymentMode");
            Map(f => f.PaymentConvention).Column("PaymentConvention");
            Map(f => f.ReceiverDate).Column("ReceiverDate");


            Map(f => f.OurName).Column("OurName");
            Map(f => f.OurContacterName).Column("OurContacterName");
            Map(f => f.OurIsMr).Column("OurIsMr");
            Map(f => f.OurTelCountryNo).Column("OurTelCountryNo");
            Map(f => f.OurTelNo).Column("OurTelNo");
            Map(f => f.OurMobie).Column("OurMobie");
            Map(f => f.OurFaxCountryNo).Column("OurFaxCountryNo");
            Map(f => f.OurFaxNo).Column("OurFaxNo");
            Map(f => f.OurEmail).Column("OurEmail");
            Map(f => f.ProdNos).Column("ProdNos");

            // These FK_ values are stored as plain columns that link the receipt to a purchase
            // order bill number and a supplier number; the map declares no relation between the
            // tables.
            Map(f => f.FK_PURCHASE_ORDER_BILL_NO).Column("FK_PURCHASE_ORDER_BILL_NO");
            Map(f => f.FK_SUPPLIER_NO).Column("FK_SUPPLIER_NO");
            Map(f=>f.IsDemo).Column("IsDemo");
            Map(f => f.ProjectName).Column("ProjectName");
            Map(f => f.IsQuickNew).Column("IsQuickNew");
            Map(f => f.Handled).Column("Handled");




            // The product list is marked ignored, so it never becomes a column of BILL_RECEIVER
            // and is not loaded or saved with the bill row.
            Map(f=>f.ProdInfos).Ignore();
        }
    }
}
