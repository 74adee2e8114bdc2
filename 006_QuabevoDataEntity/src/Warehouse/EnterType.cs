namespace Quabevo.Data.Entity.Warehouse
{
    /// <summary>
    /// Kinds of stock entry. Members have implicit values, so adding one in the middle shifts the
    /// values stored after it.
    /// </summary>
    public enum EnterType
    {
        PurchaseEnter,
        OtherEnter,
        CheckEnter,
        SaleEnter,
        AllocateEnter,
        ProduceEnter,
        OutSourceEnter,
        ProductionReturnEnter,
        SubcontractingReturnEnter
    }
}
