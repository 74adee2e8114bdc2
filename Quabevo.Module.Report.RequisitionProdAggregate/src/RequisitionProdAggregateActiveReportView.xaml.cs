/*
 * Code-behind for the report view; it only loads its XAML.
 */
using System.Windows.Controls;

namespace Quabevo.Module.Report.RequisitionProdAggregate
{
    public partial class RequisitionProdAggregateActiveReportView : UserControl
    {
        public RequisitionProdAggregateActiveReportView()
        {
            InitializeComponent(); 
        }

    }
}
