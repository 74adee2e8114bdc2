using System.Windows;
using System.Windows.Controls;
using Quabevo.Core.WPF.Infrastructure.Controls;

namespace Quabevo.View.Report.ProdPriceTrendAnalysis
{
    /// <summary>
    /// 商品价格趋势分析报表界面
    /// </summary>
    public partial class ProdPriceTrendAnalysisActiveReportView : UserControl
    {
        #region 构造函数
        /// <summary>
        /// 初始化 <see cref="ProdPriceTrendAnalysisActiveReportView"/> class.
        /// </summary>
        public ProdPriceTrendAnalysisActiveReportView()
        {
        }
        #endregion
    }
}
