/*
 * Confirmation window for deleting a sale: the OK handler sets DialogResult to true, which closes
 * a window shown with ShowDialog, and the caller then reads DeleteOutWarehouse from the checkbox.
 */
using System.Windows;

namespace Quabevo.View.SaleOrderBill.Specific
{
    /// <summary>
    /// DeleteSaleWarnView.xaml 的交互逻辑
    /// </summary>
    public partial class DeleteSaleWarnView : Window
    {
        public DeleteSaleWarnView(bool ishidecheckbox = true)
        {
            InitializeComponent();

            // Passing false hides the checkbox; the default of true leaves it visible.
            if (!ishidecheckbox)
            {
                this.chkdelete.Visibility = Visibility.Hidden;
            }
        }

        public bool DeleteOutWarehouse
        {
            get
            {
                return this.chkdelete.IsCheckedReal;
            }
        }

        private void Ok(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }
    }
}
