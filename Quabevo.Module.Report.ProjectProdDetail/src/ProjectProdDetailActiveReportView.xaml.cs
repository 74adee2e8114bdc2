/*
 * WPF user control whose code only loads the layout defined in its XAML markup.
 */
using System.Windows.Controls;

namespace Quabevo.Module.Report.ProjectProdDetail
{
    /// <summary>
    /// ProjectProdDetailActiveReportView.xaml 的交互逻辑
    /// </summary>
    public partial class ProjectProdDetailActiveReportView : UserControl
    {
        public ProjectProdDetailActiveReportView()
        {
            // Builds the child elements from the XAML; it must run before they are used.
            InitializeComponent();
        }
    }
}
