/*
 * Code-behind for the product selection list view; its constructor only loads the XAML-defined
 * content.
 */
using System.Windows.Controls;

namespace Quabevo.Module.Product.Views
{
    public partial class ProductSelectionListManagerView : UserControl
    {
        public ProductSelectionListManagerView()
        {
            InitializeComponent();
        }
    }
}
