/*
 * Code-behind for a WPF window; its constructor only loads the XAML-defined content via
 * InitializeComponent.
 */
using System.Windows;

namespace Quabevo.View.Product.Views
{
    /// <summary>
    /// OnlyReadProductDetailView.xaml 的交互逻辑
    /// </summary>
    public partial class OnlyReadProductDetailView : Window
    {
        public OnlyReadProductDetailView()
        {
            InitializeComponent();
        }
    }
}
