/*
 * Code-behind for a WPF user control whose layout and report display are defined in its paired
 * XAML markup; its only code is a constructor.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using GrapeCity.ActiveReports;
using System.Windows.Resources;
using System.Reflection.Emit;
using Quabevo.Core.Container;
using Quabevo.Core.WPF.Infrastructure;
using Quabevo.View.Interface;
using GrapeCity.ActiveReports.Export.Excel;
using GrapeCity.ActiveReports.Document;
using Quabevo.View.Report.ProdPriceTrendAnalysis_jpn;
using Quabevo.Core.WPF.Infrastructure.Controls;
namespace Quabevo.View.Report.ProdPriceTrendAnalysis_jpn
{
    public partial class ProdPriceTrendAnalysisActiveReportView : UserControl
    {
        public ProdPriceTrendAnalysisActiveReportView()
        {
            // InitializeComponent loads the XAML markup and assigns its named elements to fields,
            // so any code that touches those elements must run after this call.
            InitializeComponent();
        }
    }
}
