/*
 * Code-behind for the supplier group detail view; its constructor only builds the component tree
 * defined in XAML.
 */
#region using...

using System.Windows;
using Quabevo.Core.WPF.Common;

#endregion

namespace Quabevo.Module.Supplier.Views
{
    /// <summary>
    /// Interaction logic for SupplierGroupDetailView.xaml
    /// </summary>
    public partial class SupplierGroupDetailView
    {
        public SupplierGroupDetailView()
        {
            InitializeComponent();
        }
    }
}
