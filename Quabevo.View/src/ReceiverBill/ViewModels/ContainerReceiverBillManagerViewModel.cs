/*
 * Hosts the receiving and returned-goods screens, switching between a receiving list, a returned
 * list and their detail views inside one container. A tree of filter marks drives navigation:
 * FilterSelectedItemChanged checks whether the current detail may be left and calls Navigate,
 * which shows the matching list, clears its search and sets its left filter key. ChangeActiveItem
 * works the other way and keeps SelectMarkName in step with whichever screen became active, so the
 * tree highlights it. The create actions no longer open receiving or returned bills. After a
 * notice and a check that no stock-check bill is still open, they open inbound or outbound
 * warehouse bill details instead.
 */
#region Using

using System.Windows;
using System.Windows.Controls;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Common.Threads;
using Quabevo.Core.WPF.Infrastructure;
using Quabevo.Core.WPF.Infrastructure.Commands;
using Quabevo.Core.WPF.Infrastructure.Controls.TreeViewEx;
using Quabevo.Data.Entity.Returned;
using Quabevo.Data.Entity.Warehouse;
using Quabevo.Data.Repository;
using Quabevo.Data.Service;
using Quabevo.Module.Bill.Base;
using Quabevo.Shell.Interface;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.View.Interface.Receiver;
using Quabevo.View.Interface.Report.ViewModels;
using Quabevo.View.Interface.ReturnedBill;
using Quabevo.View.Interface.WarehouseBill;
using Quabevo.View.WarehouseBill.ViewModels;
using Caliburn.Micro;
using Quabevo.Special.Theme.Views;
using Quabevo.Core.ViewModelComponent.Special;



#endregion


namespace Quabevo.View.ReceiverBill.ViewModels
{
    /// <summary>
    /// 收退货功能ViewModel
    /// </summary>
    internal class ContainerReceiverBillManagerViewModel : BussContainerManagerViewModel, IContainerReceiverBillManagerViewModel
    {
        #region Properties

        /// <summary>
        /// Backing field for the lazily created receiving list; it stays null until the property is
        /// first read.
        /// </summary>
        private IReceiverBillListManagerViewModel _receiverListManagerViewModel;

        /// <summary>
        /// 收货List
        /// </summary>
        public IReceiverBillListManagerViewModel ReceiverListManagerViewModel
        {
            get
            {
                // The list is resolved from ClassFactory on first access and cached, so later
                // reads return the same instance and its filter and search state carry over
                // between navigations.
                return _receiverListManagerViewModel ??
                        (_receiverListManagerViewModel = ClassFactory.GetInstance<IReceiverBillListManagerViewModel>());
            }
        }

        private IReturnedBillListManagerViewModel _returnedListManagerViewModel;

        /// <summary>
        /// 退货List
        /// </summary>
        public IReturnedBillListManagerViewModel ReturnedListManagerViewModel
        {
            get
            {
                // Resolved and cached on first read like the receiving list, so the returned list
                // keeps its state across switches.
                return _returnedListManagerViewModel ??
                        (_returnedListManagerViewModel = ClassFactory.GetInstance<IReturnedBillListManagerViewModel>());
            }
        }

        #endregion


        #region Construtors


        public ContainerReceiverBillManagerViewModel()
        {
            // Caliburn.Micro's AssemblySource lists the assemblies searched when matching views to
            // view models, so this assembly must be registered before its views can be located.
            var assembly = System.Reflection.Assembly.GetExecutingAssembly();

            // The Contains check keeps repeated construction from adding the same assembly twice.
            if (!AssemblySource.Instance.Contains(assembly))
                AssemblySource.Instance.Add(assembly);
        }

        #endregion


        #region Overriden Methods

        public override IListManagerViewModel ListManagerViewModel
        {
            get
            {
                // Only a receiving detail maps to the receiving list; any other active item,
                // including null or the receiving list itself, maps to the returned list.
                if (ActiveItem is IReceiverBillDetailViewModel)
                    return ReceiverListManagerViewModel;
                else
                    return ReturnedListManagerViewModel;
            }
        }

        public bool IsShowNewReceiveGuideKnown
        {
            get
            {
                // Settings are loaded on every read, so the value reflects what was last saved
                // rather than a cached copy.
                var appSetting = AppSetting.LoadData();
                return !appSetting.NewReceiveGuideKnown;
            }
        }

        public bool IsShowReturnedMergedGuideKnown
        {
            get
            {
                // The returned-bill guide is suppressed when no returned bills exist: a row count
                // of 0 gives false whatever the saved setting says; otherwise it shows until
                // ReturnedMergedGuideKnown is set.
                var receiveService = ClassFactory.GetInstance<IReturnedBillInfoService>();
                var rowCount = receiveService.GetRowCount();

                if (rowCount == 0)
                    return false;
                var appSetting = AppSetting.LoadData();
                return !appSetting.ReturnedMergedGuideKnown;
            }
        }

        public void NotifyReturnedMergedGuideKnown()
        {
            // The getter reads fresh data each time, so raising the change notification makes
            // bound views query the service and settings again.
            NotifyOfPropertyChange(() => IsShowReturnedMergedGuideKnown);
        }
        /// <summary>
        /// 界面激活组后判定
        /// </summary>
        protected override void OnActivate()
        {
            base.OnActivate();
            // Only the first activation with nothing shown opens the receiving list; later
            // activations keep whatever screen is already active.
            if (ActiveItem == null)
            {
                ViewManager.ShowList(this.ReceiverListManagerViewModel);

                // The returned-bill count is queued on the UI thread rather than run inline, so
                // the receiving list is shown before the count query runs.
                UIThread.BeginInvoke(() =>
                {
                    ReturnedListManagerViewModel.InfosCount = ClassFactory.GetInstance<IReturnedBillInfoService>().GetRowCount();
                });
            }
        }

        /// <summary>
        /// 当前ViewModel更换，处理NewFlag的索引显示
        /// </summary>
        /// <param name="newItem"></param>
        /// <param name="closePrevious"></param>
        protected override void ChangeActiveItem(IScreenViewModel newItem, bool closePrevious)
        {
            base.ChangeActiveItem(newItem, closePrevious);

            // List screens keep an existing mark, turning the initial "AllManager" into
            // "AllReceiverManager"; with no mark yet, the list's type picks the "All…" mark.
            if (newItem is IListManagerViewModel)
            {
                if (SelectMarkName.IsNotNullOrEmpty())
                {
                    if (SelectMarkName == "AllManager")
                        SelectMarkName = "AllReceiverManager"; // 初始化打开时
                    else
                        NotifyOfPropertyChange(() => SelectMarkName);
                }
                else
                {
                    if (newItem is IReceiverBillListManagerViewModel)
                        SelectMarkName = "AllReceiverManager";
                    else if (newItem is IReturnedBillListManagerViewModel)
                        SelectMarkName = "AllReturnedManager";

                }
            }
            else if (newItem is IDetailViewModel &&
                (newItem as IDetailViewModel).DetailViewModelMode == DetailViewModelMode.New)
            {
                if (newItem is IReceiverBillDetailViewModel)
                    SelectMarkName = "NewReceiver";
                else
                    SelectMarkName = "NewReturned";
            }
            else if (newItem is IDetailViewModel &&
                  (newItem as IDetailViewModel).DetailViewModelMode == DetailViewModelMode.ReadOnly)
            {
                // A read-only detail inherits the list's filter key. An empty key or "AllManager"
                // becomes the list-specific "All…" mark, so with the receiving list and key
                // "AllManager" the mark is "AllReceiverManager", while any other key such as a
                // custom filter is reused as is.
                SelectMarkName = this.ListManagerViewModel.LeftFilterKey.IsNullOrEmpty() || this.ListManagerViewModel.LeftFilterKey == "AllManager"
                    ? (this.ListManagerViewModel is IReceiverBillListManagerViewModel ? "AllReceiverManager" : "AllReturnedManager")
                    : this.ListManagerViewModel.LeftFilterKey;
            }

            // Notification is raised even when no branch changed the mark, so the tree
            // re-highlights it after every switch, including for detail modes other than New and
            // ReadOnly.
            NotifyOfPropertyChange(() => SelectMarkName);
            // 通知Shell，IsSelectChildViewModelVisible发生变化。
            ClassFactory.GetInstance<IShellViewModel>().NotifyOfPropertyChange("IsSelectChildViewModelVisible");

        }

        #endregion


        #region Filter Method


        // 筛选导航
        public void FilterSelectedItemChanged(RoutedPropertyChangedEventArgs<object> e = null)
        {
            // A NewValue that is neither null nor a TreeViewItem leaves key empty; Navigate then
            // matches no branch, and SelectMarkName ends up empty.
            string key = string.Empty;
            if (e == null || e.NewValue == null)
            {
                key = null;
            }
            else if (e.NewValue is TreeViewItem)
            {
                key = (e.NewValue as TreeViewItemEx).SelectMark;
            }

            // key is null when the event args or their NewValue are null, and then nothing is
            // navigated.
            if (key == null)
                return;

            // Clicking a "New…" mark while a new detail of the same kind is already open does
            // nothing, so the unsaved draft stays in place.
            if ((key.StartsWith("NewReceiver") && ActiveItem is IReceiverBillDetailViewModel) ||
                (key.StartsWith("NewReturned") && ActiveItem is IReturnedBillDetailViewModel))
            {
                if ((ActiveItem as IDetailViewModel).DetailViewModelMode == DetailViewModelMode.New)
                    return;
            }

            // Reselecting the current mark does nothing on a list. On a saved detail it returns to
            // the list only if the detail agrees to be left. A new detail falls through to the
            // normal checks below.
            if (key == SelectMarkName)
            {
                if (!(this.ActiveItem is IDetailViewModel))
                    return;

                if ((this.ActiveItem as IDetailViewModel).DetailViewModelMode != DetailViewModelMode.New)
                {
                    if (ActiveItem.SaftyGetProperty((IDetailViewModel containerViewModel) => containerViewModel.CanLeave()))
                        Navigate(key);
                    return;
                }
            }

            // Before leaving any detail, CanLeave must agree; if it refuses, the event is marked
            // handled and no navigation happens.
            if (ActiveItem != null && ActiveItem is IDetailViewModel)
            {
                if (!ActiveItem.SaftyGetProperty((IDetailViewModel containerViewModel) => containerViewModel.CanLeave()))
                {
                    // e is non-null here because a null e gives a null key, which returns earlier.
                    e.Handled = true;
                    return;
                }
            }

            Navigate(key);

            // Navigate already sets SelectMarkName for list keys; this also records the mark for
            // the "New…" keys, which Navigate returns from early.
            SelectMarkName = key;


        }

        private void Navigate(string key)
        {
            // Keys are routed by substring, and "Receiver" is tested first, so a key containing
            // both words goes to the receiving branch.
            if (key.Contains("Receiver"))
            {
                // A new receiving bill opens as a detail without changing SelectMarkName here;
                // ChangeActiveItem sets the mark once the new detail becomes active.
                if (key == "NewReceiver")
                {
                    //新建收货
                    ViewManager.ShowDetail<IReceiverBillDetailViewModel>(DetailViewModelMode.New);
                    return;
                }

                SelectMarkName = key;
                ShowScreenInMe(ReceiverListManagerViewModel);

                // SearchString and LeftFilterKey are set through dynamic, so they are bound at
                // runtime on the concrete list object; a missing member throws a
                // RuntimeBinderException there.
                dynamic receiverList = ReceiverListManagerViewModel;
                receiverList.SearchString = null;

                // Only the "All…" keys clear the collection filter. Other keys keep the current
                // filter, and LeftFilterKey, set last, records which mark is selected.
                switch (key)
                {
                    case "AllReceiver":
                    case "AllReceiverManager":
                        ReceiverListManagerViewModel.InfoCollectionViewFilter(null);
                        break;
                }
                receiverList.LeftFilterKey = key;

            }
            else if (key.Contains("Returned"))
            {
                //新建的框架统一处理了【ListManagerViewModel】和【DetailManagerViewModel】的要切换的逻辑【CanLose】和【在此切换详细界面】
                if (key == "NewReturned")
                {
                    //新建退货
                    ViewManager.ShowDetail<IReturnedBillDetailViewModel>(DetailViewModelMode.New);
                    return;
                }

                SelectMarkName = key;
                ShowScreenInMe(ReturnedListManagerViewModel);

                // Mirrors the receiving branch: search is cleared before the filter key is
                // applied, and only "AllReturned" or "AllReturnedManager" reset the collection
                // filter.
                dynamic returnedList = ReturnedListManagerViewModel;
                returnedList.SearchString = null;

                switch (key)
                {
                    case "AllReturned":
                    case "AllReturnedManager":
                        ReturnedListManagerViewModel.InfoCollectionViewFilter(null);
                        break;
                }
                returnedList.LeftFilterKey = key;
            }
        }

        #endregion



        #region ReportShop method

        public void OpenReportShop()
        {
            ClassFactory.GetInstance<IReportShopListManagerViewModel>().OpenReportShop("4");
        }



        #endregion

        public void NewButtonPreHandle(RoutedEventArgs e, string key)
        {
            // The routed event is marked handled first, so other handlers that skip handled events
            // do not run, even for keys that match neither branch.
            e.Handled = true;
            if (key=="NewReceiver")
            {
                // Only the receiving path writes a behavior log entry before opening the dialog.
                BehaviorLogAttribute.Write("收货单-新建收货单");
                CreateReceiverBill(SelfView);
            }
            else if (key == "NewReturned")
            {
                CreateReturnedBill(SelfView);
            }
        }

        /// <summary>
        /// 新建收货单
        /// 不强制是进货
        /// </summary>
        /// <param name="owner"></param>
        public void CreateReceiverBill(System.Windows.Window owner,object obj=null)
        {
            // The notice comes first; nothing is created unless the dialog returns OK, and closing
            // it any other way aborts.
            var res= MessageDialogView.ShowDialog(owner, "收货与入库合并啦，请直接新建入库单。如已有收货单，请点击工具栏批量处理按钮哦。",
            MessageDialogButton.OK, MessageDialogImage.Information, "新建入库单");

            if (res == MessageDialogResult.OK)
            {
                //  如果盘点中需要弹出提示，不允许进行操作
                if (!this.IsAllBillsFinished(owner))
                    return;
                //入库单
                ViewManager.ShowDetail<IEnterWarehouseBillDetailViewModel>(DetailViewModelMode.New, obj);
            }
        }

        /// <summary>
        /// 新建退货单
        /// </summary>
        /// <param name="owner"></param>
        public void CreateReturnedBill(System.Windows.Window owner, object obj = null)
        {
            // This notice is owned by SelfView, while the stock-check warning below uses the owner
            // parameter.
            var res = MessageDialogView.ShowDialog(this.SelfView,
                  "退货与出库合并啦，请直接新建出库单。如已有退货单，请手动流转为出库单哦。",
                  MessageDialogButton.OK, MessageDialogImage.Information, "新建出库单");

            if (res == MessageDialogResult.OK)
            {
                // 如果盘点中需要弹出提示，不允许进行操作
                if (!this.IsAllBillsFinished(owner))
                    return;
                //出库单
                var detail = ClassFactory.GetInstance<IOutWarehouseBillDetailViewModel>() as OutWarehouseBillDetailViewModel;
                // The detail is cast to its concrete type so OutType can be set on its CurrentInfo
                // after ShowDetail has run. The new outbound bill then starts as a returned-goods
                // out type.
                ViewManager.ShowDetail(detail, DetailViewModelMode.New, obj);
                detail.CurrentInfo.OutType = OutType.ReturnedOut;
            }
        }
        /// <summary>
        /// 判断盘点单是否全部结束，未结束时弹出提示
        /// </summary>
        /// <param name="owner"></param>
        public bool IsAllBillsFinished(System.Windows.Window owner)
        {
            var checkWbService = ClassFactory.GetInstance<ICheckWarehouseBillInfoService>();
            // Creation is blocked while any stock-check bill is still open: the user sees a
            // warning and callers get false and stop before opening a detail.
            if (!checkWbService.IsAllBillsFinished())
            {
                MessageDialogView.ShowWarning(owner, "有正在进行中的盘点单，请先结束盘点再操作哦！", MessageDialogButton.OK);
                return false;
            }
            return true;
        }

    }
}
