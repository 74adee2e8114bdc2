using System.Windows.Controls;

namespace Quabevo.View.PurchaseOrder.Views
{
    /// <summary>
    /// BatchEnterWarehouseListManagerView.xaml 的交互逻辑
    /// </summary>
    public partial class BatchEnterWarehouseListManagerView : UserControl
    {
        /// <summary>
        /// Code-behind only loads the XAML; the store room, lines and buttons bind to
        /// BatchEnterWarehouseListManagerViewModel through Caliburn.Micro.
        /// </summary>
        public BatchEnterWarehouseListManagerView()
        {
            InitializeComponent();
        }
    }
}
