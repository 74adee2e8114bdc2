namespace Quabevo.View.Report.Specific
{
    /// <summary>
    /// Values of ReportRecord.IsStarted: the report status the cloud gives, 1 for a report in service.
    /// </summary>
    public enum IsStarted
    {
        Started = 1
    }
}
