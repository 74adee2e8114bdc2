/*
 * Code-behind for the report's WPF user control; the constructor only loads the layout defined in
 * the XAML, and no other logic lives here.
 */
using System.Windows;
using System.Windows.Controls;
using Caliburn.Micro;

namespace Quabevo.View.Report.PurchasePayInvoiceDetailBasic_jpn
{
    /// <summary>
    /// Interaction logic for PurchasePayInvoiceDetailBasicActiveReportView.xaml
    /// </summary>
    public partial class PurchasePayInvoiceDetailBasicActiveReportView : UserControl
    {
        public PurchasePayInvoiceDetailBasicActiveReportView()
        {
            InitializeComponent();
        }
    }
}
