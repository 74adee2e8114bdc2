/*
 * Extends the chart report view-model contract with one call that presets the report condition
 * from a WarehouseInfo.
 */
using Quabevo.Domain.Modules.Bills;
using Quabevo.Module.Interface.Report.ViewModels;
using Quabevo.Module.Report.ViewModels;
using Quabevo.Module.Repository.Interface;

namespace Quabevo.Module.Report.WarehouseProdDetail
{
  public interface IWarehouseDetailReportActiveViewModel : IChartReportViewModel
  {
    void SetDefaultCondition(WarehouseInfo info);
  }
}
