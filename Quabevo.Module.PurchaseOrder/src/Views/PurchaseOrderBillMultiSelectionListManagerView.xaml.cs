/*
 * Code-behind for a purchase order bill list control whose constructor only calls
 * InitializeComponent to build the XAML layout; it adds no event handlers or state.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace Quabevo.Module.PurchaseOrder.Views
{
    /// <summary>
    /// Interaction logic for PurchaseOrderBillMultiSelectionListManagerView.xaml
    /// </summary>
    public partial class PurchaseOrderBillMultiSelectionListManagerView : UserControl
    {
        public PurchaseOrderBillMultiSelectionListManagerView()
        {
            InitializeComponent();  
        }
    }
}
