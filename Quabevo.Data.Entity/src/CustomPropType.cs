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
        // A new meaning (every type, for the settings list), after the existing values.
        All = 8,
    }
}
