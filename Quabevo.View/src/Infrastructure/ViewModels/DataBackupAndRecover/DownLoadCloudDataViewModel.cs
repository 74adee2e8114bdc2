/*
 * Downloads a cloud backup to local disk as a resumable transfer, with a progress child window.
 * GetCloudBackupInfo has to run before IsServiceAvailable or Download, because it creates the
 * download helper that both use. The helper is wired with ProgressChanged and DownloadComplated as
 * its callbacks, and it also supplies the backup record. Download makes sure the user is logged in
 * and opens the progress view maximized. It then picks a writable target folder and starts the
 * transfer on a worker thread. Closing the child window first pauses the task and asks for
 * confirmation, while CanClose ignores requests while that window is maximized.
 */
using System.Windows.Controls;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Common.Threads;
using Quabevo.Core.WPF.Infrastructure;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Data.Entity;
using System.Windows;
using Quabevo.Core.ViewModelComponent.Special;
using Quabevo.View.Home.Specific;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.View.Infrastructure.Specific;
using Quabevo.Data.Entity.QuabevoInfo;
using Quabevo.View.Interface.Home;
using Quabevo.View.Interface.Infrastructure.DataBackupAndRecover;
using Quabevo.View.Interface.Infrastructure.SpecFunc;
using Quabevo.Special.Theme.Views;
using System;
using System.IO;
using BreakPointDownloadHelper = Quabevo.View.Infrastructure.Specific.BreakPointDownloadHelper;
using LoginStoring = Quabevo.Data.Service.LoginStoring;

namespace Quabevo.View.Infrastructure.ViewModels.DataBackupAndRecover
{
    public partial class DownLoadCloudDataViewModel : DetailViewModel<NotifyEntity>, IDownLoadCloudDataViewModel
    {
        #region 字段和属性

        /// <summary>
        /// Assigned only in GetCloudBackupInfo, and dereferenced without a null check by
        /// IsServiceAvailable, Download and ChildViewPreviewClose.
        /// </summary>
        private BreakPointDownloadHelper _breakPointDownloadHelper;

        private QuabevoBackupInfo _currentQuabevoBackupInfo;

        private IDownLoadingProgressViewModel _dlProgress;

        public override string DisplayName
        {
            get
            {
                return "下载云端数据到本地提醒";
            }
            set
            {
                base.DisplayName = value;
            }
        }

        public QuabevoBackupInfo CurrentQuabevoBackupInfo
        {
            get
            {
                return _currentQuabevoBackupInfo;
            }
            set
            {
                _currentQuabevoBackupInfo = value;
                NotifyOfPropertyChange(() => CurrentQuabevoBackupInfo);
            }
        }

        #endregion

        #region Functions

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            // With no backup record to fetch, loading ends at once by reporting success through
            // the completion callback.
            if (CurrentQuabevoBackupInfo == null)
            {
                DownloadComplated(BreakPointTaskResult.Success);
            }
        }

        public bool GetCloudBackupInfo()
        {
            // Each call replaces the helper, so any callbacks tied to the previous one stop
            // reaching this view model; returns true only when the helper yields a record.
            _breakPointDownloadHelper = new BreakPointDownloadHelper(ProgressChanged, DownloadComplated);
            CurrentQuabevoBackupInfo = _breakPointDownloadHelper.GetCurrentInfo();
            return CurrentQuabevoBackupInfo != null;
        }

        public void SetCloudBackupInfo(QuabevoBackupInfo quabevoBackupInfo)
        {
            CurrentQuabevoBackupInfo = quabevoBackupInfo;
        }

        public bool? IsServiceAvailable()
        {
            return _breakPointDownloadHelper.IsServiceAvailable();
        }

        public void Download()
        {
            // Set before the login check; a cancelled login clears the flag again so later
            // Download calls still work.
            if (_isDownloading) return;
            _isDownloading = true;
            ClassFactory.GetInstance<IShellViewModel>().OpenApp();
            // The dialog appears only when not already logged in; a dialog result other than true
            // aborts and resets the guard flag.
            if (!(LoginStoring.IsLoginSuccess || ViewManager.ShowDialog<ILoginViewModel>().ToBool()))  //没有登录的再弹框登录
            {
                _isDownloading = false;
                return;
            }

            _dlProgress = ClassFactory.GetInstance<IDownLoadingProgressViewModel>();
            ActivateItem(_dlProgress);


            // Being maximized also makes CanClose ignore close requests until the window leaves
            // that state.
            ChildView.WindowState = ChildViewState.Maximized;
            _dlProgress.DisplayNameSetter("下载云端数据到本地");
            WpfTask.ThreadStart(() =>
            {
                AppSetting appSetting = AppSetting.LoadData();
                string autoBackupFolder = appSetting.AutoBackupFolder;
                // An empty folder setting or a failed disk-volume check falls back to the desktop
                // without probing further.
                if (string.IsNullOrEmpty(autoBackupFolder) || !SystemHelper.CheckAutoBackupDiskVolume(52428800)) //自动备份目录不合法
                {
                    _filePathLocal = UrlHelper.DesktopPath;
                }
                else
                {
                    _filePathLocal = autoBackupFolder;
                    try //检查自动备份路径可写性
                    {
                        // Probes writability by creating and deleting a temp file, then opening or
                        // creating the target file itself; any exception along the way falls back
                        // to the desktop.
                        string tmpFileName = _filePathLocal + "\\" + "access";
                        StreamWriter sw = File.CreateText(tmpFileName);
                        sw.WriteLine("acess");
                        sw.Flush();
                        sw.Dispose();
                        File.Delete(tmpFileName);

                        var fs = new FileStream(_filePathLocal + "\\" + CurrentQuabevoBackupInfo.FileName, FileMode.OpenOrCreate, FileAccess.ReadWrite);
                        fs.Dispose();
                    }
                    catch (Exception)
                    {
                        _filePathLocal = UrlHelper.DesktopPath;
                    }
                }
                // Success only means the transfer started (its end comes through DownloadComplated); a
                // download that could not start counts as a network failure and closes the progress
                // window, as the upload does.
                if (BreakPointTaskResult.Error == _breakPointDownloadHelper.StartCloudWork(_filePathLocal, null))
                {
                    LoginHelper.SetNetError();
                    UIThread.Invoke(() =>
                    {
                        if (ChildView != null)
                            ChildView.Close();
                    });
                }
            });
        }

        /// <summary>
        /// Forwards proc unchanged to the progress view, marshalled onto the UI thread because the
        /// helper may report from another thread.
        /// </summary>
        private void ProgressChanged(int proc)
        {
            UIThread.Invoke(() =>
            {
                _dlProgress.ValueChanged(proc);
            });
        }

        #endregion


        #region 基础方法

        public ChildWindow ChildView;

        /// <summary>
        /// Hooks the close guard, so a false return from ChildViewPreviewClose keeps the window
        /// open.
        /// </summary>
        public virtual void ChildViewLoaded(ChildWindow childWindow)
        {
            ChildView = childWindow;
            ChildView.PreviewClose += new System.Func<bool>(ChildViewPreviewClose);
        }

        private string _filePathLocal;

        private bool _isDownloading = false;


        private bool ChildViewPreviewClose()
        {
            // When the helper says the task cannot be cancelled, every close attempt is refused
            // without asking.
            if (!_breakPointDownloadHelper.CanCancel)
            {
                return false;
            }
            // The task is paused before the question; answering Yes returns true and lets the
            // window close with the task cancelled.
            _breakPointDownloadHelper.TaskCancel();
            if (MessageDialogResult.Yes !=
                MessageDialogView.ShowWarning(SelfView, "确定要取消吗？", MessageDialogButton.YesNo))
            {
                // After No the task is resumed; the window closes only when the resume fails, any
                // other result keeps it open.
                var val = _breakPointDownloadHelper.ContinueTask();
                if (BreakPointTaskResult.Error == val)
                {
                    // Logs the failure, flags a network error and closes the view model, then lets
                    // the window close.
                    SoaInvokeHelper.TaskStart(QuabevoLogInfoHelper.Shell_UploadBackupError);
                    LoginHelper.SetNetError();
                    TryClose();
                    return true;
                }
                else
                {
                    return false;
                }
            }
            return true;
        }


        public override void CanClose(Action<bool> callback)
        {
            // When the child window is maximized the callback is never invoked, so the close
            // request stays unanswered.
            if (ChildView == null || (ChildView != null && ChildView.WindowState != ChildViewState.Maximized))
            {
                base.CanClose(callback);
            }
        }


        #endregion

    }
}
