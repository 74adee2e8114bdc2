/*
 * Code-behind for a read-only check-bill detail window; construction only loads its XAML markup.
 */
#region using

using System.Windows;

#endregion

namespace Quabevo.View.WarehouseBill.Views
{

  public partial class OnlyReadCheckWarehouseBillDetailView : Window
  {
    public OnlyReadCheckWarehouseBillDetailView()
    {
      InitializeComponent();
    }
  }
}
