/*
 * Code-behind for a confirmation dialog window whose OK handler closes it with a true result.
 */
using System.Windows;
using System.Windows.Controls;

namespace Quabevo.View.WarehouseBill.Specific
{
    /// <summary>
    /// FinishCheckWarnView.xaml 的交互逻辑
    /// </summary>
    public partial class FinishCheckWarnView : Window
    {
        public FinishCheckWarnView()
        {
            InitializeComponent();
        }

        private void Ok(object sender, RoutedEventArgs e)
        {
            // When the window was opened with ShowDialog, setting DialogResult closes it and makes
            // ShowDialog return true.
            this.DialogResult = true;           
        }
    }
}
