/*
 * Code-behind partial class for a WPF UserControl whose constructor has an empty body and does no
 * setup of its own.
 */
using System.Windows.Controls;

namespace Quabevo.Module.Report.SupplyProdDetail
{
    /// <summary>
    /// SupplyProdDetailActiveReportView.xaml 的交互逻辑
    /// </summary>
    public partial class SupplyProdDetailActiveReportView : UserControl
    {
        public SupplyProdDetailActiveReportView()
        {
        }
    }
}
