/*
 * Tells DapperExtensions how InquiryInfo is stored in the BILL_INQUIRE table, naming the table,
 * the identity key and each persisted column. Each property maps to a column of the same name.
 * AutoMap is not called, so a property left out of this list takes no part in the SQL that
 * DapperExtensions generates.
 */
using DapperExtensions.Mapper;

namespace Quabevo.Data.Entity.InquiryAndQuotation
{
    public class CustomInquiryInfoMapper : ClassMapper<InquiryInfo>
    {
        public CustomInquiryInfoMapper()
        {
            Table("BILL_INQUIRE");
            // KeyType.Identity marks Id as generated by the database. Inserts leave it out, and
            // the new value is written back into Id.
            Map(f => f.Id).Column("Id").Key(KeyType.Identity);
            Map(f => f.IsDeleted).Column("IsDeleted");
            Map(f => f.AddedTime).Column("AddedTime");
            Map(f => f.UpdatedTime).Column("UpdatedTime");

            // The column names are spelled out, so a property can be renamed without touching the
            // table as long as its Column string stays the same.
            Map(f => f.BillNo).Column("BillNo");
            Map(f => f.BillTitle).Column("BillTitle");
            Map(f => f.InquireDate).Column("InquireDate");
            Map(f => f.QuoteDeadlineDate).Column("QuoteDeadlineDate");
            Map(f => f.DeliveryProvinceCode).Column("DeliveryProvinceCode");
            Map(f => f.DeliveryProvinceText).Column("DeliveryProvinceText");
            Map(f => f.DeliveryCityCode).Column("DeliveryCityCode");
            Map(f => f.DeliveryCityText).Column("DeliveryCityText");
            Map(f => f.ProdNos).Column("ProdNos");
            Map(f => f.Remarks).Column("Remarks");
            Map(f => f.OurName).Column("OurName");
            Map(f => f.OurContacterName).Column("OurContacterName");
            Map(f => f.OurTelNo).Column("OurTelNo");
            Map(f => f.IsPublished).Column("IsPublished");

            Map(f => f.QuabevoLoginName).Column("QuabevoLoginName");
            Map(f => f.QuabevoUserId).Column("QuabevoUserId");
            Map(f => f.QuabevoMemberId).Column("QuabevoMemberId");
            Map(f => f.QuabevoBillId).Column("QuabevoBillId");
            Map(f => f.IsQuabevoDeleted).Column("IsQuabevoDeleted");
        }
    }
}
