/*
 * Provides the receiver bill views of the module: a read-only receiver bill detail that only hands
 * its repository to its base, and a container that switches between the receiver bill list and the
 * returned bill list. The container's ListManagerViewModel follows the type of the active item.
 * FilterSelectedItemChanged reacts to the left-hand tree by opening a new bill detail or by
 * showing a list filtered by the selected node's mark. SelectMarkName keeps the last mark so that
 * clicking the same node again is ignored unless a detail is being created.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using NHibernate;
using NHibernate.Criterion;
using Microsoft.Win32;
using Quabevo.Core.Container;
using Quabevo.Core.NH;
using Quabevo.Core.ViewModelComponent;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.ViewModelComponent.Special;
using Quabevo.Core.WPF.Infrastructure;
using Quabevo.Core.WPF.Infrastructure.Controls.TreeViewEx;
using Quabevo.Core.WPF.Common.Threads;
using Quabevo.Core.Common;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Domain.Infrastructure;
using Quabevo.Domain.Modules.Bills;
using Quabevo.Module.ReceiverInfo;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Module.Interface.ReceiverInfo.Repositories;
using Quabevo.Module.Interface.ReceiverInfo.ViewModels;
using Quabevo.Module.Interface.ReturnedInfo.Repositories;
using Quabevo.Module.Interface.ReturnedInfo.ViewModels;

namespace Quabevo.Module.ReceiverInfo.ViewModels
{
    /// <summary>
    /// 入货单 只读细目
    /// </summary>
    internal class OnlyReadReceiverBillDetailViewModel : ReadReceiverBillDetailViewModel, IOnlyReadReceiverBillDetailViewModel
    {
        /// <summary>
        /// Adds no behaviour of its own; the repository goes straight to the base detail view
        /// model.
        /// </summary>
        public OnlyReadReceiverBillDetailViewModel(IReceiverBillRepository repository)
            : base(repository)
        {
            
        }
    }
}

namespace Quabevo.Module.ReceiverInfo.ViewModels
{
    /// <summary>
    /// Hosts either the receiver or the returned list, or their detail screens, as its active item.
    /// </summary>
    internal class ContainerReceiverBillManagerViewModel : ContainerManagerViewModel<ReceiverBillInfo>, IContainerReceiverBillManagerViewModel
    {
        /// <summary>
        /// Lets shared container code reach the list that matches the screen now shown, for example
        /// the receiver list while a receiver bill detail is open.
        /// </summary>
        public override IListManagerViewModel ListManagerViewModel
        {
            get
            {
                // Any active item that is not a receiver bill detail or the receiver list maps to
                // the returned list, including a null active item.
                if (ActiveItem is IReceiverBillDetailViewModel || ActiveItem is IReceiverBillListManagerViewModel)
                {
                    return ReceiverListManagerViewModel;
                }
                else
                {
                    return ReturnedListManagerViewModel;
                }
            }
        }

        /// <summary>
        /// Resolved from IocApp on every access rather than stored in a field.
        /// </summary>
        public IListManagerViewModel ReceiverListManagerViewModel
        {
            get
            {
                return IocApp.Get<IReceiverBillListManagerViewModel>();
            }
        }

        public IListManagerViewModel ReturnedListManagerViewModel
        {
            get
            {
                return IocApp.Get<IReturnedBillListManagerViewModel>();
            }
        }

        public bool IsShowNewReceiveGuideKnown
        {
            get
            {
                // The settings file is read again on every access, so a change to it shows without
                // reloading this view model.
                AppSetting appSetting = AppSetting.LoadData(UnitOfWork.AppSettingPath);

                //已知晓不再显示
                return !appSetting.NewReceiveGuideKnown;
            }
        }

        protected override void OnActivate()
        {
            base.OnActivate();

            // Only a first activation with nothing shown picks the default screen; a later
            // activation keeps the current item.
            if (ActiveItem == null)
            {
                ViewManager.ShowList(ReceiverListManagerViewModel);

                // The returned list is not shown here, so its count is filled in separately,
                // letting its entry show a total before it is opened.
                Action action = () =>
                {
                    IReturnedBillRepository returnedBillRepository = IocApp.Get<IReturnedBillRepository>();

                    // RowCount runs a count query over all ReturnedBillInfo rows without loading
                    // the rows.
                    ReturnedListManagerViewModel.InfosCount = returnedBillRepository.Query<ReturnedBillInfo>().RowCount();
                };

                // Deferred through UIThread.BeginInvoke rather than run inline in OnActivate.
                UIThread.BeginInvoke(action);
            }
        }

        /// <summary>
        /// 左侧菜单选中项目改变
        /// </summary>
        /// <param name="e">事件参数</param>
        public void FilterSelectedItemChanged(RoutedPropertyChangedEventArgs<object> e = null)
        {
            // Stays empty when the new tree value is not a TreeViewItem; an empty mark matches
            // neither branch below and only resets SelectMarkName.
            string selectMark = string.Empty;

            if (e != null && e.NewValue != null)
            {
                if (e.NewValue is TreeViewItem)
                {
                    selectMark = (e.NewValue as TreeViewItemEx).SelectMark;
                }
            }
            else
            {
                // With no event or no selected value there is nothing to route to.
                return;
            }

            //增加新单 如果活动项是相应的细目 并细目处于新建状态 则不改变
            if ((selectMark.StartsWith("NewReceiver") && ActiveItem is IReceiverBillDetailViewModel) ||
                (selectMark.StartsWith("NewReturned") && ActiveItem is IReturnedBillDetailViewModel))
            {
                // Re-clicking a new-bill node while that same kind of bill is already being
                // created would throw away the unsaved new bill.
                if ((ActiveItem as IDetailViewModel).DetailViewModelMode == DetailViewModelMode.New)
                {
                    return;
                }
            }

            //如果点击的目录名称和ActiveViewMark名称相等则也拒绝
            if (selectMark == SelectMarkName)
            {
                // A repeated click still goes through when the active item is a detail in New
                // mode, so clicking the current list node leaves the new bill.
                if (ActiveItem is IDetailViewModel == false ||
                    ( ActiveItem is IDetailViewModel &&  (ActiveItem as IDetailViewModel).DetailViewModelMode != DetailViewModelMode.New))
                {
                    return;
                }
            }

            //如果活动项不为空
            if (ActiveItem != null)
            {
                //如果活动项实现了细目接口
                if (ActiveItem is IDetailViewModel)
                {
                    // CanLeave lets the open detail refuse navigation, for example while it holds
                    // unsaved edits.
                    if (ActiveItem.SaftyGetProperty((IDetailViewModel containerViewModel) =>
                    {
                        return containerViewModel.CanLeave();
                    }) == false)
                    {
                        // Marking the event handled stops further handling of the tree change, and
                        // SelectMarkName is left unchanged.
                        e.Handled = true;
                        return;
                    }
                }
            }

            // Receiver is checked first, so a mark containing both words goes to the receiver
            // list.
            if (selectMark.Contains("Receiver") == true)
            {
                if (selectMark == "NewReceiver")
                {
                    ViewManager.ShowDetail<IReceiverBillDetailViewModel>(DetailViewModelMode.New);
                }
                else
                {
                    SelectMarkName = selectMark;

                    ShowScreenInMe(ReceiverListManagerViewModel);

                    // Written through dynamic, so SearchString and LeftFilterKey are bound at run
                    // time on whatever object IocApp returned.
                    dynamic dynamicView = ReceiverListManagerViewModel;

                    dynamicView.SearchString = null;

                    //如果是全部入货单
                    switch (selectMark)
                    {
                        case "AllReceiver":
                        case "AllReceiverManager":
                            {
                                // Only the two all-bill marks reapply the collection filter before
                                // the filter key is set.
                                ReceiverListManagerViewModel.InfoCollectionViewFilter();
                                break;
                            }
                    }

                    // Set last, after the search string is cleared and the filter is reapplied.
                    dynamicView.LeftFilterKey = selectMark;
                }
            }
            else if (selectMark.Contains("Returned") == true)
            {
                if (selectMark == "NewReturned")
                {
                    ViewManager.ShowDetail<IReturnedBillDetailViewModel>(DetailViewModelMode.New);
                }
                else
                {
                    SelectMarkName = selectMark;

                    ShowScreenInMe(ReturnedListManagerViewModel);

                    dynamic dynamicView = ReturnedListManagerViewModel;

                    dynamicView.SearchString = null;
                    // Only the returned list also drops its related-bill filter when a tree node
                    // is chosen.
                    dynamicView.IsRelatedFiltered = false;

                    switch (selectMark)
                    {
                        case "AllReturned":
                        case "AllReturnedManager":
                            {
                                ReturnedListManagerViewModel.InfoCollectionViewFilter();
                                break;
                            }
                    }

                    dynamicView.LeftFilterKey = selectMark;
                }
            }

            // Also records the mark for new-bill nodes, so a later click on the same node meets
            // the repeat check above.
            SelectMarkName = selectMark;
        }
    }
}
