/*
 * Code-behind for the WPF user control that shows the supplier on-time delivery comparison report;
 * its constructor only loads the XAML.
 */
using System.Windows.Controls;

namespace Quabevo.View.Report.SupplierOTDContrastTable
{
    /// <summary>
    /// SupplierOTDContrastTableActiveReportView.xaml 的交互逻辑
    /// </summary>
    public partial class SupplierOTDContrastTableActiveReportView : UserControl
    {
        public SupplierOTDContrastTableActiveReportView()
        {
            InitializeComponent();
        }
    }
}
