/*
 * Code-behind for the WPF view of this report; the constructor only loads the layout defined in
 * XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace Quabevo.View.Report.ProductWareHouseAmoutDetail
{
    /// <summary>
    /// 物品出入库金额分析表
    /// </summary>
    public partial class ProductWareHouseAmoutDetailActiveReportView
    {
        public ProductWareHouseAmoutDetailActiveReportView()
        {
            InitializeComponent();
        }
    }
}
