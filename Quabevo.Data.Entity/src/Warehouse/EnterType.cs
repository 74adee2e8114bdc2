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
        SubcontractingReturnEnter,

        // Names the view part (045) uses: a synonym shares the value of the member it stands for,
        // a new meaning gets a new value after the existing ones.
        其他 = OtherEnter,
        EnterFromCheck = CheckEnter,
        Return = SaleEnter,
        EnterFromAllocate = AllocateEnter,
        上次入库 = 9,
        Common_Kind = 10,
        Customer = 11
    }
}
