/*
 * Plain text holders for a report, a chart title and an annotation, with a subclass that adds
 * nothing to its base.
 */
namespace Quabevo.Domain.Modules.ReportInfo
{
    public class BaseActiiveRePortsReportInfo
    {
        #region property

        /// <summary>
        /// 标题
        /// </summary>
        public string ChartText { get; set; }

        /// <summary>
        /// 标注
        /// </summary>
        public string ReportText { get; set; }
         
        #endregion
    }

    public class ActiiveRePortsReportInfo : BaseActiiveRePortsReportInfo
    {
         
    }
}
