using Quabevo.Core.Common.Helpers;
using Quabevo.Core.Container;
using Quabevo.Core.WPF.Common.Threads;
using Quabevo.Data.Entity.QuabevoInfo;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Special.Theme.Views;

namespace Quabevo.View.Infrastructure.ViewModels.DataBackupAndRecover
{
    public partial class DownLoadCloudDataViewModel
    {
        /// <summary>
        /// End of the download task, called by the download helper on its worker thread and by
        /// this view model when there is nothing to download. A failed run counts as a network
        /// failure for the login state; a cancel was already settled by the close question, so
        /// only the other results close the progress window, or the dialog itself when no
        /// download was started. A finished download is logged as a cloud backup in the log the
        /// backup import view reads (as DownLoadDataSync logs it) and, once the user agrees, the
        /// shell's ReStart puts it into the data folder and starts the program again on it.
        /// </summary>
        private void DownloadComplated(BreakPointTaskResult result)
        {
            if (result == BreakPointTaskResult.Cancel)
            {
                return;
            }

            if (result != BreakPointTaskResult.Success)
            {
                LoginHelper.SetNetError();
            }

            UIThread.Invoke(() =>
            {
                if (ChildView != null)
                {
                    ChildView.Close();
                }
                else
                {
                    TryClose();
                }
            });

            if (result != BreakPointTaskResult.Success || !_isDownloading)
            {
                return;
            }
            var backupPath = CurrentQuabevoBackupInfo.FilePath;
            FileHelper.WriteBuRecentlyLog(backupPath, CurrentQuabevoBackupInfo.FileName.Split('_')[1].Replace(@"v", ""), @"1");
            UIThread.Invoke(() =>
            {
                if (MessageDialogView.ShowWarning(SelfView, "导入备份将覆盖当前数据，导入后软件将重新启动，确定导入吗？", MessageDialogButton.OKCancel) == MessageDialogResult.OK)
                {
                    ClassFactory.GetInstance<IShellViewModel>().ReStart(backupPath);
                }
            });
        }
    }
}
