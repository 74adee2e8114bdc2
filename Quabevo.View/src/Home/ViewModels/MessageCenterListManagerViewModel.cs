/*
 * Backs the tabbed to-do and message centre, where SelectedTabIndex drives loading. Activating the
 * screen, or choosing a tab while it is active, runs LoadSelectedTab. For the unread quote tab,
 * that rebuilds the unread quote list from the quote service. For the schedule tab, it activates
 * the schedule list instead, and deactivating the centre deactivates that list again. Ignore takes
 * the row selected in the loaded view's grid and hands it to the home view model, while the read
 * actions open detail screens or delegate to HomeViewModel. On initialization the instance
 * subscribes to the event aggregator for MessageCenterChangedEventMessage.
 */
namespace Quabevo.View.Home.ViewModels
{
	#region namespace

    using System.Collections.ObjectModel;
    using System.Linq;
    using Quabevo.Core.Container;
    using Quabevo.Data.Entity;
    using Quabevo.Data.Service;
    using Quabevo.Shell.Interface.ViewModels;
    using Quabevo.View.Interface;
    using Quabevo.View.Interface.QuoteBill;
    using Quabevo.Core.ViewModelComponent.ViewModels;
    using Quabevo.Data.Entity.Home;
    using Quabevo.Module.Bill.Base.Authority;
    using Quabevo.View.Home.Views;
    using Quabevo.View.Interface.Home;
    using System.Windows.Controls.Primitives;
    using Caliburn.Micro;
    #endregion

    internal class MessageCenterListManagerViewModel : ScreenViewModel, IMessageCenterListManagerViewModel, IHandle<MessageCenterChangedEventMessage>
    {
        #region fields

        /// <summary>
        /// Set once the view has loaded; until then GetCurInfo returns null, so Ignore does
        /// nothing.
        /// </summary>
        private MessageCenterListManagerView _view;
        private readonly IHomeViewModel _homeViewModel;
        private int _selectedTabIndex;

        #endregion 

        #region ctr

        public MessageCenterListManagerViewModel(IHomeViewModel homeViewModel)
        {
            _homeViewModel = homeViewModel;
        }

        #endregion

        #region property
        public override string DisplayName
        {
            get
            {
                return GetLanguageValue("ToDoList");
            }
        }

        public IHomeViewModel HomeViewModel
        {
            get { return _homeViewModel; }
        }

        public int SelectedTabIndex
        {
            get { return _selectedTabIndex; }
            set
            {
                // The value is stored before loading, so LoadSelectedTab reads the new index.
                _selectedTabIndex = value;
                NotifyOfPropertyChange(() => SelectedTabIndex);
                // A tab chosen while the centre is shown loads as on activation.
                if (IsActive)
                {
                    LoadSelectedTab();
                }
            }
        }

        #endregion 

        #region core

        protected override void OnInitialize()
        {
            base.OnInitialize();

            // Registers this instance with the container's event aggregator, so published
            // MessageCenterChangedEventMessage instances reach Handle.
            ClassFactory.GetInstance<IEventAggregator>().Subscribe(this);
        }

        protected override void OnActivate()
        {
            base.OnActivate();
            // Each activation reloads the current tab; for example, returning to the centre with
            // tab 3 chosen rebuilds the unread quotes.
            LoadSelectedTab();
        }

        protected override void OnDeactivate(bool close)
        {
            base.OnDeactivate(close);
            // The schedule list is activated again (and so reloaded) the next time it is shown.
            ScheduleListManagerViewModel.TryDeactivate(false);
        }

        /// <summary>
        /// 未读报价 reads the unread quotes; 日程 activates the schedule list it shows, which loads it.
        /// </summary>
        private void LoadSelectedTab()
        {
            // Any other index loads nothing here.
            if (SelectedTabIndex == 3)
            {
                RefreshUnReadQuoteData();
            }
            else if (SelectedTabIndex == 4)
            {
                ScheduleListManagerViewModel.TryActivate();
            }
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            // The cast uses 'as', so a view of another type leaves _view null, and no row can then
            // be ignored.
            _view = GetView() as MessageCenterListManagerView;
        }

        [Authority(Module = ModuleAuthority.TodoList_Center)]
        public void Ignore(string type)
        {
            // Nothing is ignored when no row is selected or the current tab has no row source.
            var info = GetCurInfo();
            if(info == null)
                return;

            // The home view model is resolved from the container here rather than taken from the
            // injected field.
            ClassFactory.GetInstance<IHomeViewModel>().Ignore(type,info);
        }

        [Authority(Module = ModuleAuthority.OrderBill_Query)]
        public void ReadOrderBillDetail(OrderDelayInfo info)
        {
            // Passes straight through to the injected home view model.
            this.HomeViewModel.ReadOrderBillDetail(info);
        }

        #endregion 

        #region methods

        /// <summary>
        /// 未读报价
        /// </summary>
        public ObservableCollection<UnReadQuoteInfo> UnReadQuoteInfos { get; private set; }

        /// <summary>
        /// Reads the supplier quotes not read yet (deleted ones left out).
        /// </summary>
        public void RefreshUnReadQuoteData()
        {
            var quoteService = ClassFactory.GetInstance<IQuoteService>();
            // Without a registered quote service, the previous collection and its bindings stay as
            // they were.
            if (quoteService == null)
                return;
            // A new collection is built on each refresh instead of clearing the old one, so the
            // property change raised after the loop is what makes the view rebind.
            UnReadQuoteInfos = new ObservableCollection<UnReadQuoteInfo>();
            foreach (var item in quoteService.NoReadQuoteInfos().Where(x => !x.IsDeleted))
            {
                // Product info is fetched per bill only when it is missing and is stored on the
                // item itself.
                if (item.UIProdInfos == null)
                    item.UIProdInfos = quoteService.GetProdInfoOfBills(item.BillNo);
                UnReadQuoteInfos.Add(UnReadQuoteInfo.New(item));
            }
            NotifyOfPropertyChange(() => UnReadQuoteInfos);
        }

        /// <summary>
        /// Opens the quote read screen of an unread quote.
        /// </summary>
        public void ReadQuoteBillDetail(UnReadQuoteInfo info)
        {
            if (info == null)
                return;
            // The full bill is loaded again by BillNo rather than built from the list item, then
            // shown read-only.
            var billInfo = ClassFactory.GetInstance<IQuoteService>().GetQuoteBillInfo(info.BillNo);
            ViewManager.ShowDetail<IReadQuoteBillDetailViewModel>(DetailViewModelMode.ReadOnly, billInfo);
        }

        /// <summary>
        /// 日程: the schedule list shown in the schedule tab.
        /// </summary>
        public IScheduleListManagerViewModel ScheduleListManagerViewModel
        {
            // Resolved from the container on every read rather than held in a field.
            get { return ClassFactory.GetInstance<IScheduleListManagerViewModel>(); }
        }

        public void RefreshScheduleListData()
        {
            // Only raises a change notification so bindings read the property again; no data is
            // fetched here.
            NotifyOfPropertyChange(() => ScheduleListManagerViewModel);
        }

        public void NotifyScheduleChange()
        {

        } 

        #endregion 

        #region private

        private ITodoInfo GetCurInfo()
        {
            if (_view == null)
                return null;

            // Only tab 0 has a row source, and within it only the first inner tab of
            // OrderDeliveryTabControl; for example, tab 0 with inner index 1 yields null.
            switch (SelectedTabIndex)
            {
                case 0://运单
                    if (_view.OrderDeliveryTabControl.SelectedIndex == 0)
                    {
                        // A selected row that does not implement ITodoInfo gives null.
                        return _view.OrderDelayDataGrid.SelectedItem as ITodoInfo;
                    }
                    else
                    {
                        return null;
                    }
                default:
                    return null;
            }
        }
        #endregion


        public void Handle(MessageCenterChangedEventMessage message)
        {

        }
    }
}
