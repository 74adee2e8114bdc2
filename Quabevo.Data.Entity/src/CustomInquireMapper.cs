/*
 * Maps InquireBillInfo onto the BILL_INQUIRE table for DapperExtensions, pairing each listed
 * property with a column of the same name. AutoMap is never called, so properties not listed here
 * are left out of the SQL that DapperExtensions generates. Examples are the supplier, product and
 * attachment lists and computed values such as DeliveryFormatAddress. A new entity property needs
 * its own Map line before it is read or written.
 */
using DapperExtensions.Mapper;

namespace Quabevo.Data.Entity
{
    public  class CustomInquireMapper : ClassMapper<InquireBillInfo>
    {
        public CustomInquireMapper()
            : base()
        {
            // Every query built from this mapper targets this table name.
            Table("BILL_INQUIRE");
            // An Identity key is filled by the database, so DapperExtensions leaves Id out of the
            // insert and sets it from the generated value afterwards.
            Map(f => f.Id).Column("Id").Key(KeyType.Identity);
            Map(f => f.IsDeleted).Column("IsDeleted");
            Map(f => f.AddedTime).Column("AddedTime");
            Map(f => f.UpdatedTime).Column("UpdatedTime");
            Map(f => f.InquireDate).Column("InquireDate");
            Map(f => f.BillNo).Column("BillNo");
            Map(f => f.BillTitle).Column("BillTitle");
            Map(f => f.QuoteDeadlineDate).Column("QuoteDeadlineDate");
            Map(f => f.ExpectDeliveryDate).Column("ExpectDeliveryDate");
            Map(f => f.DeliveryMode).Column("DeliveryMode");
            Map(f => f.DeliveryProvinceCode).Column("DeliveryProvinceCode");
            Map(f => f.DeliveryProvinceText).Column("DeliveryProvinceText");
            Map(f => f.DeliveryCityCode).Column("DeliveryCityCode");
            Map(f => f.DeliveryCityText).Column("DeliveryCityText");
            Map(f => f.IsInvoiced).Column("IsInvoiced");
            Map(f => f.InvoiceType).Column("InvoiceType");
            Map(f => f.TaxRate).Column("TaxRate");
            Map(f => f.PaymentMode).Column("PaymentMode");
            Map(f => f.PaymentConvention).Column("PaymentConvention");
            Map(f => f.Remarks).Column("Remarks");
            Map(f => f.OurName).Column("OurName");
            Map(f => f.OurContacterName).Column("OurContacterName");
            Map(f => f.OurIsMr).Column("OurIsMr");
            Map(f => f.OurTelCountryNo).Column("OurTelCountryNo");
            Map(f => f.OurTelNo).Column("OurTelNo");
            Map(f => f.OurMobie).Column("OurMobie");
            Map(f => f.OurFaxCountryNo).Column("OurFaxCountryNo");
            Map(f => f.OurFaxNo).Column("OurFaxNo");
            Map(f => f.OurEmail).Column("OurEmail");
            // SupplierNos and ProdNos are stored as single comma-joined strings, not as child
            // rows.
            Map(f => f.SupplierNos).Column("SupplierNos");
            Map(f => f.ProdNos).Column("ProdNos");
            // The property keeps the column's exact name, so both sides here read the same.
            Map(f => f.FK_PURCHASE_REQUISITION_BILL_NO).Column("FK_PURCHASE_REQUISITION_BILL_NO");
            Map(f => f.IsPublished).Column("IsPublished");
            // Marks the start of the Quabevo* account and bill columns; only values are copied,
            // with no link to other tables declared here.
            Map(f => f.QuabevoLoginName).Column("QuabevoLoginName");
            Map(f => f.QuabevoUserId).Column("QuabevoUserId");
            Map(f => f.QuabevoMemberId).Column("QuabevoMemberId");
            Map(f => f.QuabevoBillId).Column("QuabevoBillId");
            Map(f => f.IsQuabevoDeleted).Column("IsQuabevoDeleted");
            Map(f => f.IsDemo).Column("IsDemo");
        }
    }
}
