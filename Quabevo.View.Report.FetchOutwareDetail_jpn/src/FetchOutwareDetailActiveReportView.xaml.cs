/*
 * Code-behind for a WPF user control whose constructor only loads its XAML-defined content through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using Quabevo.Core.WPF.Infrastructure;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Data.Service.Base;

namespace Quabevo.View.Report.FetchOutwareDetail_jpn
{
    public partial class FetchOutwareDetailActiveReportView : UserControl
    {
        public FetchOutwareDetailActiveReportView()
        {
            this.InitializeComponent();
        }
    }
}
