/*
 * Backs up the local data folder to cloud storage. GetCloudBackupInfo has to run first: it creates
 * the upload helper that IsServiceAvailable, Upload and ChildViewPreviewClose rely on, and it
 * loads the current backup info. Upload checks the login, stamps PROD_INFO and asks for
 * confirmation. It then shows a maximized progress child window, and on a worker thread it copies
 * the data folder, removes the database password from the copy, zips it, checks the size and
 * uploads. Progress and results come back through the ProgressChanged and UploadComplated
 * callbacks, and ChildViewLoaded must supply ChildView before Upload runs.
 */
using System;
using System.IO;
using System.Linq.Expressions;
using Quabevo.Core.Common.Helpers;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Core.ViewModelComponent;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent.Special;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Common.Threads;
using Quabevo.Core.WPF.Infrastructure;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Data.Entity.QuabevoInfo;
using Quabevo.Data.Service;
using Quabevo.Special.Theme.Views;
using Quabevo.View.Home.Specific;
using Quabevo.View.Infrastructure.Specific;
using Quabevo.View.Interface.Home;
using Quabevo.View.Interface.Infrastructure.DataBackupAndRecover;
using Quabevo.View.Interface.Infrastructure.SpecFunc;
using Quabevo.Shell.Interface.ViewModels;
using LoginStoring = Quabevo.Data.Service.LoginStoring;
using BreakPointDownloadHelper = Quabevo.View.Infrastructure.Specific.BreakPointDownloadHelper;

namespace Quabevo.View.Infrastructure.ViewModels.DataBackupAndRecover
{
    /// <summary>
    ///     备份数据到云端
    /// </summary>
    public partial class UpLoadLocalDataViewModel : DetailViewModel<Data.Entity.NotifyEntity>, IUpLoadLocalDataViewModel
    {
        /// <summary>
        /// Set by ChildViewLoaded. When it is maximized, CanClose treats an upload as running.
        /// </summary>
        public ChildWindow ChildView;
        private BreakPointUploadHelper _breakPointUploadHelper;
        private bool _canUpload;
        private QuabevoBackupInfo _currentQuabevoBackupInfo;
        private IDownLoadingProgressViewModel _dlProgress;
        private string _tempDirPath;
        /// <summary>
        /// A one-shot flag: CanClose clears it after honoring it once.
        /// </summary>
        protected bool ForceClose;

        public string Remarks
        {
            // A null remark falls back to a default text that names the computer; an empty string
            // is returned as it is.
            get { return CurrentQuabevoBackupInfo.Remarks ?? string.Format("在电脑“{0}”上备份。", SysHelper.ComputerName); }
            set
            {
                if (CurrentQuabevoBackupInfo == null)
                {
                    return;
                }
                CurrentQuabevoBackupInfo.Remarks = value;
                // Worked cases: assigning "" gives "", so CanUpload becomes false; assigning null
                // makes the getter return the default text, so CanUpload becomes true.
                CanUpload = Remarks.IsNotNullOrEmpty();
                NotifyOfPropertyChange(() => Remarks);
            }
        }

        public bool CanUpload
        {
            get { return _canUpload; }
            set
            {
                _canUpload = value;
                NotifyOfPropertyChange(() => CanUpload);
            }
        }

        public QuabevoBackupInfo CurrentQuabevoBackupInfo
        {
            get { return _currentQuabevoBackupInfo; }
            set
            {
                _currentQuabevoBackupInfo = value;
                NotifyOfPropertyChange(() => CurrentQuabevoBackupInfo);
            }
        }

        public override string DisplayName
        {
            get { return "备份本地数据至云端"; }
            set
            {
                base.DisplayName = value;
            }
        }

        public bool GetCloudBackupInfo()
        {
            _breakPointUploadHelper = new BreakPointUploadHelper(ProgressChanged, UploadComplated);

            CurrentQuabevoBackupInfo = _breakPointUploadHelper.GetCurrentInfo();

            if (CurrentQuabevoBackupInfo == null)
            {
                return false;
            }

            // Going through the setter recomputes CanUpload from the loaded remark.
            Remarks = CurrentQuabevoBackupInfo.Remarks;

            return true;
        }

        public bool? IsServiceAvailable()
        {
            // Works only after GetCloudBackupInfo has created the helper.
            return _breakPointUploadHelper.IsServiceAvailable();
        }

        public override void CanClose(Action<bool> callback)
        {
            if (ForceClose)
            {
                base.CanClose(callback);
                ForceClose = false;
                return;
            }
            // While the child window is maximized, the callback is never invoked, so the close
            // request stays unanswered.
            if (ChildView == null || (ChildView != null && ChildView.WindowState != ChildViewState.Maximize))
            {
                base.CanClose(callback);
            }
        }

        #region 方法


        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            if (CurrentQuabevoBackupInfo == null)
            {
                // With no backup info, loading the view reports the task as failed instead of
                // showing the form.
                UploadComplated(BreakPointTaskResult.Error);
                return;
            }
            // Clearing the stored remark first makes the Remarks getter show the default text,
            // which also enables CanUpload.
            CurrentQuabevoBackupInfo.Remarks = null;
            Remarks = null;
            NotifyOfPropertyChange(() => CurrentQuabevoBackupInfo);
        }

        public virtual void Upload()
        {
            if (IsLoginFailed())
            {
                return;
            }

            // Dereferences CurrentQuabevoBackupInfo before the null check below, so that fallback
            // only runs when this line did not already throw.
            CurrentQuabevoBackupInfo.Remarks = Remarks;

            // The same timestamp is used in the SQL update and in the upload file name.
            var now = DateTime.Now;
            // Stamps the newest PROD_INFO row (the one with the highest id) before the data folder
            // is copied, so the backup carries this time. This happens even if the user cancels at
            // the prompt below.
            SqliteHelper.Update(new[]
                {
                    string.Format("update PROD_INFO set UpdatedTime=datetime('{0}') WHERE id =(select max(id) from PROD_INFO)", now.ToString("yyyy-MM-dd HH:mm:ss"))
                });

            if (CurrentQuabevoBackupInfo == null)
            {
                _breakPointUploadHelper = new BreakPointUploadHelper(ProgressChanged, UploadComplated);

                CurrentQuabevoBackupInfo = _breakPointUploadHelper.GetCurrentInfo();

                if (CurrentQuabevoBackupInfo == null)
                {
                    UploadComplated(BreakPointTaskResult.Error);
                    return;
                }
            }

            if (IsCancelUpload())
            {
                return;
            }

            #region 输出日志

            var mixParamService = ClassFactory.GetInstance<IMixParamService>();
            mixParamService.GetDbGuid();

            SoaInvokeHelper.TaskStart(QuabevoLogInfoHelper.Shell_UploadBackupStart);
            #endregion

            #region 获取ViewModel

            _dlProgress = ClassFactory.GetInstance<IDownLoadingProgressViewModel>();
            ActivateItem(_dlProgress);
            // Maximizing the child window is what makes CanClose refuse to close while the upload
            // runs.
            ChildView.WindowState = ChildViewState.Maximize;

            _dlProgress.DisplayNameSetter("备份本地数据至云端");

            #endregion

            // Everything below runs off the UI thread; UI work is sent back through
            // UIThread.Invoke.
            WpfTask.ThreadStart(() =>
                {
                    // Any error here is swallowed, so a failed pre-download does not stop the
                    // upload.
                    DownloadBeforeUpload();

                    var versionNumber = RegistryHelper.RegistryInfo.Version;

                    // The name follows abizdb_v{version}_{yyyyMMdd}_{HHmmss}.db, built from the
                    // shared timestamp.
                    var uploadFileName = string.Format("abizdb_v{0}_{1}_{2}.db", versionNumber, now.ToString("yyyyMMdd"), now.ToString("HHmmss"));
                    // Each run gets its own GUID temp folder. The data copy goes into a GUID
                    // subfolder and the zip sits beside it, so the archive is never inside the
                    // folder being zipped.
                    _tempDirPath = Path.Combine(UrlHelper.TempDocumentPath, Guid.NewGuid().ToString());
                    var tempQuabevoDataPath = string.Format(@"{0}\\{1}", _tempDirPath, Guid.NewGuid());
                    var filePath = string.Format(@"{0}\{1}", _tempDirPath, uploadFileName);
                    var isDbNullPwdFSuccess = true;
                    _breakPointUploadHelper.StartTaskCannotCanel(_ =>
                        {
                            try
                            {
                                #region 压缩文件 tempQuabevoDataPath

                                FileHelper.CopyDirectory(FileHelper.QuabevoDataPath, tempQuabevoDataPath);

                                // An empty DBVersion_<version> marker file is created in the copy
                                // if it is not there already.
                                var dbVersionPath = string.Format(@"{0}\{1}{2}", tempQuabevoDataPath, "DBVersion_", versionNumber);
                                var dbPath = Path.Combine(tempQuabevoDataPath, "Quabevo.db3");
                                var tempDbPath = tempQuabevoDataPath + @"\Quabevo_SD.db3";
                                if (!File.Exists(dbVersionPath))
                                {
                                    var fs1 = File.Create(dbVersionPath);
                                    fs1.Close();
                                }

                                // Any Quabevo_SD.db3 is removed from the copy so it is not
                                // archived.
                                if (File.Exists(tempDbPath))
                                {
                                    File.Delete(tempDbPath);
                                }
                                // The password is removed only from the copied Quabevo.db3. On
                                // failure, the flag is set and the thrown exception goes to the
                                // first catch.
                                if (!SqliteHelper.NullDbPassWord(dbPath))
                                {
                                    isDbNullPwdFSuccess = false;
                                    throw new UnauthorizedAccessException("数据库解密失败！");
                                }
                                // The archive is written to filePath with a fixed password
                                // argument.
                                FileHelper.Zip(tempQuabevoDataPath, filePath, "quabevo");

                                #endregion
                            }
                            catch (UnauthorizedAccessException exx)
                            {
                                _breakPointUploadHelper.SendErrorLog(exx);

                                // Decryption failure ends the task as failed; the flag also
                                // stops the upload below.
                                UploadComplated(BreakPointTaskResult.Error);
                            }
                            catch (Exception ex)
                            {
                                _breakPointUploadHelper.SendErrorLog(ex);

                                UploadComplated(BreakPointTaskResult.Error);
                            }
                        });

                    // With no zip or a failed decryption, the thread ends here; the catch blocks
                    // have already reported the error.
                    if (!File.Exists(filePath) || !isDbNullPwdFSuccess)
                    {
                        return;
                    }

                    //备份文件不得大于20971520字节(20M)
                    var fileInfo = new FileInfo(filePath);
                    // An archive over the limit is not uploaded: the user is warned, and the child
                    // window is closed on the UI thread.
                    if (fileInfo.Length > 20971520)
                    {
                        BehaviorLogAttribute.Write("云端备份时文件大小超过上限");

                        MessageDialogView.ShowWarning(SelfView, "备份失败！备份文件容量超过上限。", MessageDialogButton.OK);
                        //取消子窗体的数据提交
                        UIThread.Invoke(() =>
                            {
                                if (ChildView != null)
                                {
                                    ChildView.Close();
                                }
                            });
                        return;
                    }
                    // On Error, the failure is logged, the network error is flagged and the child
                    // window is closed. On Cancel, the event is only logged. Any other result
                    // needs no action here.
                    var dblUploadComplateEvent = _breakPointUploadHelper.StartCloudWork(filePath, uploadFileName);

                    if (BreakPointTaskResult.Error == dblUploadComplateEvent)
                    {
                        SoaInvokeHelper.TaskStart(QuabevoLogInfoHelper.Shell_UploadBackupError);

                        LoginHelper.SetNetError();

                        //取消子窗体的数据提交
                        UIThread.Invoke(() =>
                        {
                            if (ChildView != null)
                            {
                                ChildView.Close();
                            }
                        });
                    }
                    else if (BreakPointTaskResult.Cancel == dblUploadComplateEvent)
                    {
                        SoaInvokeHelper.TaskStart(QuabevoLogInfoHelper.Shell_UploadBackupCancel);
                    }
                });
        }

        /// <summary>
        ///     当登陆失败时,返回True
        /// </summary>
        /// <returns></returns>
        protected virtual bool IsLoginFailed()
        {
            // Returns true only when the user is not logged in and the login dialog does not
            // return true.
            if (!LoginStoring.IsLoginSuccess && !ViewManager.ShowDialog<ILoginViewModel>().ToBool())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        ///     如果取消上传数据,返回 True
        /// </summary>
        /// <returns></returns>
        protected virtual bool IsCancelUpload()
        {
            // The prompt appears only when FileName differs from string.Empty, a null FileName
            // included; otherwise the upload goes ahead without asking.
            if (CurrentQuabevoBackupInfo.FileName != string.Empty
                &&
                MessageDialogResult.Cancel
                == MessageDialogView.ShowWarning(SelfView, "确定要备份到云端吗？备份成功后，云端及APP数据会被全部覆盖！", MessageDialogButton.OKCancel))
            {
                return true;
            }

            return false;
        }

        #endregion

        /// <summary>
        ///     进度变更
        /// </summary>
        /// <param name="proc"></param>
        private void ProgressChanged(int proc)
        {
            // Progress is reported from the worker thread, so it is sent to the UI thread before
            // updating the view model set in Upload.
            UIThread.Invoke(() => _dlProgress.ValueChanged(proc));
        }

        /// <summary>
        ///     下载云端最新备份数据到本地自动备份目录
        /// </summary>
        /// <returns></returns>
        private static void DownloadBeforeUpload()
        {
            try
            {
                // Fetches the latest cloud backup info and downloads that file synchronously into
                // the auto-backup folder before the upload replaces it.
                var tempBackupFolder = SystemHelper.GetAutoBackupFolder();
                var breakPointDownFile = new BreakPointDownloadHelper(null, null);
                var lastQuabevoBackupInfo = breakPointDownFile.GetCurrentInfo();
                breakPointDownFile.DownLoadDataSync(tempBackupFolder, lastQuabevoBackupInfo.FileName);
            }
            catch
            {
            }
        }


        /// <summary>
        ///     绑定ChildView窗体
        /// </summary>
        /// <param name="childWindow"></param>
        public virtual void ChildViewLoaded(ChildWindow childWindow)
        {
            // Each call adds another PreviewClose handler.
            ChildView = childWindow;
            ChildView.PreviewClose += ChildViewPreviewClose;
        }

        /// <summary>
        ///     替换原有逻辑
        /// </summary>
        /// <returns></returns>
        private bool ChildViewPreviewClose()
        {
            // Returns false without prompting when the helper reports that the task cannot be
            // cancelled.
            if (!_breakPointUploadHelper.CanCancel)
            {
                return false;
            }

            // Pauses the task before asking the user. If the user declines, ContinueTask resumes
            // it, and an Error result is logged and closes the view.
            _breakPointUploadHelper.TaskCancel();

            if (MessageDialogResult.Cancel == MessageDialogView.ShowWarning(SelfView, "确定要取消吗？", MessageDialogButton.OKCancel))
            {
                var breakPointTaskResult = _breakPointUploadHelper.ContinueTask();
                if (BreakPointTaskResult.Error == breakPointTaskResult)
                {
                    SoaInvokeHelper.TaskStart(QuabevoLogInfoHelper.Shell_UploadBackupError);

                    LoginHelper.SetNetError();
                    TryClose();
                    return true;
                }
                return false;
            }

            // When the user confirms the cancel, this hook closes the parent; it does nothing
            // here, and the simple variant overrides it.
            ForceCloseParentWindow();

            return true;
        }

        protected virtual void ForceCloseParentWindow()
        {
        }
    }
}
