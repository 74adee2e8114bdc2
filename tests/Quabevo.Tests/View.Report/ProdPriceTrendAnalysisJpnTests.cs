/*
 * Copies the shipped price-trend report files into the release report folder, as a first start
 * would, then has ReportBuilder load the record whose language name differs from its entitle. It
 * checks that the assembly stored under the language name builds the named report view model, and
 * that the view model has a report stream. The finally block undoes each step, so the static
 * dictionary, Caliburn's assembly source and the folder are left as they were.
 */
using System.IO;
using System.Reflection;
using Caliburn.Micro;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Data.Entity.Report;
using Quabevo.View.Report.Specific;
using Quabevo.View.Report.ViewModels;
using Xunit;

namespace Quabevo.Tests.View.Report
{
    /// <summary>
    /// The Japanese price-trend build (074, a view only) shipped beside 058 gives ReportBuilder the view model it names
    /// ("Quabevo.View.Report.ProdPriceTrendAnalysis_jpn.ProdPriceTrendAnalysisActiveReportViewModel") with its definition.
    /// </summary>
    public class ProdPriceTrendAnalysisJpnTests
    {
        [Fact]
        public void TheJapaneseBuildOpensItsReport()
        {
            // The folder and the type path use the entitle, while ReportBuilder.dic is keyed by
            // the language name "ProdPriceTrendAnalysis_jpn".
            const string entitle = "ProdPriceTrendAnalysis", name = entitle + "_jpn";
            var shipped = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Backup", "QuabevoData", "Report", entitle);
            var folder = UrlHelper.GetReleaseReportPath() + entitle;
            // The finally block deletes this folder recursively, so the test refuses to start if
            // one already exists rather than destroy it.
            Assert.False(Directory.Exists(folder), "a real downloaded report is in the way: " + folder);
            Directory.CreateDirectory(folder);
            foreach (var file in Directory.GetFiles(shipped))      // the first start's copy (AppBootstrapper.ChkCopyFiles)
                File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));
            // Declared outside the try so the finally block can hand whatever was loaded, possibly
            // nothing, to AssemblySource.
            Assembly loaded = null;
            try
            {
                new ReportBuilder().LoadReport(new ReportRecord { Entitle = entitle, EntitleLanguageName = name });
                loaded = ReportBuilder.dic[name];
                // Case-insensitive lookup; new object[1] passes a single null constructor
                // argument.
                var report = loaded.CreateInstance("Quabevo.View.Report." + name + "." + entitle + "ActiveReportViewModel",
                    true, BindingFlags.Default, null, new object[1], null, null) as BaseActiveReportViewModel;
                Assert.NotNull(report);
                Assert.NotNull(report.ReportStream);
            }
            finally
            {
                // Clears the static entry so later tests do not find this assembly already loaded.
                ReportBuilder.dic.Remove(name);
                AssemblySource.Instance.Remove(loaded);
                Directory.Delete(folder, true);
            }
        }
    }
}
