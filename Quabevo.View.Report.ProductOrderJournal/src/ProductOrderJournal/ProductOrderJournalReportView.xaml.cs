/*
 * Code-behind for a WPF user control whose content comes entirely from its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Quabevo.Data.Entity;
using Quabevo.Core.Infrastructure;

namespace Quabevo.View.Report.ProductOrderJournal
{
    /// <summary>
    /// ProductOrderJournalReportView.xaml 的交互逻辑
    /// </summary>
    public partial class ProductOrderJournalActiveReportView : UserControl
    {
        public ProductOrderJournalActiveReportView()
        {
            // Loads the layout defined in XAML; the control does no other setup.
            InitializeComponent();
        }
    }
}
