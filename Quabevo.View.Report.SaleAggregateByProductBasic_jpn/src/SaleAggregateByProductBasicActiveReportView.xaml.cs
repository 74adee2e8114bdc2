/*
 * Code-behind for the WPF UserControl of the sales-by-product ActiveReport view. It holds no
 * fields, handlers or logic of its own, and its constructor body is empty. Data, visibility and
 * export are all handled by the view model in the next file.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Data.Entity.ReportInfo;
using Quabevo.View.Report.ViewModels;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.View.Interface.Report.ViewModels;

namespace Quabevo.View.Report.SaleAggregateByProductBasic_jpn
{
    /// <summary>
    /// 销售商品汇总表_ActiveReport_XLS view.
    /// </summary>
    public partial class SaleAggregateByProductBasicActiveReportView : UserControl
    {
        public SaleAggregateByProductBasicActiveReportView()
        {
        }
    }
}
