/*
 * Code-behind for the out-warehouse bill detail user control, which only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace Quabevo.View.WarehouseBill.Views
{
    /// <summary>
    /// ReadOutWarehouseBillDetailView.xaml 的交互逻辑
    /// </summary>
    public partial class ReadOutWarehouseBillDetailView : UserControl
    {
        public ReadOutWarehouseBillDetailView()
        {
            // InitializeComponent builds the control from its XAML, and named elements stay null
            // until it runs.
            InitializeComponent();
        }
    }
}
