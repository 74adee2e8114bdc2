/*
 * Code-behind for this report's WPF user control; its constructor only builds the layout declared
 * in XAML.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace Quabevo.View.Report.ProjectProdDetail
{
   /// <summary>
   /// 主视图，按项目汇总，ActiveReport报表展示的主界面(含有参数条件区)
   /// </summary>
    public partial class ProjectProdDetailActiveReportView : UserControl
    {
        public ProjectProdDetailActiveReportView()
        {
            InitializeComponent();
        }
    }
}
