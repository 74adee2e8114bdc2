/*
 * Code-behind whose constructor only loads this view's XAML layout.
 */
using System.Windows.Controls;

namespace Quabevo.View.Product.Views
{
    public partial class ProdCategoryCheckBoxSelectionView
    {
        public ProdCategoryCheckBoxSelectionView()
        {
            InitializeComponent();
        }
    }
}
