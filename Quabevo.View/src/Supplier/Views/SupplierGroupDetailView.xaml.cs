/*
 * Code-behind for a WPF view whose layout and behaviour come from its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using Quabevo.Core.WPF.Infrastructure.Controls;

namespace Quabevo.View.Supplier.Views
{
    /// <summary>
    /// SupplierGroupDetailView.xaml 的交互逻辑
    /// </summary>
    public partial class SupplierGroupDetailView
    {
        public SupplierGroupDetailView()
        {
            // Loads the XAML-declared controls; named elements stay null until this has run.
            InitializeComponent();
        }

    }
}
