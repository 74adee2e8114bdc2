/*
 * Code-behind that only loads this view's XAML-defined layout when constructed.
 */
namespace Quabevo.View.WarehouseBill.Views
{
    public partial class AllocateBillDetailView
    {
        public AllocateBillDetailView()
        {
            InitializeComponent();
        }
    }
}
