using Quabevo.Core.WPF.Common.Threads;
using Quabevo.Data.Entity.QuabevoInfo;

namespace Quabevo.View.Infrastructure.ViewModels.DataBackupAndRecover
{
    public partial class DownLoadCloudDataViewModel
    {
        /// <summary>
        /// End of the download task, called by the download helper on its worker thread and by
        /// this view model when there is nothing to download. A failed run counts as a network
        /// failure for the login state; a cancel was already settled by the close question, so
        /// only the other results close the progress window, or the dialog itself when no
        /// download was started.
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
        }
    }
}
