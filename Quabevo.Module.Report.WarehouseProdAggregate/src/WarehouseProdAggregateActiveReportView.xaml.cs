/*
 * Declares the WPF user control that hosts the warehouse goods report; its constructor runs no
 * setup of its own.
 */
using System.Windows.Controls;

namespace Quabevo.Module.Report.WarehouseProdAggregate
{
    /// <summary>
    /// 报表UI
    /// </summary>
    public partial class WarehouseProdAggregateActiveReportView : UserControl
    {
        public WarehouseProdAggregateActiveReportView()
        {
        }
    }
}
