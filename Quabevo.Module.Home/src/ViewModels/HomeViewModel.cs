/*
 * Drives the home screen of a purchasing client. Step headers and counters raise change
 * notifications for binding. Schedule entries come from the schedule list view model and are
 * filtered for the calendar, warnings and reminders. Message-center, schedule and evaluation
 * actions open child views, and the shared child window is expanded or collapsed around them. Each
 * activation refreshes message counts and reminders, and initialization fills the evaluation list
 * with built-in entries that a background call may replace with remote ones.
 */
namespace Quabevo.Module.Home.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Net.NetworkInformation;
    using System.Security.Cryptography;
    using System.Text;
    using System.Threading.Tasks;
    using System.Windows.Data;
    using Quabevo.Core.ViewModelComponent.Special;
    using Quabevo.Core.Infrastructure.Extensions;
    using Quabevo.Core.Infrastructure.Helpers;
    using Quabevo.Core.Container;
    using Quabevo.Core.WPF.Common.Threads;
    using Quabevo.Core.WPF.Infrastructure.Controls;
    using Quabevo.Domain.Modules.QuabevoInfo;
    using Quabevo.Domain.Modules.Products;
    using Quabevo.Domain.Modules.Home;
    using Quabevo.Module.Interface.Home.ViewModels;
    using Quabevo.Core.ViewModelComponent.ViewModels;
    using Quabevo.Shell.Interface.ViewModels;
    using Quabevo.Special.Theme.Views;
    using Quabevo.Core.NH;
    using Quabevo.Module.Interface.Infrastructure.Repositories;
    using Quabevo.Module.Home.Specific;
    using Quabevo.Core.Common.SOACaller;
    using Quabevo.Core.Common.Helpers;

    internal partial class HomeViewModel : ListManagerViewModel<ProdInfo>, IHomeViewModel
    {
        #region Property0
        /// <summary>
        /// Cap on stored schedules: NewSchedule and NewScheduleWithTime refuse to open the editor
        /// once _scheduleInfos holds this many entries. The dialog text repeats the same figure, so
        /// both must change together.
        /// </summary>
        private const int MaxScheduleCount = 30;
        private string _prodInfoHeader = "第1步：录入物品信息";

        public string ProdInfoHeader
        {
            get { return _prodInfoHeader; }
            set
            {
                _prodInfoHeader = value; NotifyOfPropertyChange(() => ProdInfoHeader);
            }
        }

        private string _supplierInfoHeader = "第2步：录入供应商信息";

        /// <summary>
        /// Backed by _myComanyInfoHeader, which is declared further down with its default header
        /// text.
        /// </summary>
        public string MyCompanyInfoHeader
        {
            get { return _myComanyInfoHeader; }
            set
            {
                _myComanyInfoHeader = value; NotifyOfPropertyChange(() => MyCompanyInfoHeader);
            }
        }

        private int _prodNum;

        /// <summary>
        /// Written by InitActivityResult on a background task or by OpenActivityPage on the
        /// caller's thread, and read by IsActivityAvailable.
        /// </summary>
        private QuabevoActivityResult _quabevoActivityResult;

        /// <summary>
        /// True only when a result was loaded and both its link and its key are non-empty; a result
        /// with a link but an empty key still hides the activity.
        /// </summary>
        public bool IsActivityAvailable
        {
            get
            {
                if (_quabevoActivityResult == null || _quabevoActivityResult.LinkUrl.IsNullOrEmpty() ||
                    _quabevoActivityResult.Key.IsNullOrEmpty())
                    return false;

                return true;

            }
        }

        /// <summary>
        /// The service call runs off the UI thread, then the loaded callback is invoked back on the
        /// UI thread so it can update bound state.
        /// </summary>
        private void InitActivityResult()
        {
            WpfTask.FactoryStartNew(() =>
            {
                _quabevoActivityResult = SOAHelper.GetActivity<QuabevoActivityResult>();

                UIThread.Invoke(OnActivityResultLoaded);
            });
        }

        [LoginAuthor]
        public void OpenActivityPage()
        {
            // Fetches the activity again instead of reusing the cached result, so the link
            // reflects the service's current answer; a null answer leaves the page unopened.
            _quabevoActivityResult = SOAHelper.GetActivity<QuabevoActivityResult>();

            if (_quabevoActivityResult == null)
                return;

            // The token source joins the activity key, MAC address, computer name and client id
            // with "##" separators before being turned into a token.
            var orginString = string.Format("{0}##{1}##{2}##{3}", _quabevoActivityResult.Key, Computer.MacAddress, Computer.ComputerName, Computer.ClientId);
            var token = SOACaller20.Create64Token(Encoding.UTF8.GetBytes(orginString));

            // The token is the only query parameter added here; the URL then goes through the
            // login helper before the browser opens it.
            var url = string.Format("{0}?token={1}", _quabevoActivityResult.LinkUrl, token);

            url = LoginStoring.CreateUrlWithLogon(url);
            HttpHelper.OpenUrl(url);
        }

        /// <summary>
        /// RequstNum is how many evaluations are asked for; ShowNum is how many are shown and the
        /// minimum the response must hold before it replaces the built-in entries.
        /// </summary>
        private const int RequstNum = 10;
        private const int ShowNum = 2;
        #endregion

        #region ProdProperty
        /// <summary>
        /// Re-runs the GetInfos filter against the current date on every read, so the count can
        /// drop at midnight without any list change.
        /// </summary>
        public int ScheduleCount { get { return GetInfos().Count(); } }

        #region CalendarView

        private string _calendarScheduleTime;

        public string CalendarScheduleTime
        {
            get { return _calendarScheduleTime; }
            // Setting the selected calendar time also recalculates SpecialTimeSchedules; methods
            // below set it to empty first, which clears that selection.
            set { _calendarScheduleTime = value; SetSpecialTimeSchedules(); }
        }

        /// <summary>
        /// True whenever any schedule is loaded, regardless of its date or reminder flag.
        /// </summary>
        public bool ShowMore
        {
            get { return _scheduleInfos != null && _scheduleInfos.Any(); }
        }

        /// <summary>
        /// One entry per distinct appointment time among non-ignored reminders, past ones included;
        /// Distinct compares the full DateTime, so two entries on the same day at different hours
        /// give two items.
        /// </summary>
        public IList<DateTime> WarnList
        {
            get { return GetNotKnownInfos().Select(item => item.AppointmentTime.GetValueOrDefault()).Distinct().ToList(); }
        }


        /// <summary>
        /// Keeps timed, non-ignored entries on or after midnight today, so an appointment earlier
        /// today still counts. All three getters return an empty list when nothing is loaded, and
        /// otherwise a lazy query over the live list that sees later additions.
        /// </summary>
        public IEnumerable<ScheduleInfo> GetInfos()
        {
            if (_scheduleInfos == null)
                return new List<ScheduleInfo>();

            return _scheduleInfos.Where(item => item.AppointmentTime.HasValue && !item.IsIgnoreRemind && item.AppointmentTime >= DateTime.Now.Date);
        }

        /// <summary>
        /// Same filter as GetInfos without the lower date bound.
        /// </summary>
        public IEnumerable<ScheduleInfo> GetNotKnownInfos()
        {
            if (_scheduleInfos == null)
                return new List<ScheduleInfo>();

            return _scheduleInfos.Where(item => item.AppointmentTime.HasValue && !item.IsIgnoreRemind);
        }

        /// <summary>
        /// Every timed entry, including those whose reminder was ignored.
        /// </summary>
        public IEnumerable<ScheduleInfo> GetAllInfos()
        {
            if (_scheduleInfos == null)
                return new List<ScheduleInfo>();

            return _scheduleInfos.Where(item => item.AppointmentTime.HasValue);
        }

        const double Interval = 1000 * 60;

        /// <summary>
        /// Builds a token from the UTF-8 bytes, then rotates it left by one character: "abcd"
        /// becomes "bcda". Tokens of length 0 or 1 are returned unchanged.
        /// </summary>
        private string CreateGuideToken(string baseString)
        {
            var bytes = Encoding.UTF8.GetBytes(baseString);
            var token = SOACaller20.Create64Token(bytes);

            if (token.Length > 1)
            {
                return token.Substring(1) + token[0];
            }

            return token;
        }

        /// <summary>
        /// Reads the settings file on every access and returns true when the stored GuideKonwn flag
        /// is false.
        /// </summary>
        public bool IsGuideKonwn
        {
            get
            {
                var appSetting = AppSetting.LoadData(UnitOfWork.AppSettingPath);
                return !appSetting.GuideKonwn;
            }
        }

        public static string GetDatabaseFilePath(string name)
        {
            // Returns an empty string when the registry has no version. Otherwise the path is
            // built under the user's Personal folder, for example
            // <Personal>\FocusChina\QuabevoCaigou\<version>\<name>.
            var version = SysHelper.GetRegistryCurrentUserOfQuabevoClientValue("Version");

            if (!string.IsNullOrEmpty(version))
            {
                var path = string.Format(@"{0}\FocusChina\QuabevoCaigou\{1}\{2}", Environment.GetFolderPath(Environment.SpecialFolder.Personal), version, name);

                return path;
            }

            return string.Empty;
        }

        #endregion

        /// <summary>
        /// ScheduleRemind assigns this the schedule list view model's own list reference, so
        /// schedules added here go into that list.
        /// </summary>
        private IList<ScheduleInfo> _scheduleInfos;

        /// <summary>
        /// A separate auto-property from _scheduleInfos; HasKnown returns early when it is null or
        /// empty.
        /// </summary>
        public IList<ScheduleInfo> ScheduleInfos { get; set; }

        public IList<ScheduleInfo> SpecialTimeSchedules { get; set; }
        #endregion

        #region OnRead/OnLoaded/OnInitialized/OnActivated
        /// <summary>
        /// Resolved from the container on each access.
        /// </summary>
        public override IContainerManagerViewModel ContainerViewModel
        {
            get { return IocApp.Get<IContainerHomeManagerViewModel>(); }
        }

        /// <summary>
        /// A null repository or any exception from resolving or querying it yields false.
        /// </summary>
        public bool HasDemoDate()
        {
            var hasDemoData = false;

            try
            {
                var phoneUserProcessedRepository = IocApp.Get<IStatisticCountRepository>();
                if (phoneUserProcessedRepository != null)
                {
                    hasDemoData = phoneUserProcessedRepository.IsDemoShow();
                }
            }
            catch (Exception)
            {
                hasDemoData = false;
            }


            return hasDemoData;
        }

        /// <summary>
        /// "More" maps to the first tab with a nonzero count, in the order unread quote, delay,
        /// delivery, negative, and falls back to unread quote when all are zero. With
        /// UnReadQuoteCount 0 and DelayCount 3 the Delay tab, index 1, opens.
        /// </summary>
        public void OpenMessageCenter(string tab)
        {
            if (tab == "More")
            {
                if (UnReadQuoteCount > 0)
                {
                    tab = "UnReadQuote";
                }
                else if (DelayCount > 0)
                {
                    tab = "Delay";
                }
                else if (DeliveryCount > 0)
                {
                    tab = "Delivery";
                }
                else if (NegativeCount > 0)
                {
                    tab = "Negative";
                }
                else
                {
                    tab = "UnReadQuote";
                }
            }


            // Each case selects message-center tab 0 to 3, activates it and expands the child
            // window; _childView must already be set by ChildViewLoaded. Unrecognized tab names do
            // nothing.
            switch (tab)
            {
                case "UnReadQuote":
                    {
                        var ns = IocApp.Get<IMessageCenterListManagerViewModel>();
                        ns.SelectedTabIndex = 0;
                        ActivateItem(ns);
                        _childView.WindowState = ChildViewState.Expand;

                        break;
                    }
                case "Delay":
                    {
                        var ns = IocApp.Get<IMessageCenterListManagerViewModel>();
                        ns.SelectedTabIndex = 1;
                        ActivateItem(ns);
                        _childView.WindowState = ChildViewState.Expand;

                        break;
                    }
                case "Delivery":
                    {
                        var ns = IocApp.Get<IMessageCenterListManagerViewModel>();
                        ns.SelectedTabIndex = 2;
                        ActivateItem(ns);
                        _childView.WindowState = ChildViewState.Expand;

                        break;
                    }
                case "Negative":
                    {
                        var ns = IocApp.Get<IMessageCenterListManagerViewModel>();
                        ns.SelectedTabIndex = 3;
                        ActivateItem(ns);
                        _childView.WindowState = ChildViewState.Expand;

                        break;
                    }
            }
        }

        protected ChildWindow _childView;

        /// <summary>
        /// Keeps the window and subscribes to Closing so counts refresh when it closes; each call
        /// adds one more handler.
        /// </summary>
        public virtual void ChildViewLoaded(ChildWindow childWindow)
        {
            _childView = childWindow;
            _childView.Closing += _childView_Closing;
        }

        private void _childView_Closing(object sender, CancelEventArgs e)
        {
            MessageCenterCount();
        }

        /// <summary>
        /// Plain auto-properties set by the count refresh; their setters raise no change
        /// notification.
        /// </summary>
        public int DelayCount { get; set; }
        public int DeliveryCount { get; set; }
        public int UnReadQuoteCount { get; set; }
        public int NegativeCount { get; set; }


        public string SumCount { get; set; }

        public bool ShowMessageMore { get; set; }

        public bool HasValidOurInfo { get; set; }
        public bool HasPurchaseOrderInfo { get; set; }
        public bool HasReceiverInfo { get; set; }
        public bool HasPaymentrecordInfo { get; set; }

        public bool HasValidProd { get; set; }

        public bool HasValidSupplier { get; set; }


        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
        }

        /// <summary>
        /// Evaluations load once at initialization, while OnActivate refreshes counts, home
        /// reminders and schedules on every activation.
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();

            GetEvaluations();
        }

        protected override void OnActivate()
        {
            base.OnActivate();
            MessageCenterCount();

            HomeRemind();
            ScheduleRemind();
        }
        #endregion

        #region 提醒功能

        private void RefreshScheduInfo()
        {
        }

        /// <summary>
        /// Clears the calendar selection, then takes the schedule list view model's list. A null
        /// list is replaced by a new empty collection that is not shared with that view model.
        /// </summary>
        public void ScheduleRemind()
        {
            CalendarScheduleTime = String.Empty;
            IScheduleListManagerViewModel vm = IocApp.Get<IScheduleListManagerViewModel>();
            _scheduleInfos = vm.ScheduleInfos ?? new ObservableCollection<ScheduleInfo>();
            NotifyScheduleChange();

            RefreshScheduInfo();

        }

        /// <summary>
        /// The completion callback collapses the child window and then stops for a non-ScheduleInfo
        /// result, a missing list or an Id already present, so an entry that is already listed is
        /// not added twice. Only a new entry is added, announced to bindings and confirmed with a
        /// popup.
        /// </summary>
        public void NewSchedule()
        {
            CalendarScheduleTime = string.Empty;
            if (_scheduleInfos != null && _scheduleInfos.Count >= MaxScheduleCount)
            {
                MessageDialogView.ShowDialog(SelfView, "日程上限为30条，可以删除已过期日程释放空间。", MessageDialogButton.OK, MessageDialogImage.Information);
                return;
            }

            var vm = IocApp.Get<IScheduleDetailViewModel>();

            if (vm == null)
                return;

            vm.LoadNew<ScheduleInfo>(x =>
            {
                if (_childView != null) _childView.WindowState = ChildViewState.Collapse;

                var info = x as ScheduleInfo;

                if (info == null)
                    return;

                if (_scheduleInfos == null) return;

                if (_scheduleInfos.Any(item => item.Id == info.Id))
                    return;

                _scheduleInfos.Add(info);

                NotifyScheduleChange();

                MessagePopUpPanel.Show("Message_NewSuccessfully");
            });

            // The editor is activated and the window expanded only after the callback is
            // registered.
            ActivateItem(vm);

            if (_childView != null) _childView.WindowState = ChildViewState.Expand;
        }

        /// <summary>
        /// Opens the editor pre-filled with the selected calendar time, and falls back to
        /// NewSchedule when nothing is selected.
        /// </summary>
        public void NewScheduleWithTime()
        {
            // Read before the property is cleared, because setting it to empty discards the
            // selection.
            string selectedTime = CalendarScheduleTime;
            if (String.IsNullOrEmpty(selectedTime))
            {
                NewSchedule();
                return;
            }
            CalendarScheduleTime = String.Empty;

            if (_scheduleInfos != null && _scheduleInfos.Count >= MaxScheduleCount)
            {
                MessageDialogView.ShowDialog(SelfView, "日程上限为30条，可以删除已过期日程释放空间。", MessageDialogButton.OK, MessageDialogImage.Information);
                return;
            }

            var vm = IocApp.Get<IScheduleDetailViewModel>();

            if (vm == null)
                return;
            ScheduleInfo info = new ScheduleInfo { AppointmentTime = Convert.ToDateTime(selectedTime) };

            vm.LoadNew<ScheduleInfo>(info, x =>
            {
                if (_childView != null) _childView.WindowState = ChildViewState.Collapse;
                var item = x as ScheduleInfo;

                if (item == null)
                    return;

                if (_scheduleInfos == null) return;

                if (_scheduleInfos.Any(i => i.Id == item.Id))
                    return;

                _scheduleInfos.Add(item);

                NotifyScheduleChange();

                MessagePopUpPanel.Show("Message_NewSuccessfully");
            });

            ActivateItem(vm);

            if (_childView != null) _childView.WindowState = ChildViewState.Expand;
        }


        public void OpenScheduleList()
        {
            CalendarScheduleTime = String.Empty;
            ViewManager.ShowDialog<IScheduleListManagerViewModel>();
        }

        /// <summary>
        /// Opens the list only when the selected time parses as a date, using that value as both
        /// search bounds; otherwise nothing happens and the selection stays.
        /// </summary>
        public void OpenScheduleListWithTime()
        {
            var vm = IocApp.Get<IScheduleListManagerViewModel>();

            if (vm == null)
                return;

            DateTime currentTime;
            if (!String.IsNullOrEmpty(_calendarScheduleTime) && DateTime.TryParse(_calendarScheduleTime, out currentTime))
            {
                // The string is passed before the property is reset below.
                vm.SetSearchCondition(CalendarScheduleTime, CalendarScheduleTime, true);

                CalendarScheduleTime = String.Empty;

                ViewManager.ShowDialog(vm);
            }
        }

        public void CloseCalendarReminderCanvas()
        {
            CalendarScheduleTime = String.Empty;
        }

        /// <summary>
        /// Marks the entry as handled in the schedule list view model, then sets IsIgnoreRemind on
        /// the local entry with the same positive Id, which removes it from GetInfos,
        /// GetNotKnownInfos and WarnList.
        /// </summary>
        public void HasKnown(ScheduleInfo info)
        {
            if (info == null)
                return;

            CalendarScheduleTime = String.Empty;

            if (ScheduleInfos == null || !ScheduleInfos.Any()) return;

            var vm = IocApp.Get<IScheduleListManagerViewModel>();
            if (vm == null)
                return;

            vm.HasKnown(info);

            if (_scheduleInfos != null)
            {
                var scheduleInfo = _scheduleInfos.FirstOrDefault(item => item.Id == info.Id);

                if (scheduleInfo != null && scheduleInfo.Id > 0)
                {
                    scheduleInfo.IsIgnoreRemind = true;
                }
                NotifyScheduleChange();
            }
        }

        /// <summary>
        /// success is set by the editor callback when it yields an EvaluationInfo and is checked
        /// after ShowDialog returns, so the thank-you dialog appears only if the callback ran by
        /// then.
        /// </summary>
        public void Evaluate()
        {
            var vm = IocApp.Get<IEvaluationDetailViewModel>();
            var success = false;
            vm.LoadNew<EvaluationInfo>(x =>
            {
                if (x is EvaluationInfo)
                {
                    success = true;
                }
            });

            ViewManager.ShowDialog(vm);
            if (success)
            {
                MessageDialogView.ShowSuccess(base.SelfView, "评价已提交，感谢您的反馈！  \r\n诚邀您加入用户QQ交流群（群号：12345678）。");
            }
        }

        #endregion

        #region 评论功能

        public List<EvaluationInfo> EvaluationInfos { get; set; }

        public ICollectionView EvaluationView { get; private set; }

        /// <summary>
        /// Reuses the same list instance when one exists, and the default view is taken over that
        /// list so the built-in entries show at once. A background task, skipped when no network is
        /// available, requests RequstNum entries and replaces the list only when at least ShowNum
        /// arrive; the refresh is marshalled back to the UI thread.
        /// </summary>
        public void GetEvaluations()
        {
            if (EvaluationInfos == null)
            {
                EvaluationInfos = new List<EvaluationInfo>();
            }
            else
            {
                EvaluationInfos.Clear();
            }
            EvaluationView = CollectionViewSource.GetDefaultView(EvaluationInfos);

            EvaluationInfos.AddRange(GetClientEvaluationInfos());

            EvaluationView.Refresh();

            Task.Factory.StartNew(() =>
                {
                    if (!NetworkInterface.GetIsNetworkAvailable()) return;

                    var data = SOAHelper.GetEvaluation<IList<QuabevoEvaluationInfo>>(RequstNum);

                    // With 10 entries returned, GetRandom picks one index from 0 to 4 and one from
                    // 5 to 9.
                    if (data != null && data.Count >= ShowNum)
                    {
                        List<int> randomNums;
                        GetRandom(out randomNums, data.Count, ShowNum);
                        EvaluationInfos.Clear();
                        foreach (int index in randomNums)
                        {
                            EvaluationInfos.Add(QuabevoEvaluationInfo.ConvertBack(data[index]));
                        }
                        UIThread.Invoke(() => EvaluationView.Refresh());
                    }
                });
        }


        /// <summary>
        /// The two fixed entries shown until, or instead of, remote evaluations.
        /// </summary>
        private static IEnumerable<EvaluationInfo> GetClientEvaluationInfos()
        {
            List<EvaluationInfo> list = new List<EvaluationInfo>
            {
                new EvaluationInfo
                {
                    OurCityText = "南京市",
                    EvaluateContent = "可以公开发布询价单到示例采购网，在软件上就能看报价，特别方便。",
                    OurContactName = "王女士",
                },
                new EvaluationInfo
                {
                    OurCityText = "呼伦贝尔市",
                    EvaluateContent = "我已经把采购工作都转移到软件管理，报表中心太强大了，很好用。",
                    OurContactName = "李女士",
                }
            };
            return list;
        }

        /// <summary>
        /// When totalNum is at most randomNum, every index is returned in order. Otherwise one
        /// index comes from the lower half [0, totalNum/2) and, if more are wanted, one from the
        /// upper half [totalNum/2, totalNum), so the two never collide. For totalNum 7 the halves
        /// are 0 to 2 and 3 to 6, and no more than two indices are ever returned.
        /// </summary>
        private static void GetRandom(out List<int> randomNums, int totalNum, int randomNum = 2)
        {
            randomNums = new List<int>();
            if (totalNum <= randomNum)
            {
                for (int i = 0; i < totalNum; i++)
                {
                    randomNums.Add(i);
                }   
                return;
            }

            // A new Random is created on each call.
            Random random = new Random();
            int temp = totalNum / 2;
            int number = random.Next(0, temp);
            randomNums.Add(number);

            if (randomNums.Count >= randomNum)
                return;

            int tempNumber = random.Next(temp, totalNum);
            randomNums.Add(tempNumber);
        }
        #endregion

        #region UI Theme
        /// <summary>
        /// Counters like this one raise change notifications so bound home-screen figures update
        /// when assigned.
        /// </summary>
        public int ProdNum
        {
            get { return _prodNum; }
            set { _prodNum = value; NotifyOfPropertyChange(() => ProdNum); }
        }

        private decimal _orderAmount;

        public decimal OrderAmount
        {
            get { return _orderAmount; }
            set { _orderAmount = value; NotifyOfPropertyChange(() => OrderAmount); }
        }

        private decimal _receiverAmount;

        public decimal ReceiverAmount
        {
            get { return _receiverAmount; }
            set { _receiverAmount = value; NotifyOfPropertyChange(() => ReceiverAmount); }
        }

        private decimal _paymentrecordAmount;

        public decimal PaymentrecordAmount
        {
            get { return _paymentrecordAmount; }
            set { _paymentrecordAmount = value; NotifyOfPropertyChange(() => PaymentrecordAmount); }
        }

        public string SupplierInfoHeader
        {
            get { return _supplierInfoHeader; }
            set
            {
                _supplierInfoHeader = value; NotifyOfPropertyChange(() => SupplierInfoHeader);
            }
        }

        private int _supplierNum;

        /// <summary>
        /// Default header text that MyCompanyInfoHeader exposes.
        /// </summary>
        private string _myComanyInfoHeader = "第3步：录入我的公司信息";

        public int SupplierNum
        {
            get { return _supplierNum; }
            set { _supplierNum = value; NotifyOfPropertyChange(() => SupplierNum); }
        }


        /// <summary>
        /// Default purchase-order header until it is assigned elsewhere.
        /// </summary>
        private string _purchaseOrderInfoHeader = "订单信息未录入";

        public string PurchaseOrderInfoHeader
        {
            get { return _purchaseOrderInfoHeader; }
            set
            {
                _purchaseOrderInfoHeader = value; NotifyOfPropertyChange(() => PurchaseOrderInfoHeader);
            }
        }

        private int _purchaseOrderNum;

        public int PurchaseOrderNum
        {
            get { return _purchaseOrderNum; }
            set { _purchaseOrderNum = value; NotifyOfPropertyChange(() => PurchaseOrderNum); }
        }
        #endregion

        #region NotUsed

        private string MD5Converter(string str)
        {
            MD5 md5 = new MD5CryptoServiceProvider();
            byte[] from = Encoding.UTF8.GetBytes(str);
            byte[] to = md5.ComputeHash(from);
            md5.Clear();
            return BitConverter.ToString(to).Replace("-", "").ToLower();
        }
        #endregion
    }
}
