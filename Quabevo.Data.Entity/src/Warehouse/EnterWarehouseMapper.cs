/*
 * Maps EnterWarehouseBillInfo onto the BILL_ENTERWAREHOUSE table for DapperExtensions, one
 * property per column under the same name. Because AutoMap is not called, only the properties
 * listed here are read or written. Customer fields, StoreRoom, PurchaseOrderBillInfo and the
 * product line collection have no column here.
 */
using DapperExtensions.Mapper;

namespace Quabevo.Data.Entity.Warehouse
{
    public class EnterWarehouseMapper : ClassMapper<EnterWarehouseBillInfo>
    {
        public EnterWarehouseMapper()
        {
            Table("BILL_ENTERWAREHOUSE");

            // An Identity key means the database generates ID on insert, and DapperExtensions
            // leaves it out of the insert columns.
            Map(f => f.Id).Column("ID").Key(KeyType.Identity);
            Map(f => f.IsDeleted).Column("IsDeleted");
            Map(f => f.AddedTime).Column("AddedTime");
            Map(f => f.UpdatedTime).Column("UpdatedTime");
            Map(f => f.BillNo).Column("BillNo");
            Map(f => f.BillCustomNo).Column("BillCustomNo");
            Map(f => f.EnterDate).Column("EnterDate");
            // The EnterType enum is stored in the EnterType column.
            Map(f => f.EnterType).Column("EnterType");
            Map(f => f.FK_SUPPLIER_NO).Column("FK_SUPPLIER_NO");
            Map(f => f.SupplierName).Column("SupplierName");
            Map(f => f.SupplierContacterName).Column("SupplierContacterName");
            Map(f => f.SupplierTelNo).Column("SupplierTelNo");
            Map(f => f.OtherEnterName).Column("OtherEnterName");
            Map(f => f.OtherEnterContacterName).Column("OtherEnterContacterName");
            Map(f => f.EnterProvinceCode).Column("EnterProvinceCode");
            Map(f => f.EnterProvinceText).Column("EnterProvinceText");
            Map(f => f.EnterCityCode).Column("EnterCityCode");
            Map(f => f.EnterCityText).Column("EnterCityText");
            Map(f => f.EnterAddress).Column("EnterAddress");
            Map(f => f.ProdNos).Column("ProdNos");
            Map(f => f.AggregateAmount).Column("AggregateAmount");
            Map(f => f.ProjectName).Column("ProjectName");
            Map(f => f.Remarks).Column("Remarks");
            Map(f => f.OurContacterName).Column("OurContacterName");
            Map(f => f.IsQuickNew).Column("IsQuickNew");
            Map(f => f.FK_PURCHASE_ORDER_BILL_NO).Column("FK_PURCHASE_ORDER_BILL_NO");
            Map(f => f.FK_OUTWHAREHOUSE_BILL_NO).Column("FK_OUTWHAREHOUSE_BILL_NO");
            Map(f => f.FK_CHECKWAREHOUSE_BILL_NO).Column("FK_CHECKWAREHOUSE_BILL_NO");
            Map(f => f.PropValue1).Column("PropValue1");
            Map(f => f.PropValue2).Column("PropValue2");
            Map(f => f.PropValue3).Column("PropValue3");
        }
    }
}
