/*
 * Watches for a cloud backup newer than the local data and offers to download it.
 * CheckLastUpdateTime runs one immediate check and, unless a polling loop already exists, starts a
 * background loop that repeats the check every 20 minutes until CheckLastUpdateTimeInner returns
 * true. Two static flags are shared by these tasks: one stops a second loop from starting, the
 * other stops a second dialog from being raised while one is pending.
 */
using System;
using System.Threading;

using Quabevo.Core.Container;
using Quabevo.Core.Common;
using Quabevo.Core.ViewModelComponent.Special;
using Quabevo.Core.WPF.Common.Extensions;
using Quabevo.Core.WPF.Common.Threads;
using Quabevo.View.Infrastructure.Specific;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Data.Service;
using Quabevo.View.Interface.Infrastructure.DataBackupAndRecover;
using Quabevo.View.Home.Specific;
using Quabevo.Core.Infrastructure.Extensions;
using LoginStoring = Quabevo.Data.Service.LoginStoring;

namespace Quabevo.View
{
    public class CloundDataChecker
    {
        /// <summary>
        /// Set when the loop starts and cleared only on the two stop paths of
        /// CheckLastUpdateTimeInner, so later calls do not start another loop.
        /// </summary>
        private static bool _isCloundDataCheckingThreadRun = false;
        private static bool _isCloundDataCheckingWinOpen = false;

        private CloundDataChecker() { }

        public static void CheckLastUpdateTime()
        {
            WpfTask.FactoryStartNew(() => CheckLastUpdateTimeInner());

            if (_isCloundDataCheckingThreadRun)
                return;

            _isCloundDataCheckingThreadRun = true;
            WpfTask.FactoryStartNew(() =>
            {
                do
                {
                    // The loop sleeps first, so its first check comes 20 minutes after the
                    // immediate one.
                    Thread.Sleep(20 * 60 * 1000);
                } while (!CheckLastUpdateTimeInner());
            });
        }

        /// <summary>
        /// Returns true to end polling (not logged in, or no backup info) and false to keep
        /// polling, including after a dialog was shown.
        /// </summary>
        private static bool CheckLastUpdateTimeInner()
        {
            if (!LoginStoring.IsLoginSuccess)
            {
                _isCloundDataCheckingThreadRun = false;
                return true;
            }

            IStatisticCountService statisticCountService = ClassFactory.GetInstance<IStatisticCountService>();
            // Formatting to whole seconds and parsing back drops the fraction, e.g. 10:15:30.789
            // becomes 10:15:30.
            DateTime lastUpdateTime = Convert.ToDateTime(statisticCountService.GetLastUpdateTime().SafelyConvertTo<DateTime>().ToString("yyyy-MM-dd HH:mm:ss"));

            BreakPointDownloadHelper breakPointDownloadTaskHelper = new BreakPointDownloadHelper();
            var quabevoBackupInfo = breakPointDownloadTaskHelper.GetCurrentInfo();
            if (quabevoBackupInfo == null)
            {
                _isCloundDataCheckingThreadRun = false;
                return true;
            }

            DateTime cloudBackupTime = Convert.ToDateTime(quabevoBackupInfo.BackupTime);
            // No dialog when the cloud backup is not newer than the local time, or the local time
            // is at or before a fixed cutoff.
            if (DateTime.Compare(cloudBackupTime, lastUpdateTime) <= 0 || lastUpdateTime <= Convert.ToDateTime("2015-07-07"))
                return false;

            if (_isCloundDataCheckingWinOpen)
                return false;

            _isCloundDataCheckingWinOpen = true;
            IDownLoadCloudDataViewModel downloadViewModel = ClassFactory.GetInstance<IDownLoadCloudDataViewModel>();
            bool isBreak = downloadViewModel.GetCloudBackupInfo();
            if (!isBreak)
            {
                _isCloundDataCheckingWinOpen = false;
                return false;
            }

            BehaviorLogAttribute.Write("云端有新备份数据弹窗");

            // The window flag is cleared on the UI thread after ShowDialog returns.
            UIThread.Invoke(
                () =>
                {
                    ViewManager.ShowDialog(downloadViewModel);
                    _isCloundDataCheckingWinOpen = false;
                });

            return false;
        }
    }
}
