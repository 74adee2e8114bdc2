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
        // Names the print fills and bill screens use for the stored types: the stock-in header
        // fields, the sale bill fields; a stock-taking bill has none (as ModuleConfig maps it).
        基础档案 = EnterWareCustomPropInfo,
        SaleOrderDetail = SaleCustomPropInfo,
        CheckWarehouseBill = None,
        // A new meaning (every type, for the settings list), after the existing values.
        All = 8,
    }
}
