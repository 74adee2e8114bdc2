/*
 * The code-behind for the returned-goods detail report view only loads its XAML layout in the
 * constructor.
 */
using System.Windows.Controls;
using Caliburn.Micro;
using Quabevo.Module.Report.ViewModels;

namespace Quabevo.Module.Report.ProductReturnedDetail
{
    public partial class ProductReturnedDetailActiveReportView : UserControl
    {
        public ProductReturnedDetailActiveReportView()
        {
            InitializeComponent();
        }
    }
}
