namespace Quabevo.Data.Entity.Warehouse
{
    /// <summary>
    /// Progress of a stocktaking bill. New bills start as Checking.
    /// </summary>
    public enum CheckWarehouseStatus
    {
        Checking,
        Checked,
        // Other names the view part (045) uses for the same states.
        Start = Checking,
        Finish = Checked,
        Success = Checked
    }
}
