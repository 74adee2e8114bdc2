/*
 * WPF user control code-behind whose constructor just loads its XAML layout.
 */
#pragma warning disable 168

using System.Windows.Controls;

namespace Quabevo.View.Supplier.Views
{
    /// <summary>
    ///     可用供应商列表管理视图类
    /// </summary>
    public partial class AvailableSupplierListManagerView : UserControl
    {
        #region CONSTRUCTORS

        public AvailableSupplierListManagerView()
        {
            // Code placed after this call can safely use the markup's named elements.
            InitializeComponent();

        }

        #endregion CONSTRUCTORS
    }
}
