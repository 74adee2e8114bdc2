/*
 * Tells DapperExtensions how QuotationInfo is stored in the BILL_QUOTE table, following the same
 * pattern as the inquiry mapper. It names the table, an identity key and each persisted column
 * under its own property name. Because AutoMap is not called, any QuotationInfo property missing
 * from this list is neither read nor written by generated queries.
 */
using DapperExtensions.Mapper;

namespace Quabevo.Data.Entity.InquiryAndQuotation
{
    public class CustomQuotationInfoMapper : ClassMapper<QuotationInfo>
    {
        public CustomQuotationInfoMapper()
        {
            Table("BILL_QUOTE");
            // As an identity key, Id is left out of inserts and filled in afterwards from the
            // value the database generates.
            Map(f => f.Id).Column("Id").Key(KeyType.Identity);
            Map(f => f.IsDeleted).Column("IsDeleted");
            Map(f => f.AddedTime).Column("AddedTime");
            Map(f => f.UpdatedTime).Column("UpdatedTime");

            Map(f => f.BillNo).Column("BillNo");
            // This maps a plain column only. The mapper declares no relation to BILL_INQUIRE, so
            // the link between the tables is not checked here.
            Map(f => f.FK_INQUIRE_BILL_NO).Column("FK_INQUIRE_BILL_NO");
            Map(f => f.QuoteDate).Column("QuoteDate");
            Map(f => f.SupplierUserId).Column("SupplierUserId");
            Map(f => f.SupplierMemberId).Column("SupplierMemberId");
            Map(f => f.SupplierName).Column("SupplierName");
            Map(f => f.SupplierContacterName).Column("SupplierContacterName");
            Map(f => f.SupplierTelNo).Column("SupplierTelNo");
            Map(f => f.IsSupplierSaved).Column("IsSupplierSaved");
            Map(f => f.FK_SUPPLIER_NO).Column("FK_SUPPLIER_NO");
            Map(f => f.AggregateAmount).Column("AggregateAmount");
            Map(f => f.PriceExpiryDate).Column("PriceExpiryDate");
            Map(f => f.ProdNos).Column("ProdNos");
            Map(f => f.Remarks).Column("Remarks");
            Map(f => f.HasRead).Column("HasRead");
            Map(f => f.QuabevoLoginName).Column("QuabevoLoginName");
            Map(f => f.QuabevoUserId).Column("QuabevoUserId");
            Map(f => f.QuabevoMemberId).Column("QuabevoMemberId");
            Map(f => f.QuabevoBillId).Column("QuabevoBillId");
            Map(f => f.IsQuabevoDeleted).Column("IsQuabevoDeleted");
        }
    }
}
