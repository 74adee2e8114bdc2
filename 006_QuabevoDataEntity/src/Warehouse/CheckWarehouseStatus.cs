namespace Quabevo.Data.Entity.Warehouse
{
    /// <summary>
    /// Progress of a stocktaking bill. New bills start as Checking.
    /// </summary>
    public enum CheckWarehouseStatus
    {
        Checking,
        Checked
    }
}
