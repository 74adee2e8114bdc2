/*
 * A DapperExtensions class map that ties ReturnedBillInfo to the BILL_RETURNED table, with Id as
 * the identity key. Only the listed properties are bound. Properties such as SupplierCustomNo,
 * Operator, AttachmentInfos, the product list, SuperiorInfo, ProdCustomNo and ProdName have no
 * entry, so this map does not store them.
 */
using DapperExtensions.Mapper;

namespace Quabevo.Data.Entity.Returned
{
    public class ReturnedMapper : ClassMapper<ReturnedBillInfo>
    {
        public ReturnedMapper()
        {
            Table("BILL_RETURNED");
            // Here the key column is spelled "ID", while the other maps in this document use "Id".
            Map(f => f.Id).Column("ID").Key(KeyType.Identity);
            Map(f => f.IsDeleted).Column("IsDeleted");
            Map(f => f.AddedTime).Column("AddedTime");
            Map(f => f.UpdatedTime).Column("UpdatedTime");
            Map(f => f.BillNo).Column("BillNo");
            Map(f => f.SupplierName).Column("SupplierName");
            Map(f => f.SupplierContacterName).Column("SupplierContacterName");
            Map(f => f.SupplierMobie).Column("SupplierMobie");
            Map(f => f.SupplierEmail).Column("SupplierEmail");
            Map(f => f.SupplierTelCountryNo).Column("SupplierTelCountryNo");
            Map(f => f.SupplierTelNo).Column("SupplierTelNo");
            Map(f => f.SupplierFaxCountryNo).Column("SupplierFaxCountryNo");
            Map(f => f.SupplierFaxNo).Column("SupplierFaxNo");
            Map(f => f.Remarks).Column("Remarks");
            Map(f => f.AggregateAmount).Column("AggregateAmount");
            // These four columns hold the fields that only a return bill has: reason, mode,
            // description and date.
            Map(f => f.ReturnedReason).Column("ReturnedReason");
            Map(f => f.ReturnedMode).Column("ReturnedMode");
            Map(f => f.ReturnedDescription).Column("ReturnedDescription");
            Map(f => f.ReturnedDate).Column("ReturnedDate");
            Map(f=>f.OurName).Column("OurName");
            Map(f=>f.OurContacterName).Column("OurContacterName");
            Map(f => f.OurTelCountryNo).Column("OurTelCountryNo");
            Map(f=>f.OurTelNo).Column("OurTelNo");
            Map(f=>f.OurMobie).Column("OurMobie");
            Map(f => f.OurFaxCountryNo).Column("OurFaxCountryNo");
            Map(f=>f.OurFaxNo).Column("OurFaxNo");
            Map(f=>f.OurEmail).Column("OurEmail");
            Map(f => f.ProdNos).Column("ProdNos");
            // This column stores the receiver bill number that Copy(ReceiverBillInfo) sets; a
            // return copied from another return leaves it empty.
            Map(f=>f.FK_RECEIVER_BILL_NO).Column("FK_RECEIVER_BILL_NO");
            Map(f=>f.OurIsMr).Column("OurIsMr");
            Map(f => f.FK_SUPPLIER_NO).Column("FK_SUPPLIER_NO");
            Map(f=>f.IsDemo).Column("IsDemo");
            Map(f => f.ProjectName).Column("ProjectName");

        }
    }
}
