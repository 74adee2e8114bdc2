/*
 * Plain holder for a report's time text, chosen product name and search-tip flag.
 */
namespace Quabevo.Module.Report.Specific
{
    public class ReportFilter
    {
        public string Time { get; set; }

        public string SelectedProdName { get; set; }

        public bool IsHideSearchTips { get; set; }
    }
}
