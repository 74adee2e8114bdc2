using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Data.Entity.QuabevoInfo;
using Quabevo.View.Infrastructure.ViewModels.DataBackupAndRecover;
using Xunit;

namespace Quabevo.Tests.View
{
    /// <summary>
    /// 恢复到本地: the download helper ends a finished download in DownLoadCloudDataViewModel's completion, which logs the
    /// backup in BUL (the list of the backup import view) as a cloud backup before the shell's ReStart restores it (its
    /// confirmation needs WPF; the restore itself is BackupTests').
    /// </summary>
    public class CloudRestoreTests
    {
        [Fact]
        public void FinishedDownloadIsLoggedAsACloudBackup_NothingDownloadedIsNot()
        {
            var log = Path.Combine(UrlHelper.AppDataLocalPath, "BUL");
            Directory.CreateDirectory(UrlHelper.AppDataLocalPath);
            var before = File.Exists(log) ? File.ReadAllLines(log).Length : 0;
            var complete = typeof(DownLoadCloudDataViewModel).GetMethod("DownloadComplated", BindingFlags.Instance | BindingFlags.NonPublic);
            var file = Path.Combine(Path.GetTempPath(), "abizdb_v3.1_20240101_000000.db");

            // Opened with no cloud backup (OnViewLoaded ends it at once as a success): nothing was downloaded.
            complete.Invoke(new DownLoadCloudDataViewModel(), new object[] { BreakPointTaskResult.Success });
            var downloaded = new DownLoadCloudDataViewModel();
            downloaded.SetCloudBackupInfo(new QuabevoBackupInfo(0, Path.GetFileName(file), null) { FilePath = file });
            typeof(DownLoadCloudDataViewModel).GetField("_isDownloading", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(downloaded, true);
            complete.Invoke(downloaded, new object[] { BreakPointTaskResult.Success });

            var added = File.ReadAllLines(log).Skip(before).Select(l => l.Split(';')).Single();
            Assert.Equal(new[] { file, "3.1", "1" }, added.Skip(1));
        }
    }
}
