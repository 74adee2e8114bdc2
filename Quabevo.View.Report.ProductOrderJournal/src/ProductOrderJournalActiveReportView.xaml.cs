/*
 * Code-behind for the product order journal report view, a WPF UserControl whose only logic is its
 * constructor loading the layout defined in XAML.
 */
using System.IO.IsolatedStorage;
using System.Windows;
using System.Windows.Controls;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure;
using Quabevo.Core.WPF.Infrastructure;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Data.Entity;
using Quabevo.Data.Service;
using Quabevo.Data.Service.Base;
using Quabevo.View.Interface;
using GrapeCity.ActiveReports;

namespace Quabevo.View.Report.ProductOrderJournal
{
  public partial class ProductOrderJournalActiveReportView : UserControl
  {
    public ProductOrderJournalActiveReportView()
    {
      InitializeComponent();
    }

  }
}
