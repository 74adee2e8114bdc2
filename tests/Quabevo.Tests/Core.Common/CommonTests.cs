using System;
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
            // The cause sits two levels deep, and the log must reach the innermost message.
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
            // With a second name the file is Quabevo.View.Report.<name>.dll. Without one it is
            // Quabevo.Module.Report.<folder>.dll. Both sit in the same folder.
            Assert.Equal(System.IO.Path.Combine(folder, "Quabevo.View.Report.Sale.dll"), UrlHelper.GetReleaseReportAssemblyPath("Sales", "Sale"));
        }
    }
}
