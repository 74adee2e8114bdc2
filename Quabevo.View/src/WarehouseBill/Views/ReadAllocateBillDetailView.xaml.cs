/*
 * Read-only detail view code-behind that only loads its XAML layout.
 */
namespace Quabevo.View.WarehouseBill.Views
{
    public partial class ReadAllocateBillDetailView
    {
        public ReadAllocateBillDetailView()
        {
            InitializeComponent();
        }
    }
}
