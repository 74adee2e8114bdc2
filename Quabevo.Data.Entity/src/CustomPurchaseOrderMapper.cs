/*
 * Tells DapperExtensions how the purchase order bill entity maps onto the BILL_PURCHASE_ORDER
 * table, so that its generic insert, update, get and delete calls build SQL against the right
 * columns. All the work is in the constructor. It names the table, then registers one
 * property-to-column pair per Map call, and each column carries the same name as its property. Id
 * is the identity key, so the database generates it.
 */
using DapperExtensions.Mapper;

namespace Quabevo.Data.Entity
{
    /// <summary>
    /// 采购订单单据映射
    /// </summary>
    public class CustomPurchaseOrderMapper : ClassMapper<PurchaseOrderBillInfo>
    {
        public CustomPurchaseOrderMapper()
        {
            // Table must be set, or DapperExtensions would derive the table name from the entity
            // type's name instead.
            Table("BILL_PURCHASE_ORDER");
            // Because the key is Identity, DapperExtensions leaves Id out of the INSERT column
            // list and writes the generated value back into Id afterwards. Any Id set beforehand
            // is therefore not stored.
            Map(m => m.Id).Column("Id").Key(KeyType.Identity);//主键，标识列
            Map(f => f.IsDeleted).Column("IsDeleted");
            Map(f => f.AddedTime).Column("AddedTime");
            Map(f => f.UpdatedTime).Column("UpdatedTime");
            Map(f => f.BillNo).Column("BillNo");//单据编号
            Map(f => f.BillCustomNo).Column("BillCustomNo");//单据申请编号
            Map(f => f.BillNoCustomPart).Column("BillNoCustomPart");//单据编号前缀（CustomBillNo用）
            Map(f => f.SupplierName).Column("SupplierName");//供应商名称
            Map(f => f.SupplierContacterName).Column("SupplierContacterName");
            Map(f => f.SupplierTelNo).Column("SupplierTelNo");//供应商联系电话
            Map(f => f.OurName).Column("OurName");//本公司名称
            Map(f => f.OurContacterName).Column("OurContacterName");//本公司联系人
            Map(f => f.OurTelNo).Column("OurTelNo");//本公司联系电话
            Map(f => f.AggregateAmount).Column("AggregateAmount");//总金额
            Map(f => f.DeliveryDeadlineDate).Column("DeliveryDeadlineDate");//到货截止日期
            Map(f => f.DeliveryAddress).Column("DeliveryAddress");//送货地址
            Map(f => f.Remarks).Column("Remarks");//备注
            Map(f => f.PurchaseOrderDate).Column("PurchaseOrderDate");//采购订单日期
            Map(f => f.DeliveryProvinceCode).Column("DeliveryProvinceCode");
            Map(f => f.DeliveryProvinceText).Column("DeliveryProvinceText");
            Map(f => f.DeliveryCityCode).Column("DeliveryCityCode");
            Map(f => f.DeliveryCityText).Column("DeliveryCityText");
            Map(f => f.FK_SUPPLIER_NO).Column("FK_SUPPLIER_NO");
            Map(f => f.PropValue1).Column("PropValue1");
            Map(f => f.PropValue2).Column("PropValue2");
            Map(f => f.PropValue3).Column("PropValue3");
            Map(f => f.ProjectName).Column("ProjectName");//项目名称
            Map(f => f.EmailSendedTo).Column("EmailSendedTo");
            Map(f => f.EmailSendedTime).Column("EmailSendedTime");
            Map(f => f.IsIgnoreRemind).Column("IsIgnoreRemind");
            // Only the properties listed here take part in generated SQL, because AutoMap is not
            // called. A new property on the entity needs its own Map call, or it will be neither
            // saved nor loaded.
            Map(f => f.CustomContractNo).Column("CustomContractNo");
        }
    }
}
