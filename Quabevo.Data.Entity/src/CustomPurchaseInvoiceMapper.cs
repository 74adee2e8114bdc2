/*
 * Maps PurchaseInvoiceBillInfo to the BILL_PURCHASE_INVOICE table for DapperExtensions. Each
 * listed property is paired with a column of the same name, and Id is marked as a
 * database-generated identity key. Properties not listed, such as FkPurchaseOrderBillInfo, get no
 * column because the constructor never calls AutoMap.
 */
namespace Quabevo.Data.Entity
{
    using DapperExtensions.Mapper;

    public class CustomPurchaseInvoiceMapper : ClassMapper<PurchaseInvoiceBillInfo>
    {
        public CustomPurchaseInvoiceMapper()
        {
            this.Table("BILL_PURCHASE_INVOICE");
            base.Map(f => f.Id).Column("Id").Key(KeyType.Identity);
            base.Map(f => f.IsDeleted).Column("IsDeleted");
            base.Map(f => f.AddedTime).Column("AddedTime");
            base.Map(f => f.UpdatedTime).Column("UpdatedTime");
            base.Map(f => f.BillNo).Column("BillNo");
            base.Map(f => f.FK_BILL_NO).Column("FK_BILL_NO");
            base.Map(f => f.InvoiceDate).Column("InvoiceDate");
            base.Map(f => f.Amount).Column("Amount");
            base.Map(f => f.InvoiceCustomNo).Column("InvoiceCustomNo");
            base.Map(f => f.SupplierName).Column("SupplierName");
            base.Map(f => f.Remarks).Column("Remarks");
        }
    }
}
