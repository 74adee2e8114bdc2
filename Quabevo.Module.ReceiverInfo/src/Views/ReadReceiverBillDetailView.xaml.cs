/*
 * Code-behind that only loads the view's XAML through InitializeComponent, so any display or
 * behaviour comes from the markup and its bindings.
 */
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Quabevo.Module.ReceiverInfo.Views
{
    /// <summary>
    /// ReadReceiverBillDetailView.xaml 的交互逻辑
    /// </summary>
    public partial class ReadReceiverBillDetailView : UserControl
    {
        public ReadReceiverBillDetailView()
        {
            this.InitializeComponent();
        }
    }
}
