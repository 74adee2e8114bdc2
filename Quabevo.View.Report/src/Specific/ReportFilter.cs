/*
 * Holds filter values for a report: time, product name, tips flag.
 */
namespace Quabevo.View.Report.Specific
{
    public  class ReportFilter
    {
        public string Time { get; set; }
        public string SelectedProdName { get; set; }
        public bool IsHideSearchTips { get; set; }
    }
}
