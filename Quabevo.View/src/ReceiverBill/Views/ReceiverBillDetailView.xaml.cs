#region using

using System.Windows;
using System.Windows.Controls;
using Quabevo.Core.WPF.Infrastructure.Controls;

#endregion

namespace Quabevo.View.ReceiverBill.Views
{
    /// <summary>
    /// ReceiverBillDetailView.xaml 的交互逻辑
    /// </summary>
    public partial class ReceiverBillDetailView
    {
    }
}
