/*
 * Code-behind for the product return detail report view, which only loads its XAML, plus a
 * view-model interface that adds a HideWindow call to the chart report contract.
 */
using System.Windows;
using System.Windows.Controls;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.View.Interface.Report.ViewModels;
using Caliburn.Micro;

namespace Quabevo.View.Report.ProductReturnedDetail
{
    /// <summary>
    /// Interaction logic for ProductReturnedDetailActiveReportView.xaml
    /// </summary>
    public partial class ProductReturnedDetailActiveReportView : UserControl
    {
        public ProductReturnedDetailActiveReportView()
        {
            InitializeComponent();
        }
    }


    public interface IProductReturnedDetailActiveReportViewModel : IChartReportViewModel
    {
        void HideWindow();
    }
}
