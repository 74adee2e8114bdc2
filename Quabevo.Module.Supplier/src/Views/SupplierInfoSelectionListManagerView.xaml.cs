/*
 * Code-behind for a WPF user control whose content comes entirely from its XAML.
 */
using System.Windows.Controls;

namespace Quabevo.Module.Supplier.Views
{
    /// <summary>
    /// SupplierInfoSelectionListManagerView.xaml 的交互逻辑
    /// </summary>
    public partial class SupplierInfoSelectionListManagerView : UserControl
    {
        public SupplierInfoSelectionListManagerView()
        {
            // Must run before any element named in the XAML is accessed.
            InitializeComponent();
        }
    }
}
