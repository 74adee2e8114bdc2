/*
 * Code-behind for a supplier detail view; its constructor only loads the components defined in
 * XAML.
 */
#region

using System.Windows;

#endregion

namespace Quabevo.Module.Supplier.Views
{
    /// <summary>
    ///     ReadSupplierDetailView.xaml 的交互逻辑
    /// </summary>
    public partial class ReadSupplierDetailView
    {
        public ReadSupplierDetailView()
        {
            InitializeComponent();
        }
       
    }
}
