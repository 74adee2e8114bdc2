/*
 * Report shop list user control; its code-behind only loads its XAML.
 */
using System.Windows.Controls;

namespace Quabevo.View.Report.Views.ReportShop
{
    public partial class ReportShopListManagerView : UserControl
    {
        public ReportShopListManagerView()
        {
            InitializeComponent();
        }
    }
}
