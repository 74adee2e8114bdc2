namespace Quabevo.View.Interface.Report.ViewModels
{
    /// <summary>
    /// View-model contract of the warehouse amount aggregate report (the shared chart report contract).
    /// </summary>
    public interface IWarehouseAmountAggregateBasicActiveReportViewModel : IChartReportViewModel
    {
    }
}
