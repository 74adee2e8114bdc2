/*
 * Report row that adds a project name and four decimal bill totals to the fields inherited from
 * BaseReportInfo.
 */
using Quabevo.Core.Common;
using Quabevo.Domain.Infrastructure;

namespace Quabevo.Domain.Modules.ReportInfo
{
    public class ProjectAggregateInfo: BaseReportInfo
    {

        public string ProjectName { get; set; }
        public decimal OrderBillAmount { get; set; }
        public decimal ReceiverBillAmount { get; set; }
        public decimal ReturnBillAmount { get; set; }
        public decimal EnterBillAmount { get; set; }
    }
}
