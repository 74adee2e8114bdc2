/*
 * Checks the shared helpers for logging, report paths, file copying and zip archives, each test
 * working in its own temp folder. xUnit makes a new instance of the class for every test, so the
 * field initializer creates a fresh folder named from a GUID, and Dispose deletes it with
 * everything under it. The zip tests write files with File.WriteAllText and archive or extract
 * them through FileHelper while a FileStream holds the input open with FileShare.Read. They then
 * read the results back with SharpZipLib's ZipInputStream or File.ReadAllText.
 */
using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using Quabevo.Core.Common.Helpers;
using Quabevo.Core.Common.SOACaller;
using Xunit;

namespace Quabevo.Tests.Core.Common
{
    public class CommonTests : IDisposable
    {
        private readonly string _root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "qb-" + Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose() => Directory.Delete(_root, true);

        [Fact]
        public void CollectErrorOfAnAdapterErrorKeepsItsMessageAndTheInnerError()
        {
            // The exception chain is three deep. The assertions expect the log to carry the
            // section name "Sync", the outer message and the innermost message "refused", so
            // CollectError's output has to reach past the first inner exception.
            var log = LogHelper.CollectError(new SysWebException("adapter down", new Exception("socket closed", new Exception("refused"))), "Sync");

            Assert.Contains("Sync", log);
            Assert.Contains("adapter down", log);
            Assert.Contains("refused", log);
        }

        [Fact]
        public void ReportLibraryPathNamesTheOlderModuleWithoutALanguageName()
        {
            // Both expected paths sit in the same folder, GetReleaseReportPath() plus "Sales", and
            // differ only in the file name. With one argument the module name is built from
            // "Sales"; when a second argument "Sale" is given, the view name is built from that
            // instead.
            var folder = System.IO.Path.Combine(UrlHelper.GetReleaseReportPath(), "Sales");
            Assert.Equal(System.IO.Path.Combine(folder, "Quabevo.Module.Report.Sales.dll"), UrlHelper.GetReleaseReportAssemblyPath("Sales"));
            Assert.Equal(System.IO.Path.Combine(folder, "Quabevo.View.Report.Sale.dll"), UrlHelper.GetReleaseReportAssemblyPath("Sales", "Sale"));
        }

        [Fact]
        public void CopyFileOntoALongerFileLeavesOnlyTheSourceBytes()
        {
            // The destination starts out longer than the source. If CopyFile only overwrote the
            // first bytes, "new" would be followed by the rest of the old text and the equality
            // check would fail.
            File.WriteAllText(Path.Combine(_root, "src"), "new");
            File.WriteAllText(Path.Combine(_root, "dest"), "older and longer");

            FileHelper.CopyFile(Path.Combine(_root, "src"), Path.Combine(_root, "dest"), false);

            Assert.Equal("new", File.ReadAllText(Path.Combine(_root, "dest")));
        }

        [Fact]
        public void ZipReadsAFileThatAnotherReaderHoldsOpenForReadingOnly()
        {
            var file = Path.Combine(Directory.CreateDirectory(Path.Combine(_root, "Data")).FullName, "a.txt");
            File.WriteAllText(file, "kept");
            // This reader lets others only read, as a read-only file does (the root user ignores read-only attributes).
            using (new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                // The folder and the single file are zipped while the reader above is still open.
                // Each Zip call therefore has to open its input in a way that shares it with an
                // existing read-only handle.
                FileHelper.Zip(Path.Combine(_root, "Data"), Path.Combine(_root, "data.zip"));
                FileHelper.Zip(file, Path.Combine(_root, "a.zip"));
            }

            using (var zip = new ZipInputStream(File.OpenRead(Path.Combine(_root, "data.zip"))))
            {
                // The first entry is skipped. The file is expected as the second entry, named with
                // the zipped folder as a prefix and a forward slash, while zipping the lone file
                // gives its bare name.
                zip.GetNextEntry();
                Assert.Equal("Data/a.txt", zip.GetNextEntry().Name);
                Assert.Equal("kept", new StreamReader(zip).ReadToEnd());
            }
            using (var zip = new ZipInputStream(File.OpenRead(Path.Combine(_root, "a.zip"))))
            {
                Assert.Equal("a.txt", zip.GetNextEntry().Name);
                Assert.Equal("kept", new StreamReader(zip).ReadToEnd());
            }
        }

        [Fact]
        public void UnzipReadsAnArchiveThatAnotherReaderHoldsOpenForReadingOnly()
        {
            var file = Path.Combine(Directory.CreateDirectory(Path.Combine(_root, "Data")).FullName, "a.txt");
            File.WriteAllText(file, "kept");
            FileHelper.Zip(Path.Combine(_root, "Data"), Path.Combine(_root, "data.zip"));
            FileHelper.Zip(file, Path.Combine(_root, "a.zip"));
            // This reader lets others only read, as a read-only archive does (the root user ignores read-only attributes).
            using (new FileStream(Path.Combine(_root, "data.zip"), FileMode.Open, FileAccess.Read, FileShare.Read))
            using (new FileStream(Path.Combine(_root, "a.zip"), FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                // Unzip puts the entries in the folder before the last backslash of its path.
                FileHelper.Unzip(Path.Combine(_root, "data.zip"), Path.Combine(_root, "unzip") + "\\Data");
                // UnzipFile ends its path with a backslash, which stays in the folder name here.
                FileHelper.UnzipFile(Path.Combine(_root, "a.zip"), Path.Combine(_root, "out"));
            }

            Assert.Equal("kept", File.ReadAllText(Path.Combine(_root, "unzip", "Data", "a.txt")));
            // On Windows the trailing backslash is a separator, so this path is the same as
            // out\a.txt. Elsewhere the backslash is part of the folder name, so the assertion
            // matches the folder UnzipFile made either way.
            Assert.Equal("kept", File.ReadAllText(Path.Combine(_root, "out\\", "a.txt")));
        }

        [Fact]
        public void UnzipWithAWrongPasswordLeavesTheArchiveClosed()
        {
            File.WriteAllText(Path.Combine(Directory.CreateDirectory(Path.Combine(_root, "Data")).FullName, "a.txt"), "kept");
            FileHelper.Zip(Path.Combine(_root, "Data"), Path.Combine(_root, "data.zip"), "right");

            // The archive was written with the password "right", so extracting with "wrong" is
            // expected to throw ZipException rather than produce empty files. The FileShare.None
            // open below then throws IOException if any handle remains, so it needs no assertion
            // of its own.
            Assert.Throws<ZipException>(() => FileHelper.Unzip(Path.Combine(_root, "data.zip"), Path.Combine(_root, "unzip") + "\\Data", "wrong", true));

            // Opening it for sole use fails while the failed Unzip still holds it.
            using (new FileStream(Path.Combine(_root, "data.zip"), FileMode.Open, FileAccess.ReadWrite, FileShare.None)) { }
        }
    }
}
