/*
 * Code-behind for a deletion confirmation window: OK sets DialogResult to true, and
 * DeleteEnterWarehouse exposes the checkbox state to the caller.
 */
using System.Windows;

namespace Quabevo.View.PurchaseOrder.ViewModels
{
    /// <summary>
    /// Interaction logic for DeletePurchaseWarnView.xaml
    /// </summary>
    public partial class DeletePurchaseWarnView : Window
    {
        public DeletePurchaseWarnView(bool ishidecheckbox = true)
        {
            InitializeComponent();
            // Passing false hides the checkbox while keeping its space in the layout.
            if (!ishidecheckbox)
            {
                this.chkdelete.Visibility = Visibility.Hidden;
            }
        }

        public bool DeleteEnterWarehouse
        {
            get
            {
                return chkdelete.IsCheckedReal;
            }
        }

        private void Ok(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }
    }
}
