/*
 * Maps QuoteBillInfo to the BILL_QUOTE table for DapperExtensions, with Id as the
 * database-generated identity key and every other listed property stored in a column of the same
 * name. DeliveryMode, PaymentMode, PaymentConvention, InvoiceType, InquireTitle, Status and
 * SupplierCustomNo are not listed, so they are neither saved nor loaded through this mapper.
 */
using DapperExtensions.Mapper;

namespace Quabevo.Data.Entity
{
    public class CustomQuoteMapper:ClassMapper<QuoteBillInfo>
    {
        public CustomQuoteMapper()
        {
            Table("BILL_QUOTE");

            Map(f => f.Id).Column("Id").Key(KeyType.Identity);

            Map(f => f.IsDeleted).Column("IsDeleted");
            Map(f => f.AddedTime).Column("AddedTime");
            Map(f => f.UpdatedTime).Column("UpdatedTime");

            Map(f => f.BillNo).Column("BillNo");
            Map(f => f.QuoteDesc).Column("QuoteDesc");
            Map(f => f.QuoteDate).Column("QuoteDate");
            Map(f => f.SupplierName).Column("SupplierName");
            Map(f => f.SupplierContacterName).Column("SupplierContacterName");
            Map(f => f.SupplierMobie).Column("SupplierMobie");
            Map(f => f.SupplierEmail).Column("SupplierEmail");
            Map(f => f.SupplierTelCountryNo).Column("SupplierTelCountryNo");
            Map(f => f.SupplierTelNo).Column("SupplierTelNo");
            Map(f => f.SupplierFaxCountryNo).Column("SupplierFaxCountryNo");
            Map(f => f.SupplierFaxNo).Column("SupplierFaxNo");
            // Stored as a flag; QuoteBillInfo turns it into the suffix shown by
            // SupplierFormatContacterName.
            Map(f => f.SupplierIsMr).Column("SupplierIsMr");

            Map(f => f.AggregateAmount).Column("AggregateAmount");
            Map(f => f.PriceExpiryDate).Column("PriceExpiryDate");
            Map(f => f.DeliveryDays).Column("DeliveryDays");
            // ProdNos is the comma-joined string rebuilt by
            // QuoteBillInfo.ResetObservableCollection, so that method must run before saving for
            // this column to match the product lines.
            Map(f => f.ProdNos).Column("ProdNos");

            Map(f => f.FK_INQUIRE_BILL_NO).Column("FK_INQUIRE_BILL_NO");

            Map(f => f.FK_SUPPLIER_NO).Column("FK_SUPPLIER_NO");
            Map(f => f.QuabevoLoginName).Column("QuabevoLoginName");
            Map(f => f.QuabevoUserId).Column("QuabevoUserId");
            Map(f => f.QuabevoMemberId).Column("QuabevoMemberId");
            Map(f => f.QuabevoBillId).Column("QuabevoBillId");
            Map(f => f.IsQuabevoDeleted).Column("IsQuabevoDeleted");
            Map(f => f.HasRead).Column("HasRead");
            Map(f => f.IsSupplierSaved).Column("IsSupplierSaved");

            Map(f => f.IsDemo).Column("IsDemo");
        }
    }
}
