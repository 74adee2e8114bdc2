/*
 * Code-behind for a read-only product detail window whose constructor only loads its XAML layout.
 */
using System.Windows;

namespace Quabevo.Module.Product.Views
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
