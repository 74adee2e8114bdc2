namespace Quabevo.Data.Entity
{
    public enum CustomPropType
    {
        /// <summary>
        /// -1 means no type. Real types count upward from 0.
        /// </summary>
        None = -1,
        ProdCustomPropInfo = 0,
        SupplierCustomPropInfo,
        CustomerCustomPropInfo,
        OrderBillCustomPropInfo,
        SaleCustomPropInfo,
        EnterWareCustomPropInfo,
        OutWareCustomPropInfo,
        Wm,
        // Other names the callers use for the same types.
        Prod = ProdCustomPropInfo,
        Supplier = SupplierCustomPropInfo,
        Customer = CustomerCustomPropInfo,
        OrderBill = OrderBillCustomPropInfo,
        SaleBill = SaleCustomPropInfo,
        EnterWarehouseBill = EnterWareCustomPropInfo,
        OutWarehouseBill = OutWareCustomPropInfo,
        SaleOrder = SaleCustomPropInfo,
        备料退货单表头 = OutWareCustomPropInfo,
        // New meanings, after the existing values.
        All = 8,
        基础档案 = 9,
        SaleOrderDetail = 10,
        CheckWarehouseBill = 11,
    }
}
