/*
 * Modal warning window: clicking OK closes it with a true dialog result, after which the caller
 * reads the out-warehouse checkbox through IsOutWarehouseChecked.
 */
using System.Windows;
using System.Windows.Controls;

namespace Quabevo.View.Infrastructure.Views
{
    /// <summary>
    /// 进项转销项提示View
    /// </summary>
    public partial class EnterBillConverterWarnView : Window
    {
        public EnterBillConverterWarnView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 出库仓库
        /// </summary>
        public bool IsOutWarehouseChecked
        {
            get
            {
                return this.chkOutWarehouse.IsCheckedReal;
            }
        }
        private void Ok(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult on a window opened with ShowDialog closes it and makes
            // ShowDialog return true.
            this.DialogResult = true;
        }
    }
}
