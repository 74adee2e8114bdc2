#region using

using System.Windows.Controls;

#endregion

namespace Quabevo.View.ReceiverBill.Views
{
  public partial class ReceiverBillSelectionListManagerView
  {
  }
}
