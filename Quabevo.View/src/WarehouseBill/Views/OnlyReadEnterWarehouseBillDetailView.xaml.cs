/*
 * Code-behind for a read-only enter-bill detail window; construction only loads its XAML markup.
 */
#region using

using System.Windows;

#endregion

namespace Quabevo.View.WarehouseBill.Views
{

  public partial class OnlyReadEnterWarehouseBillDetailView : Window
  {
    public OnlyReadEnterWarehouseBillDetailView()
    {
      InitializeComponent();
    }
  }
}
