/*
 * Declares the DapperExtensions mapping of PaymentrecordInfo onto BILL_PAYMENTRECORD. Apart from
 * the key, which goes to column ID, each entry binds a property to a column of the same name. The
 * mapped columns cover the payment date, type and amount, a flat copy of the supplier's contact
 * and bank details, and our-side contact fields. An insert or update through this mapper writes
 * only these header columns.
 */
using DapperExtensions.Mapper;

namespace Quabevo.Data.Entity
{
    /// <summary>
    /// 付款单
    /// </summary>
    public class CustomPaymentrecordMapper : ClassMapper<PaymentrecordInfo>
    {
        /// <summary>
        /// Maps PaymentrecordInfo to BILL_PAYMENTRECORD; Records, Invoices, the preview totals,
        /// OrderCustomBillNo and OrderBillNo are not columns and must be saved or loaded separately.
        /// </summary>
        public CustomPaymentrecordMapper()
        {
            this.Table("BILL_PAYMENTRECORD");
            // ID is the identity key, so the database supplies its value on insert and any value
            // set on the entity beforehand is not used.
            Map(f => f.Id).Column("ID").Key(KeyType.Identity);
            Map(f => f.IsDeleted).Column("IsDeleted");
            Map(f => f.AddedTime).Column("AddedTime");
            Map(f => f.UpdatedTime).Column("UpdatedTime");
            Map(f => f.BillNo).Column("BillNo");
            Map(f => f.PaymentDate).Column("PaymentDate");
            Map(f => f.PaymentType).Column("PaymentType");
            Map(f => f.Amount).Column("Amount");
            Map(f => f.FK_SUPPLIER_NO).Column("FK_SUPPLIER_NO");
            Map(f => f.SupplierName).Column("SupplierName");
            Map(f => f.SupplierContacterName).Column("SupplierContacterName");
            Map(f => f.SupplierMobie).Column("SupplierMobie");
            Map(f => f.SupplierEmail).Column("SupplierEmail");
            Map(f => f.SupplierTelCountryNo).Column("SupplierTelCountryNo");
            Map(f => f.SupplierTelNo).Column("SupplierTelNo");
            Map(f => f.SupplierFaxCountryNo).Column("SupplierFaxCountryNo");
            Map(f => f.SupplierFaxNo).Column("SupplierFaxNo");
            // BankAccount and OpeningBank are stored on the payment row itself, next to the
            // supplier contact columns.
            Map(f => f.BankAccount).Column("BankAccount");
            Map(f => f.OpeningBank).Column("OpeningBank");
            Map(f => f.OurName).Column("OurName");
            Map(f => f.OurContacterName).Column("OurContacterName");
            Map(f => f.OurIsMr).Column("OurIsMr");
            Map(f => f.OurTelCountryNo).Column("OurTelCountryNo");
            Map(f => f.OurTelNo).Column("OurTelNo");
            Map(f => f.OurMobie).Column("OurMobie");
            Map(f => f.OurFaxCountryNo).Column("OurFaxCountryNo");
            Map(f => f.OurFaxNo).Column("OurFaxNo");
            Map(f => f.OurEmail).Column("OurEmail");
            Map(f => f.Remarks).Column("Remarks");
            Map(f => f.IsDemo).Column("IsDemo");
        }
    }
}
