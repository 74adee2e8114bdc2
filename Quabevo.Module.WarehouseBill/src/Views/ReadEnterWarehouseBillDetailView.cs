/*
 * Code-behind for a view whose layout is declared in paired XAML.
 */
namespace Quabevo.Module.WarehouseBill.Views
{
    /// <summary>
    /// ReadEnterWarehouseBillDetailView.xaml 的交互逻辑
    /// </summary>
    public partial class ReadEnterWarehouseBillDetailView
    {
        public ReadEnterWarehouseBillDetailView()
        {
            // Named elements from that markup exist only after this call.
            this.InitializeComponent();
        }
    }
}
