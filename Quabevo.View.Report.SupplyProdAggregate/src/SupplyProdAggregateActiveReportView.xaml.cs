/*
 * Declares the WPF user control that hosts the supplier supply summary report view; its
 * constructor does no setup of its own.
 */
using System.Windows;
using System.Windows.Controls;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Caliburn.Micro;
using Quabevo.Data.Entity;
using GrapeCity.ActiveReports.Viewer.Wpf;
using Quabevo.Core.Infrastructure.Extensions;

namespace Quabevo.View.Report.SupplyProdAggregate
{
    /// <summary>
    /// SupplyProdAggregateActiveReportView.xaml 的交互逻辑
    /// </summary>
    public partial class SupplyProdAggregateActiveReportView : UserControl
    {
        public SupplyProdAggregateActiveReportView()
        {
        }
    }
}
