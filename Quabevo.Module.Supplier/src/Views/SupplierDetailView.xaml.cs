/*
 * Code-behind for a WPF user control whose constructor only loads its XAML markup.
 */
namespace Quabevo.Module.Supplier.Views
{
    using System.Windows.Controls;

    public partial class SupplierDetailView : UserControl
    {
        public SupplierDetailView()
        {
            InitializeComponent();
        }
    }
}
