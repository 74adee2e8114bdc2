/*
 * Code-behind of a WPF user control that adds nothing beyond loading the layout from its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace Quabevo.View.SaleOrderBill.Views {
    /// <summary>
    /// CancelReceiveOrderCauseView.xaml 的交互逻辑
    /// </summary>
    public partial class CancelReceiveOrderCauseView : UserControl {
        public CancelReceiveOrderCauseView() {
            // Skipping this call leaves the control empty.
            InitializeComponent();
        }
    }
}
