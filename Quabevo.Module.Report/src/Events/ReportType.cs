namespace Quabevo.Module.Report.Events
{
    /// <summary>
    /// Report names (the Entitle a report is downloaded, loaded and recorded under).
    /// </summary>
    public enum ReportType
    {
        SupplyProdDetail
    }
}
