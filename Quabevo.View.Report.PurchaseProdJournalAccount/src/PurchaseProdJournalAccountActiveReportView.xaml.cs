/*
 * Code-behind for a WPF user control that shows the purchase product journal account report; this
 * part of the partial class adds nothing beyond a constructor.
 */
using System.Windows;
using System.Windows.Controls;
using Quabevo.Core.Infrastructure;
using Quabevo.Core.Container;
using Media = System.Windows.Media;
using System.Windows.Controls.Primitives;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Core.WPF.Common;
using GrapeCity.ActiveReports;

namespace Quabevo.View.Report.PurchaseProdJournalAccount
{
    /// <summary>
    /// PurchaseProdJournalAccountActiveReportView.xaml 的互動邏輯
    /// </summary>
    public partial class PurchaseProdJournalAccountActiveReportView : UserControl
    {
        /// <summary>
        /// The body is empty, so construction runs only what the base UserControl constructor does.
        /// </summary>
        public PurchaseProdJournalAccountActiveReportView()
        {
        }
    }
}
