/*
 * Maps the outbound warehouse bill entity onto the BILL_OUTWAREHOUSE table for DapperExtensions,
 * which turns its generic CRUD calls into SQL. The constructor runs once per mapper instance, sets
 * the table and registers each property with its column. The entity reuses the Delivery* property
 * names that the purchase order entity also has, but here they are stored in the Out* columns.
 */
using DapperExtensions.Mapper;

namespace Quabevo.Data.Entity.Warehouse
{
    /// <summary>
    /// 出库单据映射
    /// </summary>
    public class OutWarehouseMapper : ClassMapper<OutWarehouseBillInfo>
    {

        /// <summary>
        /// Each property maps to a column of the same name, except Id to "ID", the Delivery* address
        /// to the Out* columns and EnterWarehouseBillNo to FK_ENTERWAREHOUSE_BILL_NO.
        /// </summary>
        public OutWarehouseMapper()
        {
            Table("BILL_OUTWAREHOUSE");
            // Identity key: inserts omit the ID column, and the generated value is written back
            // into Id.
            Map(m => m.Id).Column("ID").Key(KeyType.Identity);//主键，标识列

            Map(f => f.IsDeleted).Column("IsDeleted");
            Map(f => f.AddedTime).Column("AddedTime");
            Map(f => f.UpdatedTime).Column("UpdatedTime");
            Map(f => f.BillNo).Column("BillNo");//单据编号
            Map(f => f.BillCustomNo).Column("BillCustomNo");//单据申请编号
            Map(f => f.OutDate).Column("OutDate");//出库时间
            Map(f => f.FK_CUSTOMER_NO).Column("FK_CUSTOMER_NO");
            Map(f => f.CustomerName).Column("CustomerName");//客户名称
            Map(f => f.CustomerContacterName).Column("CustomerContacterName");
            Map(f => f.CustomerTelNo).Column("CustomerTelNo");//客户联系电话
            Map(f => f.FK_SUPPLIER_NO).Column("FK_SUPPLIER_NO");
            Map(f => f.SupplierName).Column("SupplierName");//供应商名称
            Map(f => f.SupplierContacterName).Column("SupplierContacterName");
            Map(f => f.SupplierTelNo).Column("SupplierTelNo");//供应商联系电话
            Map(f => f.OurContacterName).Column("OurContacterName");//本公司联系人
            // These four Delivery* properties and DeliveryAddress are renamed to Out* columns. SQL
            // written by hand against BILL_OUTWAREHOUSE must use the Out* names, while predicates
            // built on the entity's properties resolve through this mapping.
            Map(f => f.DeliveryProvinceCode).Column("OutProvinceCode");
            Map(f => f.DeliveryProvinceText).Column("OutProvinceText");
            Map(f => f.DeliveryCityCode).Column("OutCityCode");
            Map(f => f.DeliveryCityText).Column("OutCityText");
            Map(f => f.DeliveryAddress).Column("OutAddress");//出库地址
            Map(f => f.ProdNos).Column("ProdNos");//产品物料编号
            Map(f => f.AggregateAmount).Column("AggregateAmount");//总金额
            Map(f => f.Remarks).Column("Remarks");//备注
            // The property has no FK_ prefix while its column keeps one. Predicates on
            // EnterWarehouseBillNo are translated to FK_ENTERWAREHOUSE_BILL_NO through this call.
            Map(f => f.EnterWarehouseBillNo).Column("FK_ENTERWAREHOUSE_BILL_NO");
            Map(f => f.IsQuickNew).Column("IsQuickNew");//是否快速新增
            Map(f => f.ProjectName).Column("ProjectName");//项目名称
            Map(f => f.UseDepartment).Column("UseDepartment");//领用部门
            Map(f => f.UsePerson).Column("UsePerson");//领用人
            Map(f => f.OutType).Column("OutType");//出库类型
            Map(f => f.FK_CHECKWAREHOUSE_BILL_NO).Column("FK_CHECKWAREHOUSE_BILL_NO");
            Map(f => f.FK_SALE_ORDER_BILL_NO).Column("FK_SALE_ORDER_BILL_NO");
            Map(f => f.PropValue1).Column("PropValue1");
            Map(f => f.PropValue2).Column("PropValue2");
            // Without AutoMap, properties missing from these Map calls are left out of every
            // generated statement.
            Map(f => f.PropValue3).Column("PropValue3");

        }

    }
}
