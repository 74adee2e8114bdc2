/*
 * Code-behind for a read-only out-bill detail window; construction only loads its XAML markup.
 */
#region using

using System.Windows;

#endregion

namespace Quabevo.View.WarehouseBill.Views
{

  public partial class OnlyReadOutWarehouseBillDetailView : Window
  {
    public OnlyReadOutWarehouseBillDetailView()
    {
      InitializeComponent();
    }
  }
}
