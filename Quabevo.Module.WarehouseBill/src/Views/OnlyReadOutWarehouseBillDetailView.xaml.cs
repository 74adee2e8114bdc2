/*
 * Code-behind for a WPF window whose whole content is declared in its XAML.
 */
using System.Windows;

namespace Quabevo.Module.WarehouseBill.Views
{
    /// <summary>
    /// 只读出库单据详细查看
    /// </summary>
    public partial class OnlyReadOutWarehouseBillDetailView : Window
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public OnlyReadOutWarehouseBillDetailView()
        {
            // Loads the controls declared in the XAML.
            this.InitializeComponent();
        }
    }
}
