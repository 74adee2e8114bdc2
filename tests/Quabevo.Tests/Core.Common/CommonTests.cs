using System;
using System.IO;
using Quabevo.Core.Common.Helpers;
using Quabevo.Core.Common.SOACaller;
using Xunit;

namespace Quabevo.Tests.Core.Common
{
    public class CommonTests
    {
        [Fact]
        public void CollectErrorOfAnAdapterErrorKeepsItsMessageAndTheInnerError()
        {
            var log = LogHelper.CollectError(new SysWebException("adapter down", new Exception("socket closed", new Exception("refused"))), "Sync");

            Assert.Contains("Sync", log);
            Assert.Contains("adapter down", log);
            Assert.Contains("refused", log);
        }

        [Fact]
        public void ReportLibraryPathNamesTheOlderModuleWithoutALanguageName()
        {
            var folder = System.IO.Path.Combine(UrlHelper.GetReleaseReportPath(), "Sales");
            Assert.Equal(System.IO.Path.Combine(folder, "Quabevo.Module.Report.Sales.dll"), UrlHelper.GetReleaseReportAssemblyPath("Sales"));
            Assert.Equal(System.IO.Path.Combine(folder, "Quabevo.View.Report.Sale.dll"), UrlHelper.GetReleaseReportAssemblyPath("Sales", "Sale"));
        }

        [Fact]
        public void CopyFileOntoALongerFileLeavesOnlyTheSourceBytes()
        {
            var root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "qb-" + Guid.NewGuid().ToString("N"))).FullName;
            File.WriteAllText(Path.Combine(root, "src"), "new");
            File.WriteAllText(Path.Combine(root, "dest"), "older and longer");

            FileHelper.CopyFile(Path.Combine(root, "src"), Path.Combine(root, "dest"), false);

            Assert.Equal("new", File.ReadAllText(Path.Combine(root, "dest")));
            Directory.Delete(root, true);
        }
    }
}
