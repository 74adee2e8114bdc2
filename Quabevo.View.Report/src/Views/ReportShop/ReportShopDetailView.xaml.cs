/*
 * Report shop detail user control whose code-behind only loads XAML.
 */
using System.Windows.Controls;

namespace Quabevo.View.Report.Views.ReportShop
{
    public partial class ReportShopDetailView : UserControl
    {
        public ReportShopDetailView()
        {
            InitializeComponent();
        }
    }
}
