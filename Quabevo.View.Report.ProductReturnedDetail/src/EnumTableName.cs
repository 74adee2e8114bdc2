namespace Quabevo.View.Report.ProductReturnedDetail
{
    /// <summary>
    /// Report table names; a member's name is the report's name.
    /// </summary>
    public enum EnumTableName
    {
        ProductReturnedDetail
    }
}
