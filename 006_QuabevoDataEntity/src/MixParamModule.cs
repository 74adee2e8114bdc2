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
        ProdPriceManualUpdate
    }
}
