/*
 * WPF user control code-behind that adds nothing beyond loading its XAML.
 */
using System.Windows.Controls;
using Caliburn.Micro;
using Quabevo.Core.WPF.Common;

namespace Quabevo.View.Supplier.Views
{
    /// <summary>
    /// AvailableSupplierSelectionView.xaml 的交互逻辑
    /// </summary>
    public partial class AvailableSupplierSelectionView:UserControl
    {
        public AvailableSupplierSelectionView()
        {
            // Keep this first so the markup's elements exist before other code uses them.
            this.InitializeComponent();

        }

    }

}
