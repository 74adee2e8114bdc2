#region using

using System.Windows;
using System.Windows.Controls;

#endregion

namespace Quabevo.View.ReceiverBill.Views
{
    /// <summary>
    /// ReadReceiverBillDetailView.xaml 的交互逻辑
    /// </summary>
    public partial class ReadReceiverBillDetailView
    {
    }
}
