/*
 * Code-behind for a WPF UserControl; all of its content is defined in the XAML, and the
 * constructor only loads it.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Windows.Controls;

namespace Quabevo.View.Supplier.Views
{
    /// <summary>
    /// Interaction logic for SupplierInfoMultiSelectionListManagerView.xaml
    /// </summary>
    public partial class SupplierInfoMultiSelectionListManagerView : UserControl
    {
        public SupplierInfoMultiSelectionListManagerView()
        {
            // Builds the controls from the XAML; any code that reads named elements must run after
            // this call.
            InitializeComponent();
        }
    }
}
