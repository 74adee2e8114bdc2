/*
 * Code-behind for a WPF UserControl that shows the purchase product detail report; its constructor
 * is empty and the class declares no other members.
 */
using System.Windows.Controls;
using Quabevo.Core.WPF.Infrastructure;
using Quabevo.Core.WPF.Infrastructure.Commands;
using GrapeCity.ActiveReports;


namespace Quabevo.Module.Report.PurchaseProdDetail
{
    /// <summary>
    /// PurchaseProdDetailActiveReportView.xaml 的交互逻辑
    /// </summary>
    public partial class PurchaseProdDetailActiveReportView : UserControl
    {
        #region Ctor

        public PurchaseProdDetailActiveReportView( )
        {
        }

        #endregion
    }
}
