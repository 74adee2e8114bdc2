using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Quabevo.Core.Common.Helpers;
using Quabevo.View;
using Xunit;

namespace Quabevo.Tests.View
{
    /// <summary>
    /// 045's restore of a chosen backup (AutoUpload.Local.Restore, which the shell's ReStart runs on the file the
    /// backup import view picks): a backup file as PrepareZip makes it goes back into the data folder.
    /// </summary>
    public class BackupTests
    {
        [DllImport("libc", SetLastError = true)]
        private static extern int readlink(string path, byte[] buffer, int size);

        /// <summary>Whether this process holds the file open (Linux: its descriptors in /proc/self/fd).</summary>
        private static bool IsOpen(string file)
        {
            var buffer = new byte[4096];
            return Directory.GetFileSystemEntries("/proc/self/fd").Any(fd =>
            {
                var length = readlink(fd, buffer, buffer.Length);
                return length > 0 && Encoding.UTF8.GetString(buffer, 0, length).StartsWith(file);
            });
        }

        /// <summary>Keeps the finalizer thread busy a second, as a loaded machine may.</summary>
        private class SlowFinalizer
        {
            public static readonly ManualResetEvent Running = new ManualResetEvent(false);

            ~SlowFinalizer()
            {
                Running.Set();
                Thread.Sleep(1000);
            }
        }

        [Fact]
        public void ChosenBackupIsRestoredIntoTheDataFolder_ThePooledConnectionsLetGoOfTheDatabaseFirst()
        {
            var root = Path.Combine(Path.GetTempPath(), "QuabevoBackup-" + Guid.NewGuid());
            // As PrepareZip: the data folder copied (without the _SD database), a version marker added, zipped with its password.
            var copy = Path.Combine(root, Guid.NewGuid().ToString());
            Directory.CreateDirectory(copy);
            File.WriteAllText(Path.Combine(copy, "Quabevo.db3"), "backup");
            File.WriteAllText(Path.Combine(copy, "DBVersion_3.1"), "");
            var backup = Path.Combine(root, "abizdb_v3.1_20240101_000000.db");
            FileHelper.Zip(copy, backup, "quabevo");
            var data = Path.Combine(root, "QuabevoData");
            Directory.CreateDirectory(data);
            var db = Path.Combine(data, "Quabevo.db3");
            File.WriteAllText(db, "");
            File.WriteAllText(Path.Combine(data, "Quabevo_SD.db3"), "sd");
            // The finalizer thread is kept busy, as on a loaded machine.
            new SlowFinalizer();
            GC.Collect();
            SlowFinalizer.Running.WaitOne();
            // The running program has read its database through SqliteHelper's pooled connections. On Windows a file
            // they hold open can't be copied over; here the copy goes through, so the test looks at what stays open.
            // The pool holds its connections weakly: a collection may close them first, so the query runs again then.
            Assert.True(SpinWait.SpinUntil(() =>
            {
                SqliteHelper.Query("select count(*) from sqlite_master", "Data Source=" + db + ";UTF8Encoding=True;Version=3;Pooling=True");
                return IsOpen(db);
            }, 5000));
            // A collection between the query and Restore takes the connection out of the pool; it stays open until the
            // finalizer thread, busy here, gets to it.
            GC.Collect();
            try
            {
                AutoUpload.Local.Restore(backup, data);

                Assert.False(IsOpen(db));
                Assert.Equal("backup", File.ReadAllText(db));
                Assert.Equal("sd", File.ReadAllText(Path.Combine(data, "Quabevo_SD.db3")));
                Assert.False(File.Exists(Path.Combine(data, "DBVersion_3.1")));
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }
    }
}
