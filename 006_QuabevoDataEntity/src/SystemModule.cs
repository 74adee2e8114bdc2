namespace Quabevo.Data.Entity
{
    /// <summary>
    /// Values are explicit and must stay stable, because a number identifies each module.
    /// </summary>
    public enum SystemModule
    {
        Home = 0,
        Product = 1,
        Supplier = 2,
        PurchaseOrder = 3,
        EnterWarehouse = 4,
        OutWarehouse = 5,
        CheckWarehouse = 6,
        Payment = 7,
        Invoice = 8,
        Inquiry = 9,
        Quotation = 10,
        Customer = 11,
        SaleOrder = 12,
    }
}
