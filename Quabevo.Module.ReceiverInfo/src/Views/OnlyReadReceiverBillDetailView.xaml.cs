/*
 * Code-behind for a WPF window whose constructor only loads its XAML through InitializeComponent.
 */
using Quabevo.Module.Bill.Base.Views;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Windows.Controls;

namespace Quabevo.Module.ReceiverInfo.Views
{
    /// <summary>
    /// OnlyReadReceiverBillDetailView.xaml 的交互逻辑
    /// </summary>
    public partial class OnlyReadReceiverBillDetailView : Window
    {
        public OnlyReadReceiverBillDetailView()
        {
            InitializeComponent();
        }
    }
}
