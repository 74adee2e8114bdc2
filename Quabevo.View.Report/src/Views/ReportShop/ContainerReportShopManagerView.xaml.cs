/*
 * Code-behind for the report shop container user control; the constructor only loads its XAML
 * markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace Quabevo.View.Report.Views.ReportShop
{
    public partial class ContainerReportShopManagerView : UserControl
    {
        public ContainerReportShopManagerView()
        {
            InitializeComponent();
        }
    }
}
