/*
 * WPF code-behind whose constructor does nothing beyond loading the view's XAML-defined elements.
 */
namespace Quabevo.View.Supplier.Views
{
    public partial class SupplierDetailMiniView
    {
        #region ---- 构造函数 ----
        public SupplierDetailMiniView()
        {
            InitializeComponent();
        }
        #endregion
    }
}
