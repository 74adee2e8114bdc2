/*
 * Code-behind for a WPF user control that adds no logic beyond its XAML markup.
 */
using System.Windows.Controls;

namespace Quabevo.Module.Supplier.Views
{
    /// <summary>
    /// SupplierInfoMultiSelectionListManagerView.xaml 的交互逻辑
    /// </summary>
    public partial class SupplierInfoMultiSelectionListManagerView : UserControl
    {
        public SupplierInfoMultiSelectionListManagerView()
        {
            // Builds the elements declared in the paired XAML, so that none exist before this
            // call.
            InitializeComponent();

        }
    }
}
