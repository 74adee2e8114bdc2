/*
 * Code-behind for a WPF user control: its constructor only loads the control's XAML-defined
 * content through InitializeComponent, with no other logic.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace Quabevo.Module.Report.PurchaseProdJournalAccount
{
    /// <summary>
    /// 物品采购进货流水账
    /// </summary>
    public partial class PurchaseProdJournalAccountActiveReportView : UserControl
    {
        public PurchaseProdJournalAccountActiveReportView()
        {
            InitializeComponent();
        }
    }
}
