/*
 * WPF user control code-behind whose constructor only loads the layout declared in its matching
 * XAML file.
 */
using System.Windows.Controls;

namespace Quabevo.View.Report.PurchaseAggregateBySupplierChart {
    /// <summary>
    /// PurchaseAggregateBySupplierChartActiveReportView.xaml 的互動邏輯
    /// </summary>
    public partial class PurchaseAggregateBySupplierChartActiveReportView : UserControl {
        public PurchaseAggregateBySupplierChartActiveReportView() {
            // Elements named in the XAML stay unset until this call.
            InitializeComponent();
        }
    }
}
