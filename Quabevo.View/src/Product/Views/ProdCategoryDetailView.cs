/*
 * Code-behind for a WPF window whose constructor only loads its XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;

namespace Quabevo.View.Product.Views
{
    /// <summary>
    /// ProdCategoryDetailView.xaml 的交互逻辑
    /// </summary>
    public partial class ProdCategoryDetailView : Window
    {
        public ProdCategoryDetailView()
        {
            InitializeComponent();
        }
    }
}
