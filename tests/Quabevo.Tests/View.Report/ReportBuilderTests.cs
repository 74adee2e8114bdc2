using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using Caliburn.Micro;
using GrapeCity.ActiveReports;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.Report;
using Quabevo.View.Report.Specific;
using Quabevo.View.Report.ViewModels;
using Xunit;

namespace Quabevo.Tests.View.Report
{
    /// <summary>
    /// The report the build ships (Backup/QuabevoData/Report/&lt;Entitle&gt;/, which the first start copies into the
    /// user's data folder) is loaded by 046's ReportBuilder from that folder, and the report it opens is built from its
    /// definition with the rows of its query. (Under Mono the screen that OpenReport shows needs ClassFactory's shell, which
    /// resolves nothing, so the test takes the loaded report on from there: its query and its viewer.)
    /// </summary>
    public class ReportBuilderTests : PurchaseReportDatabase
    {
        [Fact]
        public void OpensTheShippedReportAndBuildsItWithTheRowsOfItsQuery()
        {
            const string name = "SupplierReturnedDetail";
            var shipped = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Backup", "QuabevoData", "Report", name);
            var folder = UrlHelper.GetReleaseReportPath() + name;
            var path = UrlHelper.GetReleaseReportAssemblyPath(name, name);
            var record = new ReportRecord { Entitle = name, EntitleLanguageName = name };
            Assert.False(File.Exists(path), "a real downloaded report is in the way: " + path);
            Assert.False(new ReportBuilder().LoadReport(record));

            Directory.CreateDirectory(folder);
            foreach (var file in Directory.GetFiles(shipped))      // the first start's copy (AppBootstrapper.ChkCopyFiles)
                File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));
            Assembly loaded = null;
            try
            {
                new ReportBuilder().LoadReport(record);
                loaded = ReportBuilder.dic[name];
                Assert.NotSame(typeof(Quabevo.View.Report.SupplierReturnedDetail.SupplierReturnedDetailActiveReportViewModel).Assembly, loaded);
                Assert.Contains(loaded, AssemblySource.Instance);

                Products();
                Bill("BILL_RETURNED", "ReturnedDate", "R1", "2024-03-05 00:00:00", "Acme");
                Line("R1", "P1", 2, 3m);
                Bill("BILL_RETURNED", "ReturnedDate", "R2", "2024-03-06 00:00:00", "Beta");
                Line("R2", "P2", 5, 10m);
                var report = (SupplyActiveReportViewModel)loaded.CreateInstance("Quabevo.View.Report." + name + "." + name + "ActiveReportViewModel",
                    true, BindingFlags.Default, null, new object[1], null, null);
                report.StartDate = Start;
                report.EndDate = End;
                report.SelectedSuppliers = Suppliers("Acme");
                Directory.CreateDirectory(UrlHelper.AppDataLocalPath);   // where the program keeps its recently opened reports
                report.Report(true);

                // What the report's view does with it (ActiveReportLoaded, which needs the WPF view): its definition read from
                // ReportStream, and the viewer asking the report for each data set's data.
                var document = new PageReport(new StreamReader(report.ReportStream)).Document;
                var locate = (LocateDataSourceEventHandler)typeof(CommonBaseReportViewModel)
                    .GetProperty("LocateDataSource", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(report);
                var rows = new System.Collections.Generic.Dictionary<string, object>();
                document.LocateDataSource += locate;
                document.LocateDataSource += (sender, args) => rows[args.DataSetName] = args.Data;
                var viewer = System.Activator.CreateInstance(System.Type.GetType("GrapeCity.ActiveReports.Viewer.Wpf.Viewer, GrapeCity.ActiveReports.Viewer.Wpf.v9"));
                viewer.GetType().GetMethod("LoadDocument").Invoke(viewer, new object[] { document });

                Assert.Equal(new[] { "DataSet_Table1", "DataSet_ReportInfos" }, rows.Keys);
                Assert.Equal(new[] { "Acme|Bolt|1|2|3" }, ((IEnumerable)rows["DataSet_Table1"]).Cast<ReportDetailInfo>()
                    .Select(x => string.Join("|", x.SupplierName, x.ProdName, x.BillCount, x.Quantity, x.Amount)));
            }
            finally
            {
                ReportBuilder.dic.Remove(name);
                AssemblySource.Instance.Remove(loaded);
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void ThePurchaseListsStatisticsOpensAShippedReport()
        {
            // 产品采购统计 (OpenPurchaseAggregateReport) hands OpenReportFromModule the key of the report ReportBuilder loads
            // from that report's folder. ClassFactory, which gives the list its builder, resolves nothing under Mono: the key
            // is read from the built code.
            var list = Mono.Cecil.ModuleDefinition.ReadModule(typeof(Quabevo.View.Base.ViewLoader).Assembly.Location)
                .GetType("Quabevo.View.PurchaseOrder.ViewModels.PurchaseOrderBillListManagerViewModel");
            var key = (string)list.Methods.Single(m => m.Name == "OpenPurchaseAggregateReport").Body.Instructions
                .Single(i => i.OpCode == Mono.Cecil.Cil.OpCodes.Ldstr).Operand;
            var shipped = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Backup", "QuabevoData", "Report", key);
            var folder = UrlHelper.GetReleaseReportPath() + key;
            Assert.True(Directory.Exists(shipped), "no report ships as " + key);
            Assert.False(Directory.Exists(folder), "a real downloaded report is in the way: " + folder);

            Directory.CreateDirectory(folder);
            foreach (var file in Directory.GetFiles(shipped))
                File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));
            Assembly loaded = null;
            try
            {
                new ReportBuilder().LoadReport(new ReportRecord { Entitle = key, EntitleLanguageName = key });
                loaded = ReportBuilder.dic[key];
                Assert.NotNull(loaded.GetType("Quabevo.View.Report." + key + "." + key + "ActiveReportViewModel"));
            }
            finally
            {
                ReportBuilder.dic.Remove(key);
                AssemblySource.Instance.Remove(loaded);
                Directory.Delete(folder, true);
            }
        }
    }
}
