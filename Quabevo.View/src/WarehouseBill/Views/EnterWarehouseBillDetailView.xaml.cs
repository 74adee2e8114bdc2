/*
 * Code-behind for a WPF user control; its constructor only loads the paired XAML markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace Quabevo.View.WarehouseBill.Views
{
    /// <summary>
    /// 入库单明细视图。
    /// </summary>
    public partial class EnterWarehouseBillDetailView : UserControl
    {
        /// <summary>
        /// 创建 入库单明细视图 的新实例。
        /// </summary>
        public EnterWarehouseBillDetailView()
        {
            // Builds the elements declared in the XAML, so code that uses named elements must come
            // after this call.
            InitializeComponent();
        }
    }
}
