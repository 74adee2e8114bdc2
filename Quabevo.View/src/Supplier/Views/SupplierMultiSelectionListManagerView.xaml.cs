/*
 * Code-behind for the supplier multi-selection view; its constructor only loads the XAML-defined
 * content through InitializeComponent.
 */
using System.Windows.Controls;

namespace Quabevo.View.Supplier.Views
{
    /// <summary>
    /// 供应商多选
    /// </summary>
    public partial class SupplierMultiSelectionListManagerView : UserControl
    {
        public SupplierMultiSelectionListManagerView()
        {
            InitializeComponent();
        }
    }
}
