/*
 * Downloads a report package, checks it and installs it so the report can be opened locally, while
 * a progress view is shown in a child window. Download prepares the file paths, starts an
 * asynchronous file download through QuabevoWebClient and starts an AsyncCalculagraph watchdog.
 * Progress events update the progress view and reset the watchdog. The completion event checks the
 * CRC, unzips the package and updates the report record on a worker thread. WebClientCancel stops
 * the transfer and may restart it from scratch. The status field is read and written by the UI
 * thread, the client's events and worker threads.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows;
using Quabevo.Core.Common.Helpers;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.Container;
using Quabevo.Core.ViewModelComponent.Special;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Common.Threads;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.Report;
using Quabevo.Data.Service.Interface;
using Quabevo.Special.Theme.Views;
using Quabevo.View.Interface.Infrastructure.SpecFunc;
using Quabevo.View.Interface.Report.ViewModels;
using Quabevo.View.Report.ViewModels;
using Quabevo.Shell.Interface.ViewModels;

namespace Quabevo.View.Report.Specific
{
    public class ReportDownLoadHelper : IDisposable
    {
        #region Field

        /// <summary>
        /// Supplied by the caller; Download maximizes it to show progress, and it is closed when
        /// the download ends, times out or fails.
        /// </summary>
        readonly ChildWindow _childView;
        readonly Window _selfView;
        readonly ScreenViewModel _viewModel;
        readonly IReportRecordService reportRecordService;
          
        /// <summary>
        /// The report being handled; it is set by each Download call and read later by the
        /// completion handler and by WebClientCancel.
        /// </summary>
        ReportRecord _currentReportRecord;
        IDownLoadingProgressViewModel _dlProgress;
        /// <summary>
        /// Replaced by a new instance for every download or restart; the old instance is disposed
        /// on timeout or cancel.
        /// </summary>
        QuabevoWebClient _webAsyncClient;
 
        /// <summary>
        /// Folder the package is extracted to: the release report path plus the report's Entitle.
        /// </summary>
        string _quabevoDataPathTemp;
        /// <summary>
        /// Temporary archive the download is written to: the release report path plus Entitle plus
        /// ".rar".
        /// </summary>
        string _binFullTempPath;
        /// <summary>
        /// Expected package size in bytes, used only to compute the progress percentage.
        /// </summary>
        long _bytesLength;
        /// <summary>
        /// Decides how the completion handler reacts; a value of 用户取消 makes it ignore the end of a
        /// cancelled transfer.
        /// </summary>
        DownloadStatus _downloadStatus;
        /// <summary>
        /// Created lazily by the first Download call and reused by later calls, so its TimeOver
        /// handler is attached only once.
        /// </summary>
        AsyncCalculagraph _timer;
        #endregion

        #region Constructor

        /// <summary>
        /// Keeps callers from creating an instance without the views and view model it needs.
        /// </summary>
        private ReportDownLoadHelper()
        {
        }

        public ReportDownLoadHelper(Window selfView, ScreenViewModel viewModel, ChildWindow childView)
        {
            _selfView = selfView;
            _viewModel = viewModel;
            _childView = childView;
            // The service is resolved here but is not used anywhere else in this class.
            reportRecordService = ClassFactory.GetInstance<IReportRecordService>();
        }
        #endregion

        #region Properties

        public DownloadStatus DownloadStatus
        {
            get { return _downloadStatus; }
            set { _downloadStatus = value; }
        }
        #endregion

        #region Methods


        /// <summary>
        /// Only the web client is released; the watchdog thread is not stopped here.
        /// </summary>
        public void Dispose()
        {
            if (_webAsyncClient != null)
            {
                _webAsyncClient.Dispose();
            }
        }

        public void Download(object obj)
        {
            // Ignores the call while a package is being installed, so an install in progress is
            // never overwritten.
            if (obj == null || _downloadStatus == DownloadStatus.安装中) return;

            // Accepts either a report view model (its Current record is taken) or a record itself;
            // any other type leaves the record from an earlier call in place.
            if (obj is ReportBaseViewModel)
            {
                var viewmodel = obj as ReportBaseViewModel;
                _currentReportRecord = viewmodel.Current;
            }
            else if (obj is ReportRecord)
            {
                _currentReportRecord = obj as ReportRecord;
            }

            // When the installed client version is older than the version the report needs, the
            // user is offered a browser page to get a newer version, and nothing is downloaded.
            if (!AppVersionHelper.CheckIsNewestVersion(AppVersionHelper.GetVersionInRegist(), _currentReportRecord.ClientVersion))
            {
                var result = MessageDialogView.ShowWarning(_selfView, "当前软件版本过低，无法使用该报表，下载并覆盖安装软件新版本即可使用！", "下载最新版", "");
                if (result == MessageDialogResult.OK)
                {
                    try
                    {
                        // UseShellExecute lets the shell open the URL in the default browser; any
                        // failure to start it is ignored.
                        var _startInfo = new ProcessStartInfo()
                        {
                            UseShellExecute = true,
                            CreateNoWindow = true,
                            FileName = "http://www.vendor.example/caigourj/"
                        };
                        Process.Start(_startInfo);
                    }
                    catch (Exception)
                    {
                    }
                }
                return; 
            }
            #region //记录下载报表动作
            BehaviorLogAttribute.WriteReportBehavior("Download_" + _currentReportRecord.Entitle);
            #endregion

            try
            { 
                #region 准备工作
                //临时文件路径                
                _binFullTempPath = UrlHelper.GetReleaseReportPath();
                // Both paths start from the same base and only differ in the suffix added below.
                _quabevoDataPathTemp = UrlHelper.GetReleaseReportPath();

                _binFullTempPath = _binFullTempPath + _currentReportRecord.Entitle + ".rar";
                _quabevoDataPathTemp += _currentReportRecord.Entitle; 
                try
                { 
                    //删除临时文件及安装文件
                    if (File.Exists(_binFullTempPath)) File.Delete(_binFullTempPath);

                    // An earlier install is detected by its report DLL; if it is present, the DLL
                    // and the whole extraction folder are removed so the new package unpacks into
                    // an empty folder.
                    var dllPath = _quabevoDataPathTemp + @"\Quabevo.View.Report." + _currentReportRecord.Entitle + ".dll";

                    if (File.Exists(dllPath)) // 如果已经下载过，则删除老文件
                    {
                        File.Delete(dllPath);
                        Directory.Delete(_quabevoDataPathTemp, true);                       
                    }
                }
                catch
                {
                    // If the old files cannot be deleted, the user is told and the shell restarts,
                    // and no download starts.
                    MessageDialogView.ShowWarning(_selfView, "系统需要重启后才能安装该报表，立即重启软件。", MessageDialogButton.OK);
                    ClassFactory.GetInstance<IShellViewModel>().ReStart();
                    return;
                }


                _dlProgress = ClassFactory.GetInstance<IDownLoadingProgressViewModel>();
                _viewModel.ActivateItem(_dlProgress);
                _childView.WindowState = ChildViewState.Maximized;

                // Size is multiplied by 1024 to give bytes; for example, a Size of 2048 gives
                // 2,097,152 bytes.
                _bytesLength = _currentReportRecord.Size * 1024;


                _webAsyncClient = new QuabevoWebClient(0);

                // The watchdog is an inactivity timeout: each progress event resets it, so it
                // fires only after 30 seconds with no progress.
                if (_timer == null)
                {
                    _timer = new AsyncCalculagraph { Timeout = 30000 };
                    // Runs on the watchdog's thread, so closing the child window is marshalled to
                    // the UI thread; setting 用户取消 makes the completion event raised by the cancel
                    // a no-op.
                    _timer.TimeOver += () =>
                        {
                            _webAsyncClient.CancelAsync();
                            _webAsyncClient.Dispose();

                            _downloadStatus = DownloadStatus.用户取消;

                            UIThread.Invoke(() => _childView.Close());

                            MessageDialogView.ShowWarning(_selfView, "下载失败，请检查当前网络是否通畅!", MessageDialogButton.OK);
                        };
                }
                _webAsyncClient.DownloadProgressChanged += WebClientDownloadProgressChanged;

                _webAsyncClient.DownloadFileCompleted += WebClientDownloadFileCompleted;

                // Handlers are attached before the download starts, so no early progress or
                // completion event is missed.
                _webAsyncClient.DownloadFileAsync(new Uri(_currentReportRecord.DownLoadAddress), _binFullTempPath);

                _timer.Start();

                // The status is set only after the download has started; if the setup above
                // throws, the catch below sets 下载失败 instead.
                _downloadStatus = DownloadStatus.下载中;
                #endregion
            }
            catch (Exception ex)
            {
                ReportHelper.SendReportError(ex);
                _downloadStatus = DownloadStatus.下载失败;
                MessageDialogView.ShowWarning(_selfView, "抱歉，应用环境中出现异常，建议重试或联系客服人员，客服热线：400-0000-000", MessageDialogButton.OK);
                _childView.Close();
            }
        }


        private void WebClientDownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // Real errors are reported only when the user did not cancel, because a cancel or
            // timeout also ends the transfer.
            if (e.Error != null && _downloadStatus != DownloadStatus.用户取消)
            {
                _downloadStatus = DownloadStatus.下载失败;
                _timer.Stop();
                UIThread.Invoke(() => _childView.Close());
                MessageDialogView.ShowWarning(_selfView, "抱歉，应用环境中出现异常，建议重试或联系客服人员，客服热线：400-0000-000", MessageDialogButton.OK);
                return;
            }
            else
            {
                if (_downloadStatus == DownloadStatus.用户取消)
                {
                    _timer.Stop();
                    return;
                }

                // Checking and unpacking can be slow, so they run on a worker thread; UI work
                // inside is sent back through UIThread.Invoke.
                WpfTask.ThreadStart(() =>
                    {
                        try
                        {
                            // Set first so that a new Download call returns at once while
                            // installing.
                            _downloadStatus = DownloadStatus.安装中;
                            _timer.Stop();
                            UIThread.Invoke(() => _childView.Close());

                            byte[] buffer;
                            int resultNumber = 0;
                            // The whole archive is read into memory to compute its checksum;
                            // fs.Length is cast to int, so this assumes a package under 2 GB.
                            using (FileStream fs = new FileStream(_binFullTempPath, FileMode.Open, FileAccess.Read))
                            {
                                buffer = new byte[fs.Length];
                                fs.Read(buffer, 0, (int)fs.Length);
                            }
                            resultNumber = CRC.GetKey(buffer);

                            // The record stores its checksum as text, so the computed number is
                            // compared in its decimal string form; a mismatch throws and goes to
                            // the failure path.
                            if (_currentReportRecord != null && _currentReportRecord.CRCCode == resultNumber.ToString())
                            {
                                // The record is marked as downloaded and not deleted only after a
                                // successful unzip.
                                FileHelper.UnzipFile(_binFullTempPath, _quabevoDataPathTemp, null, true);
                                ReportHelper.UpdateReportRecord(_currentReportRecord.Entitle, _currentReportRecord,
                                    (currentReportRecord =>
                                        {
                                            currentReportRecord.IsDownloaded = true;
                                            currentReportRecord.IsDeleted = false; //下载完成默认置删除为假
                                        }));
                            }
                            else
                                throw new Exception("CrcException");
                            _downloadStatus = DownloadStatus.已下载;

                            MessageDialogView.ShowSuccess(_selfView, "安装成功，快体验一下吧！", null);
                        }
                        catch (Exception ex)
                        {
                            ReportHelper.SendReportError(ex);
                            _downloadStatus = DownloadStatus.下载失败;
                            MessageDialogView.ShowWarning(_selfView, "抱歉，应用环境中出现异常，建议重试或联系客服人员，客服热线：400-0000-000", MessageDialogButton.OK);
                            return;
                        }

                        //刷新本地报表
                        UIThread.Invoke(() =>
                            {
                                // Runs only after a successful install, because the catch above
                                // returns; the local report list is refreshed before the new
                                // report is opened.
                                ClassFactory.GetInstance<IHomeReportManagerViewModel>().RefreshLocalReport();

                                ReportHelper.OpenReport(_currentReportRecord, _selfView, null);
                            });
                    });
            }
        }

        private void WebClientDownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            var percent = 0;
            // Worked example: with 1,048,576 of 2,097,152 bytes received the result is 50; a zero
            // expected size keeps the value at 0, and values above 100 are clamped below.
            if (_bytesLength != 0) percent = (int)(e.BytesReceived * 100 / _bytesLength);

            // Each progress event restarts the 30 second inactivity window.
            _timer.Reset();

            UIThread.Invoke(() => _dlProgress.ValueChanged(percent > 100 ? 100 : percent));
        }


        /// <summary>
        /// Stops the transfer before asking the user; declining the prompt restarts the download
        /// from the beginning instead of resuming it.
        /// </summary>
        public void WebClientCancel()
        {
            _webAsyncClient.CancelAsync();
            _webAsyncClient.Dispose();
            _timer.Stop();

            // Set before the dialog so that the completion event caused by CancelAsync takes the
            // cancelled path.
            _downloadStatus = DownloadStatus.用户取消;

            // A Cancel answer means the user does not want to abort, so the download is started
            // again; on OK nothing more happens here.
            if (MessageDialogResult.Cancel == MessageDialogView.ShowWarning(_selfView, "确认要取消吗？", MessageDialogButton.OKCancel))
            {
                WpfTask.ThreadStart(() =>
                    {
                        // Waits 50 ms so the dialog can close first.
                        Thread.Sleep(50); //延时50毫秒，等对话框关闭

                        UIThread.Invoke(
                            () =>
                                {
                                    _dlProgress = ClassFactory.GetInstance<IDownLoadingProgressViewModel>();
                                    _viewModel.ActivateItem(_dlProgress);
                                    _childView.WindowState = ChildViewState.Maximized;
                                });

                        // The partial file from the aborted transfer is removed so the new
                        // download starts from empty.
                        if (File.Exists(_binFullTempPath)) //如果文件已经存在则要删除
                            File.Delete(_binFullTempPath);

                        _webAsyncClient = new QuabevoWebClient(0);

                        _webAsyncClient.DownloadProgressChanged += WebClientDownloadProgressChanged;

                        _webAsyncClient.DownloadFileCompleted += WebClientDownloadFileCompleted;

                        _webAsyncClient.DownloadFileAsync(new Uri(_currentReportRecord.DownLoadAddress), _binFullTempPath);

                        _downloadStatus = DownloadStatus.下载中;

                    });
            }
        }

        #endregion


        #region Nested type: AsyncCalculagraph

        /// <summary>
        ///     异步倒计时器
        /// </summary>
        public class AsyncCalculagraph : IDisposable
        {
            #region Field

            private bool _hasStarted;

            private DateTime _startTime;

            /// <summary>
            /// The default of 30 seconds is used until Timeout is set.
            /// </summary>
            private TimeSpan _timeout = new TimeSpan(0, 0, 30);

            #endregion

            //执行时间到期事件
            public Action TimeOver;

            /// <summary>
            /// The built-in handler is attached first, so OnTimeOver stops the timer before
            /// handlers added later run.
            /// </summary>
            public AsyncCalculagraph()
            {
                TimeOver += OnTimeOver;
            }

            #region Properties

            /// <summary>
            /// Set in milliseconds but read back in seconds; for example, setting 30000 gives
            /// 30000/1000 = 30 seconds, and reading it returns 30. Zero or negative values are
            /// ignored.
            /// </summary>
            public int Timeout
            {
                get { return _timeout.Seconds; }
                set
                {
                    if (value <= 0)
                        return;
                    _timeout = new TimeSpan(0, 0, value/1000);
                }
            }

            public bool HasStarted
            {
                get { return _hasStarted; }
            }

            #endregion

            #region IDisposable Members

            /// <summary>
            /// Clearing TimeOver before Stop means no handler can fire while the loop ends.
            /// </summary>
            public void Dispose()
            {
                TimeOver = null;
                Stop();
            }

            #endregion

            public virtual void OnTimeOver()
            {
                Stop();
            }

            /// <summary>
            /// Resets the start time before setting the flag so the new loop does not measure from
            /// an older start time.
            /// </summary>
            public void Start()
            {
                Reset();
                _hasStarted = true;
                WpfTask.ThreadStart(WaitCall);
            }

            public void Reset()
            {
                _startTime = DateTime.Now;
            }

            public void Stop()
            {
                _hasStarted = false;
            }

            private bool CheckTimeout()
            {
                // Compares the Seconds part of the elapsed time with Timeout.
                return (DateTime.Now - _startTime).Seconds >= Timeout;
            }

            /// <summary>
            /// Polls once a second while started; after TimeOver fires, OnTimeOver clears the flag
            /// so the loop exits. An exception from a handler also stops the timer.
            /// </summary>
            private void WaitCall()
            {
                try
                {
                    while (_hasStarted)
                    {
                        if (CheckTimeout())
                        {
                            if (TimeOver != null)
                            {
                                TimeOver();
                            }
                        }
                        else
                        {
                            Thread.Sleep(1000);
                        }
                    }
                }
                catch (Exception)
                {
                    Stop();
                }
            }
        }

        #endregion
    }
}
