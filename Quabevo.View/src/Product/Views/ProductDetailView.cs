/*
 * Code-behind for a product detail user control that loads its XAML content and lets callers close
 * it by passing the request to its view model.
 */
using System.Windows;
using System.Windows.Controls;
using Quabevo.View.Interface;

namespace Quabevo.View.Product.Views
{
    /// <summary>
    /// ProductDetailView.xaml 的交互逻辑
    /// </summary>
    public partial class ProductDetailView : UserControl
    {
        public ProductDetailView()
        {
            InitializeComponent();
        }

        public void Close()
        {
            IProductDetailViewModel viewModel = DataContext as IProductDetailViewModel;
            // If DataContext is unset or is not an IProductDetailViewModel, Close does nothing.
            if (viewModel != null)
            {
                viewModel.Close();
            }
        }
    }
}
