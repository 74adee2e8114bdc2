/*
 * Shows the detail screen for one report record from the report shop. On each activation the
 * record is looked up by Entitle, first in the home view model's cloud collection and then through
 * the record service. The shared list view's cursor is then moved to that record so the first,
 * previous, next and last buttons match its position. The first initialization also downloads the
 * record's picture on a background task, which lets the large-image window open once the bytes
 * arrive. Evaluations are kept as a full source list plus a newest-first display slice that
 * ReadMore grows and a submission rebuilds. Install, open, back-navigation and common-use actions
 * are handed to helpers and other container view models.
 */
using Quabevo.Core.Container;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Common.Threads;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Core.WPF.Infrastructure.Views;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.Report;
using Quabevo.Data.Service.Interface;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.View.Home.Specific;
using Quabevo.View.Interface.Report.ViewModels;
using Quabevo.View.Infrastructure.Views.SpecFunc;
using Quabevo.View.Report.Specific;
using Quabevo.Special.Theme.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;


namespace Quabevo.View.Report.ViewModels.ReportShop
{
    public class ReportShopDetailViewModel : DetailViewModel<ReportRecord>, IReportShopDetailViewModel
    {
        /// <summary>
        /// Set once by the constructor; OnActivate and OnInitialize resolve their record service
        /// from ClassFactory instead of reading this field.
        /// </summary>
        protected IReportRecordService ReportRecordService;
        /// <summary>
        /// Null until ChildViewLoaded runs; handed to each new ReportDownLoadHelper when an install
        /// starts.
        /// </summary>
        protected ChildWindow _childView;

        private ReportRecord _currentReportRecord;
        public ReportRecord CurrentReportRecord
        {
            get { return _currentReportRecord; }
            set
            {
                _currentReportRecord = value;
                NotifyOfPropertyChange(() => CurrentReportRecord);
            }
        }

        /// <summary>
        /// The full set of evaluations; CanReadMore treats null here as having nothing more to
        /// show.
        /// </summary>
        public List<ReportEvaluation> DownLoadedEvaluationSourceList { get; set; }

        /// <summary>
        /// A newest-first slice of DownLoadedEvaluationSourceList that is replaced with a new list
        /// rather than changed in place, so every replacement raises its own change notification.
        /// </summary>
        public List<ReportEvaluation> EvaluationShowList { get; set; }

        private int _downLoadedEvaluationCount;
        public int DownLoadedEvaluationCount
        {
            get { return _downLoadedEvaluationCount; }
            set
            {
                _downLoadedEvaluationCount = value;
                NotifyOfPropertyChange(() => DownLoadedEvaluationCount);
            }
        }

        private string _curEvaluationComment;
        public string CurEvaluationComment
        {
            get { return _curEvaluationComment; }
            set
            {
                _curEvaluationComment = value;
                NotifyOfPropertyChange(() => CurEvaluationComment);
            }
        }

        private double _curEvaluationScore;
        public double CurEvaluationScore
        {
            get { return _curEvaluationScore; }
            // The submit availability is derived from the score, so the setter notifies it as
            // well, letting bindings re-enable or disable submission as the rating changes.
            set
            {
                _curEvaluationScore = value;
                NotifyOfPropertyChange(() => CanSubmitReportEvaluation);
                NotifyOfPropertyChange(() => CurEvaluationScore);
            }
        }

        public bool CanSubmitReportEvaluation
        {
            // A score of 0, the value set after a submission, disables submitting; any positive
            // score enables it.
            get { return CurEvaluationScore > 0; }
        }

        private ReportEvaluation _curEvaluationInfo;

        private bool _submitting;
        public bool Submitting
        {
            get { return _submitting; }
            set
            {
                _submitting = value;
                NotifyOfPropertyChange(() => Submitting);
            }
        }

        private bool _isEvaluationLoading;
        public bool IsEvaluationLoading
        {
            get { return _isEvaluationLoading; }
            set
            {
                _isEvaluationLoading = value;
                NotifyOfPropertyChange(() => IsEvaluationLoading);
            }
        }


        private bool _canReadMore;
        public bool CanReadMore
        {
            // Computed on each read, so it raises no notification of its own; ReadMore and
            // AfterSubmitReportEvaluation notify it after replacing the shown list.
            get
            {
                if (DownLoadedEvaluationSourceList == null)
                {
                    return false;
                }

                // True while the source list holds more items than are shown, e.g. 25 downloaded
                // and 20 shown gives 5 > 0, so more can be read.
                if (DownLoadedEvaluationSourceList.Count - EvaluationShowList.Count > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }

        }

        private bool _isImageLoaded;
        public bool IsImageLoaded
        {
            get { return _isImageLoaded; }
            set
            {
                _isImageLoaded = value;
                NotifyOfPropertyChange(() => IsImageLoaded);
            }
        }

        /// <summary>
        /// Raw picture bytes, written by the background download and read by OpenImg; stays null
        /// until a download returns data.
        /// </summary>
        private byte[] _curImageByte;
        /// <summary>
        /// 获取图片数据,并设置图片加载状态(带事件通知)
        /// </summary>
        private void InitOriginalImage()
        {
            // The download runs off the UI thread; only the IsImageLoaded update is sent back to
            // it.
            WpfTask.FactoryStartNew(() =>
            {
                using (var client =
                    new Core.Common.SOACaller.QuabevoWebClient(Core.Common.SOACaller.CallTimeout.NormalTimeout))
                {
                    try
                    {
                        // PictureSource must form an absolute URI; a bad URI, a network failure or
                        // a timeout is caught below.
                        using (var ms = new System.IO.MemoryStream(client.DownloadData(new Uri(CurrentReportRecord.PictureSource))))
                        {
                            // An empty response leaves _curImageByte unchanged but still falls
                            // through to set IsImageLoaded.
                            if (ms != null && ms.Length > 0)
                            {
                                // Rewinds to the start so the reader copies the whole response
                                // into the byte array.
                                ms.Position = 0;
                                using (var reader = new System.IO.BinaryReader(ms))
                                {
                                    _curImageByte = reader.ReadBytes((int)ms.Length);
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // Leaves the task early, so IsImageLoaded stays false whenever the
                        // download fails.
                        return;
                    }
                }

                // IsImageLoaded raises a bound property change, so it is set on the UI thread.
                UIThread.Invoke(() =>
                    {
                        IsImageLoaded = true;
                    });
            });
        }
        

        /// <summary>
        /// 查看大图
        /// </summary>
        public void OpenImg()
        {
            // Does nothing before the picture bytes exist; if decoding fails,
            // ByteArray2BitMapImage returns null and that null is passed to the window.
            if (_curImageByte != null)
            {
                var result = ByteArray2BitMapImage(_curImageByte);
                // The window is owned by this view, which ties it to the detail screen's window.
                NoBorderImgWindowView imageWindow = new NoBorderImgWindowView(result)
                {
                    Owner = this.SelfView
                };
                imageWindow.Show();
            }
        }

        private bool _hasCommit;
        public bool HasCommit
        {
            get { return _hasCommit; }
            set
            {
                _hasCommit = value;
                NotifyOfPropertyChange(() => HasCommit);
            }
        }

        public override IContainerManagerViewModel ContainerViewModel
        {
            get
            {
                // Resolved from ClassFactory on every read instead of being stored.
                return ClassFactory.GetInstance<IContainerReportShopManagerViewModel>();
            }
        }

        /// <summary>
        /// Lets OnInitialize load the record, the evaluations and the image only once per instance,
        /// while OnActivate repeats its record lookup on every activation.
        /// </summary>
        private bool _needInitialize = true;
        public ReportShopDetailViewModel(IReportRecordService _reportRecordService)
        {
            this.ReportRecordService = _reportRecordService;
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
        }


        protected override void OnActivate()
        {
            // Sets the report container's cloud-or-local flag each time this screen is activated.
            ClassFactory.GetInstance<IContainerReportManagerViewModel>().ReportCloudOrLocalContainer = true;

            var cloud = ClassFactory.GetInstance<IHomeReportManagerViewModel>().CloudCollections;
            // AnotherInfo carries the ReportRecord that was passed in; the null-conditional call
            // yields null when the home view model has no cloud collection.
            var val = cloud?.FirstOrDefault(x => x.Entitle == (AnotherInfo as ReportRecord).Entitle);

            if (val == null)
            {
                // Falls back to the record service by Entitle when the cloud collection has no
                // record with that Entitle.
                val = ClassFactory.GetInstance<Data.Service.Interface.IReportRecordService>()
                    .GetReportRecord((AnotherInfo as ReportRecord).Entitle);
            }

            CurrentReportRecord = val;

            // Runs after CurrentReportRecord is assigned, so the list cursor and button states
            // follow the record just resolved.
            GetCanMove(CurrentReportRecord);

            base.OnActivate();
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            if (_needInitialize)
            {

                IsEvaluationLoading = true;

                // Same Entitle lookup as OnActivate, repeated here so the record is set before the
                // image download reads it.
                var cloud = ClassFactory.GetInstance<IHomeReportManagerViewModel>().CloudCollections;
                var val = cloud?.FirstOrDefault(x => x.Entitle == (AnotherInfo as ReportRecord).Entitle);

                if (val == null)
                {
                    val = ClassFactory.GetInstance<Data.Service.Interface.IReportRecordService>()
                        .GetReportRecord((AnotherInfo as ReportRecord).Entitle);
                }

                CurrentReportRecord = val;


                InitDownLoadedEvaluation();
                _needInitialize = false;

                // Must come after CurrentReportRecord is assigned, because the background task
                // reads its PictureSource.
                InitOriginalImage();
            }

        }

        private void InitDownLoadedEvaluation()
        {
        }


        public override void InitRead(object obj)
        {
            // Once CurrentInfo is set, later calls leave the detail unchanged.
            if (CurrentInfo != null)
            {
                return;
            }

            // Uses the list view model's own collection view, so moving the cursor here also moves
            // the list's selection.
            InfoCollectionView = ClassFactory.GetInstance<IReportShopListManagerViewModel>().InfoCollectionView;

            if (obj != null)
            {
                LoadReadOnlyInfo(obj);
            }
            else
            {
                if (InfoCollectionView != null)
                {
                    //刷新表单
                    InfoCollectionView.Refresh();
                    // With no argument, shows the list's current item after the refresh.
                    LoadReadOnlyInfo(InfoCollectionView.CurrentItem);
                }
            }
        }

        private void InitDownLoadHelper(object obj)
        {
            // A new helper is built for each install, bound to this view, this view model and the
            // current child window.
            _reportDownLoadHelper = new ReportDownLoadHelper(this.SelfView, this, _childView);
        }

        private ReportDownLoadHelper _reportDownLoadHelper;


        /// <summary>
        /// 安装
        /// </summary>
        [LoginAuthor]
        public void SetupReport()
        {
            // Replaces any earlier helper, so CloseChildView only sees the most recent download.
            InitDownLoadHelper(CurrentReportRecord);
            _reportDownLoadHelper.Download(CurrentReportRecord);
        }

        /// <summary>
        /// 打开报表
        /// </summary>
        public void OpenReport()
        {
            ReportHelper.OpenReport(CurrentReportRecord, SelfView, null, false);
        }

        public void BackRepotList()
        {
            // Returns to the previous container if there is one; otherwise goes to the home report
            // filter or back to the shop list with its type filter applied again.
            var CurrentContainer = ClassFactory.GetInstance<IContainerReportManagerViewModel>();
            var prevContainerViewModel = CurrentContainer.GetPrevioseModel();

            if (prevContainerViewModel != null)
            {
                ViewManager.ShellViewModel.ShowScreenInMe(prevContainerViewModel);
            }
            else
            {
                // Detail views opened from home go back to the home report filter.
                if (CurrentContainer.DetailViewFromHome == true)
                {
                    ClassFactory.GetInstance<IContainerReportManagerViewModel>()
                    .SaftyInvoke(x => x.FilterSelectedItemChanged("HomeReport"));
                }
                else
                {
                    // Cast to the concrete type to read SelectedTypeName and its two type
                    // collections.
                    var ReportShopList = (ReportShopListManagerViewModel)ClassFactory.GetInstance<IReportShopListManagerViewModel>();
                    ViewManager.ShowContainer<IContainerReportShopManagerViewModel>();


                    // The fixed all-reports label maps to the "AllManager" filter and ends the
                    // method.
                    if (ReportShopList.SelectedTypeName == "所有报表")
                    {
                        ClassFactory.GetInstance<IReportShopListManagerViewModel>().FilterSelectedItemChanged(new RoutedPropertyChangedEventArgs<object>(null, "AllManager"));
                        return;
                    }

                    // A name found among the report types applies a ReportType filter. There is no
                    // return here, so a name that also matches a collection type ends with the
                    // collection filter applied last.
                    var item = ReportShopList.ReportRecordTypes.FirstOrDefault(TR => TR.ReportTypeName == ReportShopList.SelectedTypeName);
                    if (item != null)
                    {
                        ClassFactory.GetInstance<IReportShopListManagerViewModel>().SetcollectionType("ReportType");
                        ClassFactory.GetInstance<IReportShopListManagerViewModel>().FilterSelectedItemChanged(new RoutedPropertyChangedEventArgs<object>(null, item.ReportType));
                    }
                    var itemM = ReportShopList.ReportRecordCollectionTypes.FirstOrDefault(TR => TR.ReportTypeName == ReportShopList.SelectedTypeName);
                    if (itemM != null)
                    {
                        ClassFactory.GetInstance<IReportShopListManagerViewModel>().SetcollectionType("CollectionType");
                        ClassFactory.GetInstance<IReportShopListManagerViewModel>().FilterSelectedItemChanged(new RoutedPropertyChangedEventArgs<object>(null, itemM.ReportType));
                        return;
                    }
                }
            }
        }


        /// <summary>
        /// Decodes picture bytes into a bitmap and returns null instead of throwing when the bytes
        /// are not a readable image.
        /// </summary>
        System.Windows.Media.Imaging.BitmapImage ByteArray2BitMapImage(byte[] byteArray)
        {
            System.Windows.Media.Imaging.BitmapImage result = null;
            try
            {
                result = new System.Windows.Media.Imaging.BitmapImage();
                result.BeginInit();
                result.StreamSource = new System.IO.MemoryStream(byteArray);
                result.EndInit();
            }
            catch (Exception)
            {
                result = null;
            }

            return result;
        }

        public void ReadMore()
        {
            if (!CanReadMore)
            {
                return;
            }

            // Grows the shown list by 10 newest items, e.g. 20 shown of 35 gives 30, then 35,
            // after which CanReadMore turns false.
            var oldCount = EvaluationShowList.Count;

            // The whole source is sorted again by AddedTime on each call, so the slice always
            // starts with the newest evaluation.
            EvaluationShowList = DownLoadedEvaluationSourceList.OrderByDescending(x => x.AddedTime).Take(oldCount + 10).ToList();

            NotifyOfPropertyChange(() => EvaluationShowList);
            NotifyOfPropertyChange(() => CanReadMore);
        }

        [LoginAuthor]
        public void SubmitReportEvaluation()
        {
        }

        private void AfterSubmitReportEvaluation(ReportEvaluation newEvaluationInfo)
        {
            MessageDialogView.ShowSuccess(this.SelfView, "评价提交成功！  \r\n" +
                                                         "实时交流使用心得，欢迎加入官方QQ群（群号：123456789）。");

            // The new evaluation joins the source list, and the shown slice is then rebuilt from
            // that list.
            DownLoadedEvaluationSourceList.Add(newEvaluationInfo);

            var oldCount = 0;

            // At least 20 are shown after a submission, e.g. 5 shown becomes up to 20. With 30
            // shown the count stays 30, so if the new entry is the newest, the oldest shown entry
            // drops out.
            if (EvaluationShowList.Count <= 20)
            {
                oldCount = 20;
            }
            else
            {
                oldCount = EvaluationShowList.Count;
            }

            EvaluationShowList = DownLoadedEvaluationSourceList.OrderByDescending(x => x.AddedTime).Take(oldCount).ToList();

            NotifyOfPropertyChange(() => EvaluationShowList);
            NotifyOfPropertyChange(() => CanReadMore);

            // The count is raised by one here instead of being recomputed from the list.
            DownLoadedEvaluationCount += 1;

            //重置综合评价星星评分
            CurEvaluationScore = 0;
            //重置评论
            CurEvaluationComment = String.Empty;
        }

        /// <summary>
        /// These four flags are plain auto-properties; NotifyCanMove assigns them and raises their
        /// change notifications.
        /// </summary>
        public bool CanMoveToPreview { get; set; }

        public bool CanMoveToFirst { get; set; }

        public bool CanMoveToNext { get; set; }

        public bool CanMoveToLast { get; set; }

        /// <summary>
        /// 列表视图中有该报表时定位到它，再刷新前后切换按钮的可用状态
        /// </summary>
        private void GetCanMove(ReportRecord record)
        {
            // The Contains check keeps the cursor where it is when the record is not in the list
            // view.
            if (InfoCollectionView != null && record != null && InfoCollectionView.Contains(record))
            {
                InfoCollectionView.MoveCurrentTo(record);
            }
            NotifyCanMove();
        }

        public void NotifyCanMove()
        {
            // For a 5-item view, position 0 disables previous and first while enabling next and
            // last; position 4 does the reverse. Position -1 disables previous and enables next.
            CanMoveToPreview = CanMoveToFirst = InfoCollectionView != null && InfoCollectionView.CurrentPosition > 0;
            // Counting walks the whole view on each call, because only Cast<object>() gives a
            // countable sequence here.
            CanMoveToNext = CanMoveToLast = InfoCollectionView != null && InfoCollectionView.CurrentPosition < InfoCollectionView.Cast<object>().Count() - 1;

            // When nothing is enabled, the record is not in the view and the view is not empty,
            // forward moves are enabled. For example, a one-item view at position 0 would
            // otherwise leave every button disabled.
            if (!CanMoveToFirst && !CanMoveToLast && !CanMoveToNext && !CanMoveToPreview
                && InfoCollectionView != null
                && !InfoCollectionView.Contains(CurrentReportRecord)
                && InfoCollectionView.Cast<object>().Any())
            {
                CanMoveToNext = CanMoveToLast = true;
            }

            NotifyOfPropertyChange(() => CanMoveToPreview);
            NotifyOfPropertyChange(() => CanMoveToNext);
            NotifyOfPropertyChange(() => CanMoveToFirst);
            NotifyOfPropertyChange(() => CanMoveToLast);
        }

        /// <summary>
        /// 满足界面按钮需求的函数
        /// </summary>
        public void MoveToFirst()
        {
            //移动到第一个数据
            var currentRecord = InfoCollectionView.CurrentItem as ReportRecord;

            InfoCollectionView.MoveCurrentToFirst();

            //重新刷新界面
            var v = InfoCollectionView.CurrentItem as ReportRecord;
            // The detail is reopened only when both the item before the move and the one after it
            // are ReportRecords; otherwise the cursor has moved but the screen stays the same.
            if (v == null || currentRecord == null)
                return;

            //刷新视图
            ViewManager.ClearCacheContainer();
            // The container cache is cleared first so ShowReportDetail builds a new read-only
            // detail for the item that is now current.
            ReportHelper.ShowReportDetail(SelfView, v.Entitle, DetailViewModelMode.ReadOnly, v);
        }

        public void MoveToPreview()
        {
            //记录下当前数据，为十验证是否能切换到上一个数据准备
            var currentRecord = InfoCollectionView.CurrentItem as ReportRecord;
            //移动到上一个数据
            InfoCollectionView.MoveCurrentToPrevious();

            //重新刷新界面
            var v = InfoCollectionView.CurrentItem as ReportRecord;
            // Moving before the first item leaves CurrentItem null, so the method returns without
            // reopening the detail.
            if (v == null || currentRecord == null)
                return;

            //刷新视图
            ViewManager.ClearCacheContainer();
            ReportHelper.ShowReportDetail(SelfView, v.Entitle, DetailViewModelMode.ReadOnly, v);
        }

        public void MoveToNext()
        {
            //记录下当前数据，为十验证是否能切换到下一个数据准备
            var currentRecord = InfoCollectionView.CurrentItem as ReportRecord;
            //移动到下一个数据
            InfoCollectionView.MoveCurrentToNext();

            //重新刷新界面
            var v = InfoCollectionView.CurrentItem as ReportRecord;
            // Moving past the last item leaves CurrentItem null, so the method returns without
            // reopening the detail.
            if (v == null || currentRecord == null)
                return;

            //刷新视图
            ViewManager.ClearCacheContainer();
            ReportHelper.ShowReportDetail(SelfView, v.Entitle, DetailViewModelMode.ReadOnly, v);

        }

        public void MoveToLast()
        {
            //记录下当前数据，为十验证是否能切换到最后一个数据准备
            var currentRecord = InfoCollectionView.CurrentItem as ReportRecord;

            //移动到最后一个数据
            InfoCollectionView.MoveCurrentToLast();

            //重新刷新界面
            var v = InfoCollectionView.CurrentItem as ReportRecord;
            if (v == null || currentRecord == null)
                return;

            //刷新视图
            ViewManager.ClearCacheContainer();
            ReportHelper.ShowReportDetail(SelfView, v.Entitle, DetailViewModelMode.ReadOnly, v);
        }

        public virtual void ChildViewLoaded(ChildWindow childWindow)
        {
            // Stored so that the next SetupReport passes this window to its download helper.
            this._childView = childWindow;
        }

        public virtual void CloseChildView()
        {
            // No install has been started, so there is nothing to close down.
            if (_reportDownLoadHelper == null)
            {
                return;
            }
            // An installed report leaves nothing to cancel; the download is cancelled only while
            // the helper is still downloading.
            if (_reportDownLoadHelper.DownloadStatus == DownloadStatus.已下载)
            {
                return;
            }

            // Cancels the web client only while the helper reports it is downloading; any other
            // status is left unchanged.
            if (_reportDownLoadHelper.DownloadStatus == DownloadStatus.下载中 && _reportDownLoadHelper != null)
            {
                _reportDownLoadHelper.WebClientCancel();
            }
        }

        public virtual void SetCommonUse()
        {
            if (CurrentReportRecord != null)
            {
                // The callback runs once ReportHelper has applied the setting; it shows a popup,
                // marks the common-report guide as known and refreshes the home view's local
                // reports.
                ReportHelper.SetCommonUse(SelfView, CurrentReportRecord, () =>
                {
                    MessagePopUpPanel.Show("已成功设置。");
                    GuideKnown("SetCommonReportGuideKnown");
                    ClassFactory.GetInstance<IHomeReportManagerViewModel>().RefreshLocalReport();
                });
            }
        }
        public virtual void UnsetCommonUse()
        {
            if (CurrentReportRecord != null)
            {
                // The same pattern as SetCommonUse, but without marking the guide as known.
                ReportHelper.UnsetCommonUse(SelfView, CurrentReportRecord, () =>
                {
                    MessagePopUpPanel.Show("已成功取消。");
                    ClassFactory.GetInstance<IHomeReportManagerViewModel>().RefreshLocalReport();
                });
            }
        }
    }
}
