/*
 * WPF UserControl code-behind whose constructor only builds the layout declared in its XAML.
 */
using System.Windows.Controls;

namespace Quabevo.View.Supplier.Views
{
    public partial class RecycleSupplierListManagerView : UserControl
    {
        public RecycleSupplierListManagerView()
        {
            InitializeComponent();
        }
    }
}
