/*
 * A WPF user control whose constructor does nothing but load the layout from its paired XAML
 * markup.
 */
using System.Windows.Controls;

namespace Quabevo.Module.Report.SupplierPurchaseOrderAggregate
{
    /// <summary>
    /// Interaction logic for SupplierPurchaseOrderAggregateReportView.xaml
    /// </summary>
    public partial class SupplierPurchaseOrderAggregateActiveReportView : UserControl
    {
        public SupplierPurchaseOrderAggregateActiveReportView()
        {
            // Builds the XAML-defined visual tree; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
