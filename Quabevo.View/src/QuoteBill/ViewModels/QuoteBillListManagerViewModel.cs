/*
 * Shows and manages the list of quote bills, and pulls quotes from the online platform into local
 * storage. Quote rows come from the shared ListDataFactory cache and are filtered by search fields
 * and date keys. Read, modify, new, delete and order actions go through detail view models.
 * ResetDownloadInterval starts a timer whose callback runs DownLoadQuabevo; that method requests
 * quotes for the user's online inquiries, converts and saves each one, refreshes the inquiry quote
 * counts, and then refreshes the lists and shows a tray balloon on the UI thread. _dicBillNo is
 * rebuilt by each download and read during conversion, so ConvertToQuoteBillInfo only works after
 * DownLoadQuabevo has seeded it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.Container;
using Quabevo.Core.Container.Attributes;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Core.ViewModelComponent.Special;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.WPF.Common.Extensions;
using Quabevo.Core.WPF.Common.Threads;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoInfo;
using Quabevo.Data.Service;
using Quabevo.Module.Bill.Base;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Special.Theme.Views;
using Quabevo.View.Home.Specific;
using Quabevo.View.Interface.Home;
using Quabevo.View.Interface.InquireBill;
using Quabevo.View.Interface.QuoteBill;
using Quabevo.View.QuoteBill.Specific;
using LoginStoring = Quabevo.Data.Service.LoginStoring;

namespace Quabevo.View.QuoteBill.ViewModels
{
    /// <summary>
    /// Besides the generic list behaviour of the base class, this adds quote-specific filtering,
    /// the online quote download and the attachment copying.
    /// </summary>
    public class QuoteBillListManagerViewModel :BillListManagerViewModel<QuoteBillInfo,IQuoteBillDetailViewModel >,
                                                IQuoteBillListManagerViewModel, IListManagerItemChange
    {
        /// <summary>
        /// The three services are injected once in the constructor. They serve local quote storage,
        /// inquiry quote counts and supplier lookups.
        /// </summary>
        private IInquireService _inquireService;
        private IQuoteService _quoteService;
        private ISupplierInfoService _supplierInfoService;


        /// <summary>
        /// Filled by RefreshData with three options. The display text is the key and the search
        /// value is the value; the "全部" option maps to an empty string.
        /// </summary>
        private Dictionary<string, string> _billComeFroms;

        /// <summary>
        /// Created on the first ResetDownloadInterval call and only rescheduled on later calls. Its
        /// callback runs on a thread-pool thread, not the UI thread.
        /// </summary>
        private Timer _timer;

        /// <summary>
        /// Holds the results of the latest download. Entries that fail conversion are removed, so
        /// after a run it lists only the quotes that were saved.
        /// </summary>
        private IList<QuabevoQuoteBillInfoResult> _quabevoQuoteBillInfos;

        //在返回的report中寻找key为询价总单号的报价单，添加流水号，入库
        private Dictionary<string, long> _dicBillNo;

        /// <summary>
        /// Set by the timer callback for the length of a download. A tick that arrives while it is
        /// true returns without starting a second download.
        /// </summary>
        private bool _isDownloading = false;

        /// <summary>
        /// Resolved from ClassFactory on every read rather than stored. FilterInfos writes
        /// SelectMarkName through this property.
        /// </summary>
        public override IContainerManagerViewModel ContainerViewModel
        {
            get { return ClassFactory.GetInstance<IContainerInquireBillManagerViewModel>(); }
        }


        //目的：实例化一些数据以及DisplayName
        public QuoteBillListManagerViewModel(IQuoteService quoteService,
                                        IInquireService inquireService,
                                        ISupplierInfoService supplierInfoService)
        {
            _quoteService = quoteService;
            _inquireService = inquireService;
            _supplierInfoService = supplierInfoService;

            DisplayName = "报价单管理";
        }

        //用于查询条件里面的报价来源
        public Dictionary< string,string> BillComeFroms
        {
            get { return _billComeFroms; }
            set { _billComeFroms = value; NotifyOfPropertyChange(() => BillComeFroms); }
        }



        /// <summary>
        /// Returns null until _infos is loaded. After that it sums AggregateAmount over every
        /// loaded bill, whatever the current filter. NotifyAll raises its change notification.
        /// </summary>
        public decimal? TotalAmount
        {
            get
            {
                if(_infos==null)
                {
                    return null;
                }
                return _infos.Sum(r => r.AggregateAmount);
            }
        }

        //目的：刷新UI界面
        public override void RefreshData()
        {
            // An empty value counts as "no filter", because FilterItem only applies a field whose
            // value passes IsNotNullOrEmpty.
            BillStatuses = new Dictionary<string, string>
                               {
                                   { "全部" , ""},
                                   { "未订购" , "未订购" },
                                   {"已订购" ,"已订购" }
                               };
            BillComeFroms = new Dictionary<string, string>
                                {
                                    {"全部" , ""},
                                    {"本地","本地" }, 
                                    {"在线平台"  ,"在线平台" }

                                };
            // Both status and source filters are reset to empty, so after a refresh no bills are
            // hidden by them.
            SetSearchValue("BillStatus", "");
            SetSearchValue("BillComeFrom", "");


            NotifyAll();

            if (InfoCollectionView != null)
            {
                InfoCollectionView.Refresh();
            }
            IsClearFilter = true;
        }

        public override void NotifyAll()
        {
            // InfosCount is re-read from the service row count. The other two properties are only
            // raised, so their bindings re-query OrderedQuoteCount and re-sum TotalAmount.
            InfosCount = _quoteService.GetRowCount();
            NotifyOfPropertyChange(() => OrderedQuoteCount);
            NotifyOfPropertyChange(() => TotalAmount);
        }

        //目的：激活时加载数据
        //      1,加载数据并注册UI数据加载响应函数
        //      2,设置界面
        protected override void OnInitialize()
        {
            base.OnInitialize();
            InitLoadData();
            InfosCount = _quoteService.GetRowCount();

            // The list is marked fully loaded when the stored rows fit within the first-load count
            // from AppSetting, or when the cache already holds them all. For example, 80 rows with
            // a first-load count of 100 is complete. With 500 rows and 100 loaded, isloading stays
            // set until a later LoadData event.
            if (InfosCount <= AppSetting.LoadData().QuoteFirstLoadCount || _infos.Count == InfosCount)
            {
                ListCount = InfosCount;
                isloading = false;
               
            }

            // Later cache events come back through this handler and trigger RefreshData or
            // LoadData.
            ListDataFactory.GetInstance().QuoteDataLoaded += QuoteBillListManagerViewModel_QuoteDataLoaded;
        }

        //目的:加载数据并设置界面筛选
        public void InitLoadData()
        {
            InitializeData();
            // The view starts sorted by BillNo, newest number first.
            this.InitInfoCollectionView(_infos, "BillNo", ListSortDirection.Descending);
        }

        public void QuoteBillListManagerViewModel_QuoteDataLoaded(object sender, DataRoutedEventArgs e)
        {
            // RefreshData runs on the thread that raised the event. A LoadData request is
            // marshalled to the UI thread.
            if (e.DataRoutedType == DataRoutedType.RefreshData)
            {
                RefreshData();
            }
            if (e.DataRoutedType == DataRoutedType.LoadData)
            {
                UIThread.Invoke(()=>
                                    {
                                        // The wait cursor is cleared in finally, so it is reset
                                        // even when LoadData throws.
                                        Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
                                        
                                        try
                                        {


                                            LoadData();


                                        }
                                        catch (Exception)
                                        {
                                            
                                        }
                                        finally
                                        {
                                            Mouse.OverrideCursor = null;
                                        }
                            
                                    });
            }
        }

        //目的:加载数据
        public void LoadData()
        {
            // Replaces _infos from the cache, recounts through NotifyAll, then refreshes the view
            // so the filter runs again.
            InitializeData();

            NotifyAll();

            _infoCollectionView.Refresh();
        }


        //目的：加载数据
        private void InitializeData()
        {
            // Always asks the cache for LoadType.Me rows.
            _infos = ListDataFactory.GetInstance().UILoadQuoteBillInfos(LoadType.Me);
          

        }

        protected override void OnActivate()
        {
            // Nothing is done on activation while the list is empty. Otherwise the counts are
            // refreshed and the selected bill's products and supplier are reloaded before the view
            // refresh.
            if (_infos.Count > 0)
            {
                NotifyAll();
                ItemSelectChanaged();

                _infoCollectionView.Refresh();
            }
        }

        public override void Read()
        {
            // Nothing opens when no row is selected.
            var info = GetCurrentInfo();
            if (info == null)
            {
                return;
            }
            ViewManager.ShowReadDetail<IReadQuoteBillDetailViewModel>(info);
        }

        public override void Modify()
        {
            // Works on the object GetMirror returns for the current row and stops when that is
            // null. The supplier and its main contacts are loaded onto it before the detail view
            // opens.
            var info = _quoteService.GetMirror(GetCurrentInfo());

            if (info == null)
            {
                return;
            }
            info.SupplierInfo = _supplierInfoService.GetSupplierBySupplierNo(info.FK_SUPPLIER_NO);

            if (info.SupplierInfo != null)
                info.SupplierInfo.ContacterInfos = _supplierInfoService.getMainContacterInfos(info.SupplierInfo.Id).ToList();
            // Bills with status "已订购" open in the part-read detail view instead of the editable
            // one.
            if (info.Status == "已订购")
            {
                ViewManager.ShowDetail<IPartReadQuoteBillDetailViewModel>(DetailViewModelMode.Modify, info);
                return;
            }

            ViewManager.ShowDetail<IQuoteBillDetailViewModel>(DetailViewModelMode.Modify, info);
        }

        public override void New()
        {
            ViewManager.ShowDetail<IQuoteBillDetailViewModel>(DetailViewModelMode.New);
        }

        protected override DateTime FilterCompareDate(QuoteBillInfo info)
        {
            // A bill without QuoteDate compares as DateTime.MinValue, so it matches neither the
            // today nor the month filter.
            return info.QuoteDate ?? default(DateTime);
        }

        /// <summary>
        /// 本月/今日报价单：左侧树 MonthQuote、TodayQuote 的过滤（容器按键调用）
        /// </summary>
        public bool CompareMonth(QuoteBillInfo info, string key)
        {
            var date = FilterCompareDate(info);
            // "TodayQuote" compares only the date part with today. Any other key means the current
            // year and month. A quote from earlier in this month passes MonthQuote but not
            // TodayQuote.
            return key == "TodayQuote" ? date.Date == DateTime.Today : date.Year == DateTime.Today.Year && date.Month == DateTime.Today.Month;
        }

        public override void Delete()
        {
            
            var info = _quoteService.GetMirror(GetCurrentInfo(), false);
            if (info == null)
            {
                return;
            }

            // A bill with status "已订购" is never deleted; only a warning is shown.
            if (info.Status == "已订购")
            {
                MessageDialogView.ShowWarning(SelfView, "该报价单已经发生了订购业务，不能删除！您可以查看相关单据！", MessageDialogButton.OK);
              
                return;
            }

            if (MessageDialogView.ShowWarning(SelfView, "确定要删除吗？删除之后不能再恢复！",
                                              MessageDialogButton.OKCancel) == MessageDialogResult.OK)
            {
                // After confirmation, base.Delete runs first. The mirror is then flagged IsDeleted
                // and saved, the counts are refreshed, ListCount drops by one, and the linked
                // inquiry's quote count is updated.
                base.Delete();

               
                info.IsDeleted = true;
                _quoteService.Save(info);
                NotifyAll();

                ListCount--;

                HandleOtherModelStatus(info.FK_INQUIRE_BILL_NO);

                this.MessagePopUpPanel.Show("Message_DeleteSuccessfully");
            }
        }

        /// <summary>
        /// Finds the parent inquiry by bill number in the shared inquiry cache. If it is missing,
        /// only its quote count update is skipped; the inquiry list refresh still runs.
        /// </summary>
        private void HandleOtherModelStatus(string inquireBillNo)
        {
            //刷了询价缓存

            InquireBillInfo relatedInfo =
                ListDataFactory.GetInstance().OtherModelLoadInquireInfos().FirstOrDefault(
                    tr => tr.BillNo == inquireBillNo);


            //刷了询价本地数据
            if (relatedInfo != null)
                _inquireService.RefreshQuoteCount(relatedInfo);

            //刷新询价界面
            ListDataFactory.GetInstance().RefreshInquires(DataRoutedType.RefreshData);
        }

        public override void ReadSupplier(QuoteBillInfo currentInfo)
        {
            if (!this.ReadSupplierCheck(currentInfo))
                return;

            base.ReadSupplier(currentInfo);
        }

        /// <summary>
        /// Runs the same supplier check as ReadSupplier. Then it creates a read detail view model
        /// for the current bill and calls its Order.
        /// </summary>
        public void Order()
        {
            var info = GetCurrentInfo();
            if (info == null)
            {
                return;
            }

            if (!this.ReadSupplierCheck(info))
                return;

            IReadQuoteBillDetailViewModel quoteViewModel = ClassFactory.GetInstance<IReadQuoteBillDetailViewModel>();
            quoteViewModel.InitRead(info);
            quoteViewModel.Order();
        }

        /// <summary>
        /// Returns true when the supplier is already saved or the detail model reports
        /// CanSupplierSave as false. Otherwise the user is prompted: Cancel returns false, and OK
        /// calls SaveSupplierInfo and also returns false. In that case the calling action does not
        /// continue during this call.
        /// </summary>
        private bool ReadSupplierCheck(QuoteBillInfo info)
        {
            if (!info.IsSupplierSaved)
            {
                //增加供应商入库提示

                IReadQuoteBillDetailViewModel quoteViewModel = ClassFactory.GetInstance<IReadQuoteBillDetailViewModel>();
                quoteViewModel.InitRead(info);

                if (quoteViewModel.CanSupplierSave)
                {
                    if (MessageDialogView.ShowWarning(SelfView, "该供应商还未保存到供应商库，建议您先对供应商进行入库，否则无法生成采购订单，现在立即入库？",
                                                      MessageDialogButton.OKCancel) == MessageDialogResult.Cancel)
                        return false;
                    else
                        quoteViewModel.SaveSupplierInfo();

                    return false;

                }
            }
            return true;

        }

        /// <summary>
        /// Each active search field must match, and the first failed check excludes the bill. The
        /// item is cast to QuoteBillInfo without a type check.
        /// </summary>
        public override bool FilterItem(BillInfo info)
        {

            var quoteBillInfo = info as QuoteBillInfo;

            // The title search matches the parent inquiry's title or bill number. A bill whose
            // SuperiorInfo is not an InquireBillInfo is excluded while this field is set.
            if (GetUsingSearchValue("BillTitle").IsNotNullOrEmpty())
            {
                var inquireBillInfo = quoteBillInfo.SuperiorInfo as InquireBillInfo;
                if (inquireBillInfo == null || 
                    (
                     !inquireBillInfo.BillTitle.CompareContains(SearchList["BillTitle"]) &&
                     !inquireBillInfo.BillNo.CompareContains(SearchList["BillTitle"])))
                {
                    return false;
                }
            }

            // The supplier search falls through several fields: supplier name, then the supplier
            // custom number, then any product's name or custom number. The bill is excluded only
            // when all of them miss.
            if (GetUsingSearchValue("SupplierName").IsNotNullOrEmpty() &&
                    !quoteBillInfo.SupplierName.CompareContains(SearchList["SupplierName"]))
            {
                if (quoteBillInfo.SupplierInfo==null ||
                    !quoteBillInfo.SupplierInfo.SupplierCustomNo.CompareContains(SearchList["SupplierName"]))
                {
                    if (!quoteBillInfo.ProdInfos.Any(
                        x => x.ProdName.CompareContains(GetUsingSearchValue("SupplierName"))) &&
                         !quoteBillInfo.ProdInfos.Any(
                         x => x.ProdCustomNo.CompareContains(GetUsingSearchValue("SupplierName"))))
                    {
                        return false;
                    }
                }
            }

            // The status must equal the selected value exactly. "全部" or an empty value disables
            // the check.
            if (GetUsingSearchValue("BillStatus").IsNotNullOrEmpty() &&
                "全部" != SearchList["BillStatus"] &&
                quoteBillInfo.Status != SearchList["BillStatus"])
                return false;

            // Quotes from the online platform carry a nonzero QuabevoBillId; local ones have 0.
            if (GetUsingSearchValue("BillComeFrom").IsNotNullOrEmpty())
            {
                if (SearchList["BillComeFrom"] == "本地" && quoteBillInfo.QuabevoBillId != 0)
                {
                    return false;
                }
                if (SearchList["BillComeFrom"] == "在线平台" && quoteBillInfo.QuabevoBillId == 0)
                {
                    return false;
                }
            }

            // The range is inclusive at both ends and compared by date only. Bills without
            // QuoteDate skip the range checks entirely. DateTime.Parse uses the current culture.
            if (quoteBillInfo.QuoteDate != null)
            {
                if (GetUsingSearchValue("DateStart").IsNotNullOrEmpty() &&
                    quoteBillInfo.QuoteDate.Value.Date < DateTime.Parse(SearchList["DateStart"]).Date)
                    return false;
                if (GetUsingSearchValue("DateEnd").IsNotNullOrEmpty() &&
                    quoteBillInfo.QuoteDate.Value.Date > DateTime.Parse(SearchList["DateEnd"]).Date)
                    return false;
            }

            return true;
        }

        public override void FilterInfos(System.Windows.Input.KeyEventArgs e = null)
        {
            base.FilterInfos(e);

            // After filtering, the container's mark is set to the same key as
            // FilterAllManagerKeyEn.
            ContainerViewModel.SelectMarkName = "AllQuoteManager";
          
        }

    

        /// <summary>
        /// Loads the products and supplier of the current row into that row on demand. The list
        /// query therefore does not need to carry them.
        /// </summary>
        public void ItemSelectChanaged()
        {

            if (_infoCollectionView == null || _infoCollectionView.CurrentItem == null)
                return;

            QuoteBillInfo billInfo = _infoCollectionView.CurrentItem as QuoteBillInfo;
            if (billInfo==null)
            {
                return;
            }
            List<ProdInfoOfQuote> prodInfos =
                _quoteService.GetProdInfoOfBills(billInfo.BillNo).ToList();

            billInfo.ProdInfos = new ObservableCollection<ProdInfoOfQuote>(prodInfos);

            billInfo.SupplierInfo = _supplierInfoService.GetSupplierBySupplierNo(billInfo.FK_SUPPLIER_NO);       // 供应商信息


            // The lambda names ProdInfos, so the change notification is raised on this view model
            // under that name.
            NotifyOfPropertyChange(() => billInfo.ProdInfos);
        }

        /// <summary>
        /// Queries the service on every read. NotifyAll raises it so bindings pick up changes.
        /// </summary>
        public long OrderedQuoteCount
        {
            get
            {
                return _quoteService.OrderedQuoteCount();
            }
        }

        #region 添加下载报价单功能


        #region 重写FilterInfos方法
        /// <summary>
        /// These keys tell the base class which tree filter is active. "MonthQuote" and
        /// "TodayQuote" are the keys CompareMonth tests.
        /// </summary>
        protected override string FilterAllManagerKeyEn
        {
            get { return "AllQuoteManager"; }
        }


        protected override string FilterAllKeyEn
        {
            get { return "AllQuote"; }
        }

        protected override string FilterMonthKeyEn
        {
            get { return "MonthQuote"; }
        }

        protected override string FilterTodayKeyEn
        {
            get { return "TodayQuote"; }
        }

        #endregion



        public IList<QuabevoQuoteBillInfoResult> QuabevoQuoteBillInfos
        {
            get
            {
                return _quabevoQuoteBillInfos;
            }
            set
            {
                _quabevoQuoteBillInfos = value;
            }
        }

        /// <summary>
        /// Returns at once when not logged in. The whole method runs on the calling thread,
        /// normally the timer thread, and only the UI work is marshalled.
        /// </summary>
        public void DownLoadQuabevo(object obj)
        {
            if (!LoginStoring.IsLoginSuccess) return;

            // Only inquiries published online (nonzero QuabevoBillId) by the current user are
            // used. Their products are loaded here so the conversion can match products by
            // QuabevoProdId.
            List<InquireBillInfo> inquireBills = _inquireService.GetInquireMainInfos().Where(
                x => x.QuabevoBillId != 0 && x.QuabevoUserId == LoginStoring.UserId)
                .ToList();
            // A new dictionary is made on each run. Each inquiry is seeded with its current
            // highest quote index.
            _dicBillNo = new Dictionary<string, long>();

            foreach (var inquireBillInfo in inquireBills)
            {
                inquireBillInfo.ProdInfos = _inquireService.GetProdInfoOfBills(inquireBillInfo.BillNo).ToList();
                _dicBillNo[inquireBillInfo.BillNo] = _quoteService.GetQuoteMaxIndexNo(inquireBillInfo.BillNo);
            }
            List<QuoteBillInfo> quoteBillInfos = _quoteService.GetQuoteMainInfos().Where(x => x.QuabevoBillId != 0 && x.QuabevoUserId == LoginStoring.UserId)
                                       .ToList();

            // The request carries the online ids of both the user's inquiries and the user's
            // existing online quotes.
            var needDownloadInquire = inquireBills.Select(x => x.QuabevoBillId).ToList();
            var needDownloadQuote = quoteBillInfos.Select(x => x.QuabevoBillId).ToList();

            QuabevoQuoteResult result = QuabevoDownloadQuotationRequestInfo.New(LoginStoring.LoginName, needDownloadInquire, needDownloadQuote).Request<QuabevoQuoteResult>();

            bool isReturn = false;

            UIThread.Invoke(() =>
            {
                // The login check and status update run on the UI thread; when the login is gone
                // or the result carries an error, nothing from this result is stored.
                if (!LoginStoring.IsLoginSuccess || QuabevoEntityErrorChecker.HasError(result, SelfView)) isReturn = true;  //为了安全。
            });

            // An error, a lost login, or a null or empty result leaves storage unchanged.
            if (isReturn || result == null || result.QuabevoQuoteBillInfoResults == null || result.QuabevoQuoteBillInfoResults.Count == 0)
                return;

            QuabevoQuoteBillInfos = result.QuabevoQuoteBillInfoResults;
            List<QuoteBillInfo> quoteSyncs = new List<QuoteBillInfo>();

            // The list is iterated over a copy because entries that fail conversion are removed
            // from QuabevoQuoteBillInfos inside the loop.
            foreach (QuabevoQuoteBillInfoResult quabevoQuoteBillInfo in QuabevoQuoteBillInfos.ToList())
            {
                QuoteBillInfo quoteBillInfo2 = ConvertToQuoteBillInfo(quabevoQuoteBillInfo, inquireBills);
                if (quoteBillInfo2 == null)
                {
                    QuabevoQuoteBillInfos.Remove(quabevoQuoteBillInfo);
                    continue;
                }
                //判断该供应商是否已经入库
                quoteBillInfo2.IsSupplierSaved = _quoteService.GetQuoteInfos(false, 0, 1000)
                    .Any(x => x.SupplierName == quoteBillInfo2.SupplierName && x.IsSupplierSaved);
                // A converted quote is marked IsSupplierSaved when any quote returned by
                // GetQuoteInfos(false, 0, 1000) has the same supplier name and is already marked
                // saved. Each quote is saved as soon as it is converted.
                _quoteService.Save(quoteBillInfo2);
                quoteSyncs.Add(quoteBillInfo2);
            }

            // Each distinct inquiry among the remaining results has its quote count refreshed
            // once. The string id is parsed with long.Parse.
            var inquireIds = QuabevoQuoteBillInfos.Select(x => x.InquiryId).Distinct();
            foreach (var inquireId in inquireIds)
            {
                var inquiryId = long.Parse(inquireId);
                var tempInfo = inquireBills.FirstOrDefault(x => x.QuabevoBillId == inquiryId);
                _inquireService.RefreshQuoteCount(tempInfo);
            }


            // The UI refresh and the balloon happen only when at least one quote was converted.
            if (QuabevoQuoteBillInfos.Count > 0)
            {
                TaskbarIcon taskbarIcon = null;
                QuoteNotifyBalloon quoteNotifyBalloon = null;
                // UI refresh and the balloon control are created on the UI thread because
                // DownLoadQuabevo runs from a timer thread.
                UIThread.Invoke(() =>
                {

                    taskbarIcon = ((System.Windows.FrameworkElement)System.Windows.Application.Current.MainWindow).FindVisualChild<TaskbarIcon>();
                    quoteNotifyBalloon = new QuoteNotifyBalloon();
                    quoteNotifyBalloon.DataContext = this;

                    RefreshQuoteInfos(quoteSyncs);
                    RefreshData();
                    IInquireBillListManagerViewModel inquireListManagerViewModel = ClassFactory.GetInstance<IInquireBillListManagerViewModel>();
                    inquireListManagerViewModel.RefreshData();
                    ClassFactory.GetInstance<IHomeViewModel>().LoadTodoData(true);
                });
                // The balloon closes after 10000 ms.
                taskbarIcon.ShowCustomBalloon(quoteNotifyBalloon, PopupAnimation.Slide, 10000); //10s关闭
            }

        }

        //目的：实现报价单的下载。
        private QuoteBillInfo ConvertToQuoteBillInfo(QuabevoQuoteBillInfoResult quabevoQuoteBillInfo, IList<InquireBillInfo> inquireBills)
        {
            // Builds the local quote by copying the matching inquiry, then overwrites the
            // supplier, date and description fields from the downloaded quote.
            long inquiryId = long.Parse(quabevoQuoteBillInfo.InquiryId);
            var relatedInfo = inquireBills.FirstOrDefault(x => x.QuabevoBillId == inquiryId);

            var result = QuoteBillInfo.Copy(relatedInfo);
            result.QuabevoBillId = quabevoQuoteBillInfo.QuotationId;
            result.SupplierName = quabevoQuoteBillInfo.ComName;
            result.SupplierContacterName = quabevoQuoteBillInfo.UserName;
            // Gender is parsed as an integer; 0 gives false and any other value gives true.
            result.SupplierIsMr = Convert.ToBoolean(int.Parse(quabevoQuoteBillInfo.Gender));
            result.SupplierEmail = quabevoQuoteBillInfo.Email;
            result.QuoteDate = quabevoQuoteBillInfo.AddedTime;
            result.SupplierTelCountryNo = quabevoQuoteBillInfo.TelCountryNo;
            result.SupplierTelNo = quabevoQuoteBillInfo.ComTel;
            result.SupplierMobie = quabevoQuoteBillInfo.Mobile;

            result.QuabevoUserId = LoginStoring.UserId;
            result.QuoteDesc = quabevoQuoteBillInfo.QuotationDesc;

            foreach (var quabevoProd in quabevoQuoteBillInfo.ProdInfos)
            {
                // The product's position in the inquiry's list is used as the index into
                // result.ProdInfos, so both lists are taken to be in the same order. Any product
                // without a match returns null before a bill number is taken, so a discarded quote
                // uses no number.
                var prod = relatedInfo.ProdInfos.FirstOrDefault(x => x.QuabevoProdId == quabevoProd.QuabevoProdId);
                var index = relatedInfo.ProdInfos.IndexOf(prod);
                if (index == -1)
                {
                    return null;
                }

                var tempObj = result.ProdInfos[index];

                tempObj.UnitPrice = Convert.ToDecimal(quabevoProd.UnitPrice);


                // Missing values count as zero. For example, quantity 5 at price 12.50 with a
                // deduction of 2 gives 60.50, which is added to the AggregateAmount that Copy
                // produced.
                tempObj.Amount = tempObj.Quantity.GetValueOrDefault(0) * tempObj.UnitPrice.GetValueOrDefault(0) - tempObj.DeductAmount.GetValueOrDefault(0);
                result.AggregateAmount += tempObj.Amount;
            }
            // Expiry date and delivery days are copied only when the quote has exactly one
            // product.
            if (quabevoQuoteBillInfo.ProdInfos.Count == 1)
            {
                result.PriceExpiryDate = quabevoQuoteBillInfo.ProdInfos[0].EffectiveTime;
                result.DeliveryDays = quabevoQuoteBillInfo.ProdInfos[0].ShipDate;
            }
            // The suffix comes from the per-inquiry counter seeded in DownLoadQuabevo with the
            // highest existing quote index and is pre-incremented, so if the max is 3 the new
            // quote becomes "<inquiry no>-04"; "D2" pads to two digits but does not cap, so index
            // 100 yields "-100". The inquiry must be in _dicBillNo or the lookup throws.
            result.BillNo = string.Format("{0}-{1}", result.SuperiorInfo.BillNo, (++_dicBillNo[result.SuperiorInfo.BillNo]).ToString("D2"));
            // Attachments are taken only when both lists are present and split into the same
            // count. For example, ids "1,2" with names "a.pdf,b.doc" give two attachments;
            // mismatched counts give none.
            if (quabevoQuoteBillInfo.QuabevoAttIds != null && quabevoQuoteBillInfo.QuabevoAttNames != null)
            {
                var attNames = quabevoQuoteBillInfo.QuabevoAttNames.Split(',');
                string[] attIds = quabevoQuoteBillInfo.QuabevoAttIds.Split(',');
                if (attIds.Count() == attNames.Count())
                {
                    for (int i = 0; i < attIds.Count(); i++)
                    {
                        // InfoType is the extension including the dot, so "a.pdf" gives ".pdf" and
                        // a name with no dot gives an empty string.
                        var fileBytes = SOACaller20.DownloadFile(LoginStoring.UserId, attIds[i], "att");
                        var info = new AttachmentInfoOfBill()
                        {
                            AddedTime = DateTime.Now,
                            InfoName = attNames[i],
                            InfoPath = attNames[i],
                            InfoType = attNames[i].LastIndexOf(".") >= 0 ? attNames[i].Substring(attNames[i].LastIndexOf(".")) : string.Empty
                        };
                        // Each file is first written under the temp path. SaveAttachment then
                        // copies all of them into the document folder and rewrites each InfoPath.
                        SaveFileToTemp(fileBytes, info, UrlHelper.TempDocumentPath, result.BillNo);
                        result.AttachmentInfos.Add(info);
                    }
                    SaveAttachment(UrlHelper.DocumentPath, result);
                }
            }
            return result;
        }

        public void ShowQuoteNotifyBalloon()
        {
            //打开报价单
            IShellViewModel shellViewModel = ClassFactory.GetInstance<IShellViewModel>();
            shellViewModel.OpenMessageCenterInHomeView("UnReadQuote");
            ClassFactory.GetInstance<IShellViewModel>().OpenApp();

        }

        //目的：设置询价报价下载的时间间隔
        public void ResetDownloadInterval(double m)
        {
            // The first call creates the timer with no delay, so a download starts at once and
            // repeats every m minutes. Later calls reschedule the same timer with the same
            // immediate start.
            if (_timer == null)
                _timer = new Timer(x =>
                {
                    if (_isDownloading)
                    {
                        return;
                    }
                    try
                    {
                        _isDownloading = true;
                        DownLoadQuabevo(x);
                    }
                    catch (Exception)
                    { }
                    finally
                    {
                        _isDownloading = false;
                    }

                }, null, TimeSpan.FromMinutes(0), TimeSpan.FromMinutes(m));
            else
                _timer.Change(TimeSpan.FromMinutes(0), TimeSpan.FromMinutes(m));
        }


        private static void SaveFileToTemp(byte[] fileBytes, AttachmentInfoOfBill info, string tempDocumentPath, string billNo)
        {
            // The folder is the temp path plus a new GUID and the bill number, and the file gets
            // its own GUID name plus the extension. Equal attachment names therefore never
            // collide. The path is concatenated directly, so tempDocumentPath must end with a
            // separator.
            info.InfoPath = string.Format("{0}{1}\\{2}", tempDocumentPath, UrlHelper.GetGuid(), billNo);

            string fileName = string.Format("{0}\\{1}{2}", info.InfoPath, UrlHelper.GetGuid(), info.InfoType);


            if (!Directory.Exists(info.InfoPath))
            {
                Directory.CreateDirectory(info.InfoPath);
            }

            // FileMode.CreateNew throws if the file already exists.
            FileStream fileStream = new FileStream(fileName, FileMode.CreateNew);
            BinaryWriter writer = new BinaryWriter(fileStream);
            writer.Write(fileBytes);
            writer.Close();
            fileStream.Close();
            // InfoPath ends as the full temp file path, which SaveAttachment reads back.
            info.InfoPath = fileName;
        }


        //把返回报告中的附件信息（bytes，name）写入本地
        public bool SaveAttachment(string path, QuoteBillInfo quoteBillInfo)
        {
            // With no attachments this returns true without touching the disk.
            if (quoteBillInfo.AttachmentInfos.Count > 0)
            {
                // path is concatenated directly, so it must end with a separator.
                string dirPath = string.Format("{0}QuabevoData\\Files\\Atts\\{1}", path, quoteBillInfo.BillNo);
                foreach (var info in quoteBillInfo.AttachmentInfos)
                {
                    string tempPath = info.InfoPath;
                    // The final path keeps the file name from the temp path and places it under
                    // QuabevoData\Files\Atts\<bill no> in the given root.
                    info.InfoPath = string.Format("{0}\\{1}", dirPath, tempPath.Remove(0, tempPath.LastIndexOf("\\") + 1));
                    try
                    {
                        // The copy is skipped when the file already sits at its final path, and an
                        // existing target is overwritten. An I/O or access error returns false at
                        // once. Attachments copied before it stay in place, and the failing one's
                        // InfoPath already holds the new path.
                        if (tempPath != info.InfoPath)
                        {
                            if (!Directory.Exists(dirPath))
                            {
                                Directory.CreateDirectory(dirPath);
                            }
                            File.Copy(tempPath, info.InfoPath, true);
                        }

                    }
                    catch (IOException)
                    {
                        return false;
                    }
                    catch (UnauthorizedAccessException)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        //目的：刷新询价单数据状态(报价单的下载同步)
        public void RefreshQuoteInfos(List<QuoteBillInfo> quoteBillInfos)
        {

            // Reloads the shared quote cache, then pushes each synced quote into it.
            ListDataFactory.GetInstance().OtherModelLoadQuoteInfos();

            foreach (var info in quoteBillInfos)
            {
                ListDataFactory.GetInstance().RefreshQuote(info);
            }
            //只有界面上的数据变化
            ListCollectionView infoCache = _infoCollectionView as ListCollectionView;
            if (infoCache != null)
            {
                // ListCount is taken from the view, so it counts only the rows that pass the
                // current filter.
                ListCount = infoCache.Count;
            }
        }

        #endregion

        /// <summary>
        /// Maps the interface's InfosCount onto the base class property.
        /// </summary>
        int IQuoteBillListManagerViewModel.InfosCount
        {
            get { return base.InfosCount; }
            set { base.InfosCount = value; }
        }
    }
}
