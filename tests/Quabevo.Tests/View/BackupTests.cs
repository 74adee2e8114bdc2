using System;
using System.IO;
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
        [Fact]
        public void ChosenBackupIsRestoredIntoTheDataFolder()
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
            File.WriteAllText(Path.Combine(data, "Quabevo.db3"), "current");
            File.WriteAllText(Path.Combine(data, "Quabevo_SD.db3"), "sd");
            try
            {
                AutoUpload.Local.Restore(backup, data);

                Assert.Equal("backup", File.ReadAllText(Path.Combine(data, "Quabevo.db3")));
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
