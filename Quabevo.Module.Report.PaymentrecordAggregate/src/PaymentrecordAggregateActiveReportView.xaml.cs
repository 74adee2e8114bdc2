/*
 * Declares the code-behind half of the partial view class for the supplier payment aggregate
 * report; its constructor does nothing.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Quabevo.Core.WPF.Infrastructure.Controls;
using GrapeCity.ActiveReports.Viewer.Wpf;

namespace Quabevo.Module.Report.PaymentrecordAggregate
{
    public partial class PaymentrecordAggregateActiveReportView
    {
        public PaymentrecordAggregateActiveReportView()
        {
        }
    }
}
