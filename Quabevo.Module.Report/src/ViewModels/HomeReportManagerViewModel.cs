/*
 * Drives the report center screen. On start it merges the cloud report list into the local report
 * records when a network is available, then groups the non-deleted records into four tabs by
 * report type, plus a list of common reports. Downloading a report fetches an archive for that
 * report, checks its CRC against the record, unpacks it into a folder named after the record's
 * Entitle, marks the record downloaded and asks the report builder to load it. Download, the web
 * client event handlers, cancel and the child-window close handler all share the current record,
 * the temp paths, _downloadStatus, _webClient and _dlProgress. They also use _childView, which
 * ChildViewLoaded sets.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading;

using NHibernate.Linq;

using System.Collections;
using System.Windows;
using System.Windows.Controls;

using Microsoft.Win32;
using Caliburn.Micro;

using Quabevo.Core.WPF.Common.Threads;
using Quabevo.Core.Common.Helpers;
using Quabevo.Core.NH;
using Quabevo.Core.Common.Base;
using Quabevo.Core.Container;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.ViewModelComponent.Base;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.ViewModelComponent.Special;
using Quabevo.Core.Infrastructure;
using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Domain.Common;
using Quabevo.Domain.Infrastructure;
using Quabevo.Domain.Modules.Report;
using Quabevo.Domain.Modules.QuabevoInfo;
using Quabevo.Module.Home.Specific;
using Quabevo.Module.Interface.Report.ViewModels;
using Quabevo.Module.Interface.Report.Repositories.Report;
using Quabevo.Module.Report.Specific;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Special.Theme.Helpers;
using Quabevo.Special.Theme.Views;
using Quabevo.Special.Theme;
using Quabevo.Core.WPF.Infrastructure;
using Quabevo.Core.WPF.Infrastructure.Controls;

namespace Quabevo.Module.Report.ViewModels
{
    /// <summary>
    /// 报表中心ViewModel
    /// </summary>
    partial class HomeReportManagerViewModel : ListManagerViewModel<ReportRecord>, IHomeReportManagerViewModel
    {

        #region 属性

        /// <summary>
        /// 报表Region
        /// </summary>
        public override IContainerManagerViewModel ContainerViewModel { get { return IocApp.Get<IContainerReportManagerViewModel>(); } }

        /// <summary>
        /// Only ever set to the purchase aggregate tab in InitReports. NextBtnEnabled and
        /// PreBtnEnabled read it and return false while it is null.
        /// </summary>
        private ReportBaseViewModel _currentTab;

        #region WebClient

        /// <summary>
        /// Replaced with a new client for each download and for each restart after a declined
        /// cancel, and both handlers are attached to every new client.
        /// </summary>
        QuabevoWebClient _webClient;
        /// <summary>
        /// 当前报表记录
        /// </summary>
        ReportRecord _currentReportRecord;
        /// <summary>
        /// 下载进度视图模型
        /// </summary>
        IDownLoadingProgressViewModel _dlProgress;
        /// <summary>
        /// 临时资源文件路径
        /// </summary>
        string _binFullTempPath;
        /// <summary>
        /// 临时资源文件夹路径
        /// </summary>
        string _quabevoDataPathTemp;
        /// <summary>
        /// 下载状态
        /// </summary>
        DownloadStatus _downloadStatus;
        /// <summary>
        /// 文件长度（字节）
        /// </summary>
        long _bytesLength;

        #endregion WebClient
        /// <summary>
        /// 弹窗-新建
        /// </summary>
        protected ChildWindow _childView;

        /// <summary>
        /// 采购统计汇总表
        /// </summary>
        public ReportBaseViewModel PurchaseAggregatReport { get; private set; }
        /// <summary>
        /// 采购流水明细表
        /// </summary>
        public ReportBaseViewModel PurchaseDetailReport { get; private set; }
        /// <summary>
        /// 采购追踪表
        /// </summary>
        public ReportBaseViewModel PurchaseTraceReport { get; private set; }
        /// <summary>
        /// 主题分析表
        /// </summary>
        public ReportBaseViewModel ThemeReport { get; private set; }
        /// <summary>
        /// 常用报表
        /// </summary>
        public IList<ReportRecord> CommonReports { get; private set; }

        /// <summary>
        /// Reads the settings file again on every get.
        /// </summary>
        public bool IsShowNewReportGuideKnown
        {
            get 
            {
                var appSetting = AppSetting.LoadData(UnitOfWork.AppSettingPath);
                // Returns true while the stored NewReportGuideKnown flag is false.
                return appSetting.NewReportGuideKnown == false;
            }
        }

        #endregion 属性      
             

        /// <summary>
        /// OnInitialize and InitLocalReport later replace this repository with one resolved from
        /// the container.
        /// </summary>
        public HomeReportManagerViewModel(IReportRecordRepository repository)
        {
            _repository = repository;
        }

        #region Methods

        /// <summary>
        /// 初始化报表
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();
            // With no network the cloud sync is skipped and the tabs are built from local records
            // only.
            if (!NetworkInterface.GetIsNetworkAvailable() )
            {
                InitReports();
                return;
            }
            // Resolves the repository from the container, replacing the instance given to the
            // constructor.
            _repository = IocApp.Get<IReportRecordRepository>();
            var reportsLocal = _repository.QueryAll<ReportRecord>().List();
            // Local records are copied into request items so that the service can answer for the
            // reports the client already has.
            var reportTags = reportsLocal.Select(x=>QuabevoReportInfo.Copy(x)).ToList();
            IList<QuabevoReportInfoResult> reportCloudInfos = null;
            // The first delegate fetches the cloud list while the loading message shows. The
            // second runs afterwards, saves the results and always rebuilds the tabs, even when
            // the fetch returned null or an empty list.
            IocApp.Get<IShellViewModel>().Loading(
                "正在努力加载中，请稍候...",
                () =>
                {
                    reportCloudInfos = SOAHelper.GetReportList<List<QuabevoReportInfo>, List<QuabevoReportInfoResult>>(reportTags);
                    return true;
                },//执行方法
                () =>
                {
                    //刷新报表列表
                    if (reportCloudInfos != null && reportCloudInfos.Count > 0)
                    {
                        // All records are saved without an immediate commit inside one transaction
                        // scope, and the session is flushed once at the end.
                        UnitTransactionScope.BeginRequiredScope(() =>
                        {
                        foreach (var reportCloudInfo in reportCloudInfos)
                        {
                            /**********************报表可能无法下载 排除脏数据，没有文件名的报表**********************/
                            if (!(reportCloudInfo.FileName).IsNullOrEmpty())
                            {
                                // Matches a local record whose Entitle is the cloud file name
                                // without its extension, so "PurchaseProdAggregate.rar" matches
                                // Entitle "PurchaseProdAggregate". With no match a new, unsaved
                                // record is used.
                                var repRecord = reportsLocal.FirstOrDefault(x => x.Entitle == reportCloudInfo.FileName.Remove(reportCloudInfo.FileName.LastIndexOf("."))) ?? new ReportRecord();

                                //报表为上架状态
                                if (reportCloudInfo.ReportStatus == (int)ReportStatus.Normal || repRecord.Entitle != null)
                                {
                                    /************************将报表赋值给本地对象*********************/
                                    repRecord.CopyFrom(reportCloudInfo);
                                    /************************将单条报表对象保存*********************/
                                    _repository.Save(repRecord, false);
                                }
                            }
                              
                        };
                        _repository.Session.Flush();
                        });                      
                    }
                    //初始化报表
                    InitReports();
                }//执行完回调方法  
            );          
        }

        /// <summary>
        /// Returns only records not flagged as deleted.
        /// </summary>
        private IList<ReportRecord> InitLocalReport()
        {
            _repository = IocApp.Get<IReportRecordRepository>();
            var reports = _repository.Query<ReportRecord>(p => !p.IsDeleted).List();
            foreach (var item in reports)
            {
                // Reports listed as undeletable get SortNum 9999, so the descending sort in
                // InitReports puts them ahead of any record with a lower SortNum.
                if (ReportHelper.ReportCannotDeleted.Contains(item.Entitle))
                {
                    item.SortNum = 9999;
                }
            }
            return reports;
        }

        private void InitReports()
        {
            // The four tab blocks below repeat one pattern. Each filters by ReportType, sorts by
            // SortNum descending and then by Id, and picks the first record not yet downloaded as
            // Current. A tab whose reports are all downloaded keeps Current null.
            IList<ReportRecord> list = InitLocalReport();
            //---------------------------设置推荐报表-----------------
            SetRecordRecommended(list);
            //---------------------------采购统计汇总表-----------------    
            PurchaseAggregatReport = new ReportBaseViewModel()
            {
                TabTitle = "采购统计汇总表",

                CollapsedReports = list.Where(tr => tr.ReportType == "采购统计汇总表").OrderByDescending(tr => tr.SortNum).ThenBy(tr => tr.Id).ToList()
            };
            PurchaseAggregatReport.Current = PurchaseAggregatReport.CollapsedReports.FirstOrDefault(tr => !tr.IsDownloaded);
            if (PurchaseAggregatReport.Current != null)
            {
                OpenCurrentUndownloadedReport(PurchaseAggregatReport.Current);
            }
            // The tab used by the next and previous button states.
            _currentTab = PurchaseAggregatReport;
            //---------------------------采购流水明细表-----------------    
            PurchaseDetailReport = new ReportBaseViewModel()
            {
                TabTitle = "采购流水明细表",
                CollapsedReports = list.Where(tr => tr.ReportType == "采购流水明细表").OrderByDescending(tr => tr.SortNum).ThenBy(tr => tr.Id).ToList()
            };
            PurchaseDetailReport.Current = PurchaseDetailReport.CollapsedReports.FirstOrDefault(tr => !tr.IsDownloaded);
            if (PurchaseDetailReport.Current != null)
            {
                OpenCurrentUndownloadedReport(PurchaseDetailReport.Current);
            }

            //---------------------------采购追踪表-----------------    
            PurchaseTraceReport = new ReportBaseViewModel()
            {
                TabTitle = "采购追踪表",

                CollapsedReports = list.Where(tr => tr.ReportType == "采购追踪表").OrderByDescending(tr => tr.SortNum).ThenBy(tr => tr.Id).ToList()
            };
            PurchaseTraceReport.Current = PurchaseTraceReport.CollapsedReports.FirstOrDefault(tr => !tr.IsDownloaded);
            if (PurchaseTraceReport.Current != null)
            {
                OpenCurrentUndownloadedReport(PurchaseTraceReport.Current);
            }

            //---------------------------主题分析表-----------------    
            ThemeReport = new ReportBaseViewModel()
            {
                TabTitle = "主题分析表",

                CollapsedReports = list.Where(tr => tr.ReportType == "主题分析表").OrderByDescending(tr => tr.SortNum).ThenBy(tr => tr.Id).ToList()
            };
            ThemeReport.Current = ThemeReport.CollapsedReports.FirstOrDefault(tr => !tr.IsDownloaded);
            if (ThemeReport.Current != null)
            {
                OpenCurrentUndownloadedReport(ThemeReport.Current);
            }
            //----常用报表面板------
            CommonReports = list.Where(tr => tr.IsCommon).OrderByDescending(x=>x.UpdatedTime).ToList();
        }

        /// <summary>
        /// 设置推荐报表
        /// </summary>
        /// <param name="list"></param>
        private void SetRecordRecommended(IEnumerable<ReportRecord> list)
        {
            // Only ever sets the flag to true. A record outside these five Entitle values keeps
            // whatever IsRecommended value it already had.
            list.Foreach(x =>
            {
                if (x.Entitle == "SupplyProdJournalAccount" || x.Entitle == "PurchaseProdJournalAccount" || x.Entitle == "WarehouseProdJournalAccount" || x.Entitle == "PurchaseProdAggregate" || x.Entitle == "WarehouseProdAggregate")
                {
                    x.IsRecommended = true;
                }
            });
        }

        /// <summary>
        /// 打开最近使用的报表
        /// </summary>
        /// <param name="obj"></param>
        public void OpenRecentlyReport(object obj)
        {
            // Any argument that is not a ReportRecord is ignored. When the builder fails to load
            // the report, the user is offered a fresh download.
            if (obj is ReportRecord)
            {
                var report = obj as ReportRecord;
                if (!IocApp.Get<IReportBuilder>().LoadReport(report))
                {
                    if (MessageDialogView.ShowWarning(SelfView, "抱歉，该报表遇异常情况暂无法使用，建议您重新覆盖该报表。", "一键覆盖", "") == MessageDialogResult.Confirm)
                    {
                        Download(report);
                    }
                }
            } 
        }       

        /// <summary>
        /// 上一个报表是否可以下一步
        /// </summary>
        public bool NextBtnEnabled
        {
            get
            {
                // True when an undownloaded record sits after Current in the tab's order. For
                // example, with [A downloaded, B undownloaded and Current, C undownloaded], C at
                // index 2 lies after B at index 1, so this returns true. When Current is null its
                // index is -1, so any undownloaded record counts.
                if (_currentTab != null  && _currentTab.CollapsedReports.FirstOrDefault(x => !x.IsDownloaded && _currentTab.CollapsedReports.IndexOf(x) > _currentTab.CollapsedReports.IndexOf(_currentTab.Current)) != null)
                {
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// 下一个报表是否可以跳过
        /// </summary>
        public bool PreBtnEnabled
        {
            get
            {
                // The mirror of NextBtnEnabled: true when an undownloaded record lies before
                // Current. In the example above it is false, and it is always false when Current
                // is null.
                if (_currentTab != null && _currentTab.CollapsedReports.LastOrDefault(x => !x.IsDownloaded && _currentTab.CollapsedReports.IndexOf(x) < _currentTab.CollapsedReports.IndexOf(_currentTab.Current)) != null)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// 下载
        /// </summary>
        [LoginAuthor]
        public void Download(object obj)
        {
            // Blocks a new download only while an archive is being unpacked. A call during the
            // Downloading state still proceeds.
            if (obj == null || _downloadStatus == DownloadStatus.Processing)
            {
                return;
            }
            // Accepts either a tab, which downloads the tab's Current record, or a record. For any
            // other type the previous _currentReportRecord is used.
            if (obj is ReportBaseViewModel)
            {
                ReportBaseViewModel viewModel = obj as ReportBaseViewModel;
                _currentReportRecord = viewModel.Current;
            }
            else if (obj is ReportRecord)
            {
                _currentReportRecord = obj as ReportRecord;
            }
            //-----------------下载日志记录-----------------        
            BehaviorLogAttribute.WriteReportBehavior("Download_" + _currentReportRecord.Entitle);
            try
            {
                #region 下载资源
                // The archive path is the release report path plus Entitle plus ".rar". The unpack
                // folder is the same path plus Entitle.
                _binFullTempPath = UrlHelper.GetReleaseReportPath();
                _quabevoDataPathTemp = UrlHelper.GetReleaseReportPath();
                _binFullTempPath = _binFullTempPath + _currentReportRecord.Entitle + ".rar";//临时的资源路径
                _quabevoDataPathTemp += _currentReportRecord.Entitle;//临时的资源路径
                try
                {
                    if (File.Exists(_binFullTempPath))
                    {
                        File.Delete(_binFullTempPath);
                    }
                    // An earlier copy is removed first, both the report assembly and its whole
                    // folder. If either delete throws, the user is told a restart is needed and
                    // the shell restarts instead of downloading.
                    var path = string.Format(@"{0}\{1}", _quabevoDataPathTemp, "Quabevo.Module.Report." + _currentReportRecord.Entitle + ".dll");
                    if (File.Exists(path))
                    {
                        File.Delete(path);
                        Directory.Delete(_quabevoDataPathTemp,true);
                    }
                }
                catch
                {
                    MessageDialogView.ShowWarning(SelfView, "系统需要重启后才能下载使用该报表，立即重启软件。",MessageDialogButton.Confirm);
                    IocApp.Get<IShellViewModel>().ReStart();
                    return;
                }
                _dlProgress = IocApp.Get<IDownLoadingProgressViewModel>();
                ActivateItem(_dlProgress);
                _childView.WindowState = ChildViewState.Maximized;
                // Size is taken in kilobytes. Size 250 gives 256000 bytes for the progress
                // percentage.
                _bytesLength = _currentReportRecord.Size * 1024;
                _webClient = new QuabevoWebClient(10000);
                _webClient.DownloadProgressChanged += WebClientDownloadProgressChanged;
                _webClient.DownloadFileCompleted += WebClientDownloadFileCompleted;
                _webClient.DownloadFileAsync(new Uri(_currentReportRecord.DownLoadAddress), _binFullTempPath);
                // Set only after the async call has started. ChildViewClosed cancels only in this
                // state.
                _downloadStatus = DownloadStatus.Downloading;
                #endregion 下载资源
            }
            catch (Exception ex)
            {
                // A failure while starting is reported, marks the state Error and closes the
                // progress window.
                ReportHelper.SendReportError(ex);                
                _downloadStatus = DownloadStatus.Error;
                MessageDialogView.ShowWarning(SelfView, "抱歉，应用环境中出现异常，建议重试或联系客服人员，客服热线：400-000-0000", MessageDialogButton.Confirm);
                _childView.Close();
            }
        }

        /// <summary>
        /// 快捷下载报表
        /// </summary>
        /// <param name="report"></param>
        public void ShotCutReportDownload(ReportRecord report)
        {
            if (MessageDialogView.ShowWarning(SelfView, "抱歉，该报表遇异常情况暂无法使用，建议您重新覆盖该报表。", "一键覆盖", "") == MessageDialogResult.Confirm)
            {
                Download(report);
            }
        }

        void WebClientDownloadFileCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            // A failed transfer that was not cancelled sets Error before closing the window, so
            // ChildViewClosed does not treat the close as a cancel.
            if (e.Error != null && _downloadStatus != DownloadStatus.Cancelled)
            {                
                _downloadStatus = DownloadStatus.Error;
                UIThread.Invoke(() =>
                {
                    _childView.Close();
                });
                MessageDialogView.ShowWarning(SelfView, "抱歉，应用环境中出现异常，建议重试或联系客服人员，客服热线：400-000-0000", MessageDialogButton.Confirm);
                return;
            }
            // A cancelled transfer ends here. WebClientCancel handles any restart.
            if (_downloadStatus == DownloadStatus.Cancelled)
            {
                return;
            }
            // The file is checked and unpacked on a worker thread.
            WpfTask.ThreadStart(() =>
            {
                //------------解压文件--------------             
                try
                {
                    // Processing is set before the window closes for the same reason as the Error
                    // case, and it makes Download ignore new requests while unpacking.
                    _downloadStatus = DownloadStatus.Processing;                   
                    UIThread.Invoke(() =>
                    {
                        _childView.Close();
                    });
                    //---------------------------------对资源进行CRC检查-----------------------------------
                    byte[] data;
                    // Reads the whole archive into memory to compute its CRC.
                    using(FileStream fs=new FileStream(_binFullTempPath, FileMode.Open, FileAccess.Read))
                    {
                        data = new byte[fs.Length];
                        fs.Read(data, 0, (int)fs.Length);   
                    }            
                    
                    var crc = CRC.GetKey(data);
                    // The computed CRC is compared as a string with the record's CRCCode. A
                    // mismatch throws into the catch below, which marks the state Error.
                    if (_currentReportRecord != null && _currentReportRecord.CRCCode == crc.ToString())
                    {
                        FileHelper.UnzipFile(_binFullTempPath, _quabevoDataPathTemp);
                        _currentReportRecord.IsDownloaded = true;
                        // Saves the downloaded flag and then reloads the record from the
                        // repository.
                        _repository.Save(_currentReportRecord, true);
                        _repository.Refresh(_currentReportRecord);
                    }
                    else
                    {
                        throw new Exception("CrcException");
                    }
                    _downloadStatus = DownloadStatus.Completed;                     
                    MessageDialogView.ShowSuccess(SelfView, "应用成功，快体验一下吧！");                    
                }
                catch (Exception ex)
                {
                    ReportHelper.SendReportError(ex);
                    _downloadStatus = DownloadStatus.Error;
                    MessageDialogView.ShowWarning(SelfView, "抱歉，应用环境中出现异常，建议重试或联系客服人员，客服热线：400-000-0000", MessageDialogButton.Confirm);                 
                    return;
                }
                //----------------------------下载完成并且解压完毕之后方可加载报表-----------------------------------
                if (!IocApp.Get<IReportBuilder>().LoadReport(_currentReportRecord))
                {
                    UIThread.Invoke(() =>
                    {
                        if (MessageDialogView.ShowWarning(SelfView, "抱歉，该报表遇异常情况暂无法使用，建议您重新覆盖该报表。", "一键覆盖", "") == MessageDialogResult.Confirm)
                        {
                            Download(_currentReportRecord);
                        }
                    });
                }
                
            });
        }

        /// <summary>
        /// 下载进度变更事件
        /// </summary>
        void WebClientDownloadProgressChanged(object sender, System.Net.DownloadProgressChangedEventArgs e)
        {
            // For example, 128000 of 256000 bytes received gives 50. The result is capped at 100
            // because the expected length comes from the record's rounded size.
            int percent = (int)(e.BytesReceived * 100 / _bytesLength);
            UIThread.Invoke(() =>
            {
                _dlProgress.ValueChanged(percent > 100 ? 100 : percent);
            });
        }

        /// <summary>
        /// 取消下载
        /// </summary>
        public void WebClientCancel()
        {            
            // The client is cancelled and disposed, and the state is set to Cancelled, before the
            // user is asked. Its completed event therefore returns early.
            _webClient.CancelAsync();
            _webClient.Dispose();
            _downloadStatus = DownloadStatus.Cancelled;
            // A Cancel answer means the user declined to cancel. After a 50 ms pause the progress
            // view is shown again, the partial archive is deleted and the same record downloads
            // from the start on a new client.
            if (MessageDialogResult.Cancel == MessageDialogView.ShowWarning(SelfView, "确认要取消吗？", MessageDialogButton.OkCancel))
            {                
                WpfTask.ThreadStart(() =>
                {
                    Thread.Sleep(50);
                    UIThread.Invoke(()=>
                    {
                        _dlProgress = IocApp.Get<IDownLoadingProgressViewModel>();
                        ActivateItem(_dlProgress);
                        _childView.WindowState = ChildViewState.Maximized;
                    });
                    //---------------删除已经下载得文件----------------
                    if (File.Exists(_binFullTempPath))
                    {
                        File.Delete(_binFullTempPath);
                    }
                    _webClient = new QuabevoWebClient(10000);
                    _webClient.DownloadProgressChanged += WebClientDownloadProgressChanged;
                    _webClient.DownloadFileCompleted += WebClientDownloadFileCompleted;
                    _webClient.DownloadFileAsync(new Uri(_currentReportRecord.DownLoadAddress), _binFullTempPath);
                    _downloadStatus = DownloadStatus.Downloading;                   
                });
            }
        }        

        /// <summary>
        /// 正在下载报表
        /// </summary>
        /// <param name="childWindow"></param>
        public virtual void ChildViewLoaded(ChildWindow childWindow)
        {
            // Keeps the progress window that the download code closes and maximizes, and hooks its
            // close event.
            _childView = childWindow;
            _childView.Closed += ChildViewClosed;
        }

        private void ChildViewClosed(object sender, EventArgs e)
        {
            // Closing the window during a transfer goes through the same cancel and confirm path
            // as WebClientCancel.
            if (_downloadStatus == DownloadStatus.Downloading)
            {
                WebClientCancel();
            }
        }

        /// <summary>
        /// 发送个性化报表定制需求
        /// </summary>
        public void SendCustomReport()
        {
            // Opens the custom report request dialog.
            ViewManager.ShowDialog<ISendCustomReportViewModel>();
        }

        #endregion Method               

        #region Abstract Methods

        /// <summary>
        /// Reading, modifying and creating records do nothing on this screen.
        /// </summary>
        public override void Read()
        {
        } 

        public override void Modify()
        {
        }

        public override void New()
        {
        }

        #endregion
    }
}
