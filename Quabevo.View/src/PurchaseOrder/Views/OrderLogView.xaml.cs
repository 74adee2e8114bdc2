using System.Windows.Controls;

namespace Quabevo.View.PurchaseOrder.Views
{
    /// <summary>
    /// The order's change log, found by Caliburn.Micro for OrderLogViewModel.
    /// </summary>
    public partial class OrderLogView : UserControl
    {
        public OrderLogView()
        {
            InitializeComponent();
        }
    }
}
