/*
 * Code-behind for a view that loads its XAML-defined content on construction and declares a
 * handler for touch-manipulation inertia starting on a stack panel.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Quabevo.Core.WPF.Infrastructure;

namespace Quabevo.View.Product.Views
{
    /// <summary>
    /// ProdCategorySelectionView.xaml 的交互逻辑
    /// </summary>
    public partial class ProdCategorySelectionView
    {
        public ProdCategorySelectionView()
        {
            InitializeComponent();
        }

        private void StackPanel_ManipulationInertiaStarting(object sender, ManipulationInertiaStartingEventArgs e)
        {

        }
    }
}
