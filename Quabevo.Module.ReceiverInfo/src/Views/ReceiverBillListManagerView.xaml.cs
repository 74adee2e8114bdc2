/*
 * Code-behind for the bill list view that only runs InitializeComponent, leaving layout and
 * behaviour to the XAML and its bindings.
 */
using System.Windows.Controls;
using Microsoft.Windows.Controls;
using System.Windows;


namespace Quabevo.Module.ReceiverInfo.Views
{
    /// <summary>
    /// ReceiverBillListManagerView.xaml 的交互逻辑
    /// </summary>
    public partial class ReceiverBillListManagerView : UserControl
    {
        public ReceiverBillListManagerView()
        {
            InitializeComponent();
        }
    }
}
