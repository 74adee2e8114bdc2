/*
 * Code-behind for the supplier container view; its constructor only loads the layout declared in
 * XAML.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Quabevo.View.Supplier.Views
{
    public partial class ContainerSupplierManagerView
    {
        public ContainerSupplierManagerView()
        {
            InitializeComponent();
        }
    }
}
