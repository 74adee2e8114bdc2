/*
 * Declares the DapperExtensions mapping of InvoiceBillInfo onto table BILL_INVOICE, binding each
 * property to a column of the same name. Renaming either a property or a column means changing the
 * matching line here. Besides the invoice data, the same row holds flat supplier and our-side
 * contact columns.
 */
using DapperExtensions.Mapper;

namespace Quabevo.Data.Entity
{
    public class CustomInvoiceBillInfoMapper : ClassMapper<InvoiceBillInfo>
    {
        public CustomInvoiceBillInfoMapper()
        {
            this.Table("BILL_INVOICE");
            // The key column is spelled ID while the property is Id; Identity means the database
            // fills it on insert.
            Map(f => f.Id).Column("ID").Key(KeyType.Identity);
            Map(f => f.IsDemo).Column("IsDemo");
            Map(f => f.IsDeleted).Column("IsDeleted");
            Map(f => f.AddedTime).Column("AddedTime");
            Map(f => f.UpdatedTime).Column("UpdatedTime");
            Map(f => f.BillNo).Column("BillNo");
            Map(f => f.ReceiveDate).Column("ReceiveDate");
            Map(f => f.Amount).Column("Amount");
            Map(f => f.InvoiceNo).Column("InvoiceNo");
            Map(f => f.InvoiceType).Column("InvoiceType");
            Map(f => f.TaxRate).Column("TaxRate");
            // FK_SUPPLIER_NO is mapped as a plain column; no relation to a supplier table is
            // configured here.
            Map(f => f.FK_SUPPLIER_NO).Column("FK_SUPPLIER_NO");
            Map(f => f.SupplierName).Column("SupplierName");
            Map(f => f.SupplierContacterName).Column("SupplierContacterName");
            Map(f => f.SupplierMobie).Column("SupplierMobie");
            Map(f => f.SupplierEmail).Column("SupplierEmail");
            Map(f => f.SupplierTelCountryNo).Column("SupplierTelCountryNo");
            Map(f => f.SupplierTelNo).Column("SupplierTelNo");
            Map(f => f.SupplierFaxCountryNo).Column("SupplierFaxCountryNo");
            Map(f => f.SupplierFaxNo).Column("SupplierFaxNo");
            Map(f => f.OurName).Column("OurName");
            Map(f => f.OurContacterName).Column("OurContacterName");
            Map(f => f.OurTelCountryNo).Column("OurTelCountryNo");
            Map(f => f.OurTelNo).Column("OurTelNo");
            Map(f => f.OurMobie).Column("OurMobie");
            Map(f => f.OurFaxCountryNo).Column("OurFaxCountryNo");
            Map(f => f.OurFaxNo).Column("OurFaxNo");
            Map(f => f.OurEmail).Column("OurEmail");
            Map(f => f.Remarks).Column("Remarks");
        }
    }
}
