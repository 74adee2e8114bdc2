/*
 * Code-behind for a WPF view whose constructor only loads its XAML-declared layout.
 */
using System.Windows;
using Quabevo.Core.WPF.Infrastructure.Controls;

namespace Quabevo.Module.Report.ProductOrderJournalAccount
{
    public partial class ProductOrderJournalAccountActiveReportView
    {
        public ProductOrderJournalAccountActiveReportView()
        {
            // Must run first in the constructor: named XAML elements stay null until it loads the
            // markup.
            InitializeComponent();
        }
    }
}
