#region using

using System.Windows;

#endregion

namespace Quabevo.View.ReceiverBill.Views
{

  public partial class OnlyReadReceiverBillDetailView : Window
  {
  }
}
