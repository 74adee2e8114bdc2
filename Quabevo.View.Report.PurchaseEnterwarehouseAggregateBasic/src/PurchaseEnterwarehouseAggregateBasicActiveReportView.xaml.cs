/*
 * Code-behind partial class for the aggregate report view; its parameterless constructor does no
 * work of its own.
 */
namespace Quabevo.View.Report.PurchaseEnterwarehouseAggregateBasic
{
    #region 命名空间

    using System.Windows;
    using System.Windows.Controls;
    using Quabevo.Core.Container;
    using Quabevo.Core.Infrastructure.Extensions;
    #endregion

    public partial class PurchaseEnterwarehouseAggregateBasicActiveReportView
    {
        public PurchaseEnterwarehouseAggregateBasicActiveReportView()
        {
        }
    }
}
