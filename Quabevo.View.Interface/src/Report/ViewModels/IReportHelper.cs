namespace Quabevo.View.Interface.Report.ViewModels
{
    /// <summary>
    /// Marks the home-page report helper; a detail opened from it goes back to the report container.
    /// </summary>
    public interface IReportHelper
    {
    }
}
