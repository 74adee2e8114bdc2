namespace Quabevo.Data.Entity
{
    /// <summary>
    /// Modules for mixed parameters. Members have implicit values, so keep their order.
    /// </summary>
    public enum MixParamModule
    {
        Home,
        CheckWarehouse,
        DbGuid,
        ProdPriceManualUpdate,
        // Other names the callers use for the same modules (SysParam holds the home page's order-day reminder).
        SysParam = Home,
        CheckWarehouseSetting = CheckWarehouse,
        SysDbGuid = DbGuid,
        IsManualUpdateProdPrice = ProdPriceManualUpdate
    }
}
