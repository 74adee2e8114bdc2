using System.IO;
using Caliburn.Micro;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Data.Entity.Report;
using Quabevo.View.Report.Specific;
using Xunit;

namespace Quabevo.Tests.View.Report
{
    /// <summary>
    /// 046's ReportBuilder.LoadReport reads a downloaded report library from the report folder and keeps it by language name.
    /// (Under Mono the view model it then opens needs ClassFactory's shell, which resolves nothing, so what it opens is not
    /// seen here; only the load is.)
    /// </summary>
    public class ReportBuilderTests
    {
        [Fact]
        public void LoadsTheReportLibraryFromTheReportFolderAndMissingFilesGiveFalse()
        {
            const string name = "SupplierReturnedDetail";
            var built = typeof(Quabevo.View.Report.SupplierReturnedDetail.SupplierReturnedDetailActiveReportViewModel).Assembly;
            var path = UrlHelper.GetReleaseReportAssemblyPath(name, name);
            var folderExisted = Directory.Exists(Path.GetDirectoryName(path));
            Assert.False(File.Exists(path), "a real downloaded report is in the way: " + path);
            Assert.False(new ReportBuilder().LoadReport(new ReportRecord { Entitle = name, EntitleLanguageName = name }));
            Assert.False(ReportBuilder.dic.ContainsKey(name));

            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.Copy(built.Location, path);
            System.Reflection.Assembly loaded = null;
            try
            {
                new ReportBuilder().LoadReport(new ReportRecord { Entitle = name, EntitleLanguageName = name });

                loaded = ReportBuilder.dic[name];
                Assert.Equal(built.FullName, loaded.FullName);
                Assert.NotSame(built, loaded);   // read from the copied file, not the one already loaded
                Assert.Contains(loaded, AssemblySource.Instance);
            }
            finally
            {
                ReportBuilder.dic.Remove(name);
                AssemblySource.Instance.Remove(loaded);
                File.Delete(path);
                if (!folderExisted) Directory.Delete(Path.GetDirectoryName(path));
            }
        }
    }
}
