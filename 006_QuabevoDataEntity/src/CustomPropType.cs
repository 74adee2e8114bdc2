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
        // New meanings, after the existing values.
        All = 8,
        基础档案 = 9,
        SaleOrderDetail = 10,
        CheckWarehouseBill = 11,
    }
}
