/*
 * WPF code-behind whose constructor only loads the paired XAML layout.
 */
namespace Quabevo.View.Supplier.Views
{

    public partial class OnlyReadSupplierDetailView
    {
        public OnlyReadSupplierDetailView()
        {
            this.InitializeComponent();
        }
    }
}
