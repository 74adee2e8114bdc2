/*
 * Maps PurchaseRequisitionBillInfo to the BILL_PURCHASE_REQUISITION table for DapperExtensions,
 * one same-named column per listed property. Properties the entity has but this constructor omits,
 * such as Department, Employee and SupplierCustomNo, are not written or read through this mapper.
 */
using DapperExtensions.Mapper;

namespace Quabevo.Data.Entity
{
    public class CustomPurchaseRequisitionMapper : ClassMapper<PurchaseRequisitionBillInfo>
    {
        public CustomPurchaseRequisitionMapper()
        {
            Table("BILL_PURCHASE_REQUISITION");
            // Id is an identity key generated by the database on insert.
            Map(f => f.Id).Column("Id").Key(KeyType.Identity);
            Map(f => f.IsDeleted).Column("IsDeleted");
            Map(f => f.AddedTime).Column("AddedTime");
            Map(f => f.UpdatedTime).Column("UpdatedTime");

            Map(f => f.BillNo).Column("BillNo");
            Map(f => f.OurName).Column("OurName");
            Map(f => f.OurContacterName).Column("OurContacterName");
            Map(f => f.OurTelCountryNo).Column("OurTelCountryNo");
            Map(f => f.OurTelNo).Column("OurTelNo");
            Map(f => f.OurMobie).Column("OurMobie");
            Map(f => f.OurEmail).Column("OurEmail");

            Map(f => f.ExtNumber).Column("ExtNumber");
            Map(f => f.Remarks).Column("Remarks");
            Map(f => f.AggregateAmount).Column("AggregateAmount");
            Map(f => f.DeliveryDeadlineDate).Column("DeliveryDeadlineDate");
            Map(f => f.PurchaseRequisitionDate).Column("PurchaseRequisitionDate");
            // ProdNos holds the comma-joined product numbers that ResetObservableCollection
            // builds, for example "A,B", not the product lines themselves.
            Map(f => f.ProdNos).Column("ProdNos");
            Map(f => f.IsDemo).Column("IsDemo");
        }
    }
}
