/*
 * Flow detail report row that adds the current stock quantity as a decimal.
 */
namespace Quabevo.Domain.Modules.ReportInfo
{
    public class WarehouseAccountReportInfo : ReportFlowDetailInfo
    {

        /// <summary>
        /// 当前库存情况
        /// </summary>
        public decimal NowQuantity { get; set; }
    }
}
