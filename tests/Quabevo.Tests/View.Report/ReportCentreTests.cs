using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace Quabevo.Tests.View.Report
{
    /// <summary>
    /// The report parts' views as their XAML source says (WPF does not run here). A report's query runs from its view's
    /// query button (046's BaseActiveReportViewModel.Report, which reads the dates the view shows).
    /// </summary>
    public class ReportCentreTests
    {
        [Fact]
        public void EveryReportViewQueriesWithItsDatesFromItsQueryButton()
        {
            var root = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(root.FullName, "Quabevo.sln"))) root = root.Parent;
            var views = root.GetDirectories().Where(d => d.GetFiles("Quabevo.View.Report.*.csproj").Any())
                .SelectMany(d =>
                {
                    var csproj = File.ReadAllText(d.GetFiles("*.csproj")[0].FullName);
                    return d.GetFiles("*.xaml", SearchOption.AllDirectories)
                        .Where(f => !csproj.Contains("<Page Remove=\"" + f.FullName.Substring(d.FullName.Length + 1).Replace('\\', '/') + "\""));
                })
                .Select(f => new { Name = f.FullName.Substring(root.FullName.Length + 1), Xaml = XDocument.Load(f.FullName) })
                .Where(v => v.Xaml.Descendants().Any(e => e.Name.LocalName == "Viewer"))
                .ToDictionary(v => v.Name, v => v.Xaml.Descendants().Attributes().Where(a => a.Name.LocalName == "Message.Attach").Select(a => a.Value).ToList());

            Assert.Contains(views.Keys, k => k.EndsWith("ProductOrderJournalReportView.xaml"));
            Assert.Empty(views.Where(v => !v.Value.Contains("[Event Click] = [Action Report]")).Select(v => v.Key));
            // 066's Report needs a product first: its view opens the product pick its view model has.
            Assert.Contains("[Event Click] = [Action OpenProductSelectionChildView]", views.Single(v => v.Key.EndsWith("SupplierReturnRateContrastTableReportView.xaml")).Value);
        }
    }
}
