/*
 * Code-behind for the purchase-order trace report view; its constructor does no work.
 */
using System.Windows;
using System.Windows.Controls;
using Quabevo.Core.WPF.Infrastructure.Controls;
namespace Quabevo.View.Report.PurchaseOrderTraceBasic_jpn
{
    public partial class PurchaseOrderTraceBasicActiveReportView
    {
        public PurchaseOrderTraceBasicActiveReportView()
        {
        }
    }
}
