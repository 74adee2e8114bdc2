/*
 * Adds remaining stock and flow time to a flow-detail row; FlowTime, like BillDate, is stored as
 * unparsed text.
 */
namespace Quabevo.Domain.Modules.ReportInfo
{
    public class WarehouseFlowDetailInfo : ReportFlowDetailInfo
    {
        private double stockSurplus;
        private string flowTime;

        public double StockSurplus
        {
            get { return stockSurplus; }
            set { stockSurplus = value; }
        }

        public string FlowTime
        {
            get { return flowTime; }
            set { flowTime = value; }
        }
    }
}
