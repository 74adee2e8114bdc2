using System;
using System.IO;
using Quabevo.Core.WPF.Common.Threads;
using Quabevo.Data.Entity.QuabevoInfo;

namespace Quabevo.View.Infrastructure.ViewModels.DataBackupAndRecover
{
    public partial class UpLoadLocalDataViewModel
    {
        /// <summary>
        /// End of the backup task, called by the upload helper on its worker thread and by this
        /// view model. The temporary copy is removed; a failed run counts as a network failure for
        /// the login state. A cancel was already settled by the close question, so only the other
        /// results close the progress window, or the dialog itself when no upload was started.
        /// </summary>
        private void UploadComplated(BreakPointTaskResult result)
        {
            if (!string.IsNullOrEmpty(_tempDirPath) && Directory.Exists(_tempDirPath))
            {
                try
                {
                    Directory.Delete(_tempDirPath, true);
                }
                catch (IOException)
                {
                }
                catch (UnauthorizedAccessException)
                {
                }
            }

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
        }
    }
}
