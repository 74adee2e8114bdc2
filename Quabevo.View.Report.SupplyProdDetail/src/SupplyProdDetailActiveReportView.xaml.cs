/*
 * Declares an empty WPF user control whose constructor takes no arguments and runs no code.
 */
using System.Windows.Controls;

namespace Quabevo.View.Report.SupplyProdDetail
{
    /// <summary>
    /// 主動報表 - 供應商生產明細
    /// </summary>
    public partial class SupplyProdDetailActiveReportView : UserControl
    {
        public SupplyProdDetailActiveReportView()
        {
        }
    }
}
