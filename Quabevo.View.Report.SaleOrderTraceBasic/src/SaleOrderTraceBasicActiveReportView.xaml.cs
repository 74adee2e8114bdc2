/*
 * Code-behind for the sale order trace report's WPF user control; it only loads the XAML-defined
 * layout.
 */
using System.Windows.Controls;

namespace Quabevo.View.Report.SaleOrderTraceBasic
{
    /// <summary>
    /// SaleOrderTraceBasicActiveReportView.xaml 的交互逻辑
    /// </summary>
    public partial class SaleOrderTraceBasicActiveReportView : UserControl
    {
        public SaleOrderTraceBasicActiveReportView()
        {
            InitializeComponent();
        }
    }
}
