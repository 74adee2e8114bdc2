/*
 * Code-behind for a read-only supplier detail view; it only loads its XAML-defined components.
 */
#region


#endregion

namespace Quabevo.Module.Supplier.Views
{
    /// <summary>
    ///     OnlyReadSupplierDetailView.xaml 的交互逻辑
    /// </summary>
    public partial class OnlyReadSupplierDetailView
    {
        public OnlyReadSupplierDetailView()
        {
            InitializeComponent();
        }
    }
}
