using System.Windows;
using System.Windows.Controls;
using Quabevo.View.PurchaseOrder.ViewModels;

namespace Quabevo.View.PurchaseOrder.Views
{
    /// <summary>
    /// BatchPurchasePayListManagerView.xaml 的交互逻辑
    /// </summary>
    public partial class BatchPurchasePayListManagerView : UserControl
    {
        /// <summary>
        /// Code-behind only loads the XAML; all behaviour lives in BatchPurchasePayListManagerViewModel.
        /// </summary>
        public BatchPurchasePayListManagerView()
        {
            InitializeComponent();
        }
    }
}
