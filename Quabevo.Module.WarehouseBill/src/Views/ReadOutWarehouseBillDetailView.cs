/*
 * Code-behind for a view whose layout is declared in paired XAML.
 */
namespace Quabevo.Module.WarehouseBill.Views
{
    /// <summary>
    /// ReadOutWarehouseBillDetailView.xaml 的交互逻辑
    /// </summary>
    public partial class ReadOutWarehouseBillDetailView
    {
        public ReadOutWarehouseBillDetailView()
        {
            // Builds the markup's element tree for this instance.
            this.InitializeComponent();
        }
    }
}
