/*
 * Code-behind for the receiver bill container view that only builds its XAML content.
 */
#region using

using Quabevo.Core.Container;
using System.Windows.Controls;

#endregion

namespace Quabevo.View.ReceiverBill.Views
{
  public partial class ContainerReceiverBillManagerView
  {
    public ContainerReceiverBillManagerView()
    {
      InitializeComponent();
    }
	}
}
