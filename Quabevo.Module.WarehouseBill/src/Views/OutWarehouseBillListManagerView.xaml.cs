/*
 * Code-behind for a WPF user control whose layout lives entirely in its XAML.
 */
using System.Windows.Controls;

namespace Quabevo.Module.WarehouseBill.Views
{
    /// <summary>
    /// 出库管理人员，单据列表管理界面
    /// </summary>
    public partial class OutWarehouseBillListManagerView : UserControl
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public OutWarehouseBillListManagerView()
        {
            // Without this call the control renders empty.
            this.InitializeComponent();
        }
    }
}
