using Quabevo.View.Interface.Report.ViewModels;

namespace Quabevo.View.Report.PurchaseEnterwarehousePriceTrendBasic
{
    /// <summary>
    /// View-model contract of this report (the shared chart report contract).
    /// </summary>
    public interface IPurchaseEnterwarehousePriceTrendBasicActiveReportViewModel : IChartReportViewModel
    {
    }
}
