/*
 * Hosts the warehouse bill screens: the incoming-bill list, the outgoing-bill list and the stock
 * info list, plus detail screens for new bills. On first activation it shows the incoming list and
 * hands counts of the other two lists to the UI thread. Tree view selections go through
 * FilterSelectedItemChanged. It asks any open detail whether it can be left, then either opens a
 * new-bill detail or shows one list, resets that list's search and applies a filter. The chosen
 * mark is kept in SelectMarkName so the next selection can be compared with it.
 */
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.Special;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Common.Threads;
using Quabevo.Domain.Modules.Bills;
using Quabevo.Module.Interface.WarehouseBill.ViewModels;
using Quabevo.Module.WarehouseBill.Views;
using Quabevo.Shell.Interface.ViewModels;
using NHibernate.Util;
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Reflection;
using Quabevo.Core.ViewModelComponent.ViewModels.Helpers;
using Quabevo.Core.WPF.Infrastructure.Controls.GridEx;
using Quabevo.Core.Container;
using Quabevo.Module.Interface.WarehouseBill.Repositories;
using Quabevo.Core.WPF.Infrastructure.Commands;
using Quabevo.Module.Repository.Interface;
using Quabevo.Module.Interface.WarehouseBill;
using Quabevo.Core.NH;
using Quabevo.Core.WPF.Infrastructure.Controls.TreeViewEx;
using Quabevo.Shell.Interface.Controllers;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using Quabevo.Domain.Modules.Specials;
using Quabevo.Core.ViewModelComponent.Mementos;
using Quabevo.Core.Common.Helpers;
using Quabevo.Domain.Modules.BillTypes;
using Quabevo.Domain.Modules.Reports;
using Caliburn.Micro;
using Quabevo.Core.ViewModelComponent.Attributes;
using Quabevo.Module.Interface.Report.DataObjects.Reports;
using Quabevo.Core.ViewModelComponent.ViewModels.Designers;

namespace Quabevo.Module.WarehouseBill.ViewModels
{
    public class ContainerWarehouseBillManagerViewModel : ContainerManagerViewModel<WarehouseInfo>, IContainerWarehouseBillManagerViewModel
    {
        #region DependencyRegion

        /// <summary>
        /// The list reported here follows the type of the active screen. An incoming-bill detail
        /// maps to the incoming list and an outgoing-bill detail to the outgoing list. Anything
        /// else, including a null ActiveItem or a list screen, falls back to the stock info list.
        /// </summary>
        public override IListManagerViewModel ListManagerViewModel
        {
            get
            {
                if (ActiveItem is IEnterWarehouseBillDetailViewModel)
                {
                    return EnterListManagerViewModel;
                }
                else if (ActiveItem is IOutWarehouseBillDetailViewModel)
                {
                    return OutListManagerViewModel;
                }
                else
                {
                    return InfoListManagerViewModel;
                }
            }
        }

        public IEnterWarehouseBillListManagerViewModel EnterListManagerViewModel
        {
            get
            {
                // Resolved from IocApp on every read rather than held in a field; the two
                // properties below do the same.
                return IocApp.Get<IEnterWarehouseBillListManagerViewModel>();
            }
        }

        public IOutWarehouseBillListManagerViewModel OutListManagerViewModel
        {
            get
            {
                return IocApp.Get<IOutWarehouseBillListManagerViewModel>();
            }
        }

        public IWarehouseInfoListManagerViewModel InfoListManagerViewModel
        {
            get
            {
                return IocApp.Get<IWarehouseInfoListManagerViewModel>();
            }
        }

        public bool IsShowWarehouseInfoGuideKnown
        {
            get
            {
                // Settings are loaded from UnitOfWork.AppSettingPath on every read, so the value
                // reflects the stored flag at that moment.
                AppSetting setting = AppSetting.LoadData(UnitOfWork.AppSettingPath);
                return !setting.WarehouseInfoGuideKnown;
            }
        }
        #endregion

        protected override void OnActivate()
        {
            base.OnActivate();

            // Only acts when no screen is active yet, so later reactivations keep whatever the
            // user had open.
            if (ActiveItem == null)
            {
                ViewManager.ShowList(EnterListManagerViewModel);
                // The counts are handed to UIThread.BeginInvoke rather than computed inline. They
                // fill InfosCount for the two lists that are not being shown, using row counts
                // from the repository.
                UIThread.BeginInvoke(()=>
                {
                    ((IReadOnlyListManagerViewModel)OutListManagerViewModel).InfosCount = IocApp.Get<IWarehouseBillRepository>().Query<OutWarehouseBillInfo>().RowCount();
                    ((IReadOnlyListManagerViewModel)InfoListManagerViewModel).InfosCount = IocApp.Get<IWarehouseBillRepository>().Query<WarehouseInfo>().RowCount();
                });
            }
        }

        /// <summary>
        /// MainBody (TreeView) SelectedItemChanged的响应
        /// </summary>
        /// <param name="e"></param>
        public void FilterSelectedItemChanged(RoutedPropertyChangedEventArgs<object> e = null)
        {
            // Stays empty when NewValue is not a TreeViewItem. An empty mark matches none of the
            // branches below and is only stored at the end.
            string selectMark = string.Empty;
            // With no event or no new value there is no mark to act on, so nothing changes.
            if (e == null || e.NewValue == null)
            {
                return;
            }
            else if (e.NewValue is TreeViewItem)
            {
                selectMark = (e.NewValue as TreeViewItemEx).SelectMark;
            }
            // The && pairs bind before the ||. Choosing "New…" again while a new bill of the same
            // kind is already open returns early, so the open draft is kept.
            if (selectMark.StartsWith("NewEnter") && ActiveItem is IEnterWarehouseBillDetailViewModel || selectMark.StartsWith("NewOut") && ActiveItem is IOutWarehouseBillDetailViewModel)
            {
                if ((ActiveItem as IDetailViewModel).DetailViewModelMode == DetailViewModelMode.New)
                {
                    return;
                }
            }

            // Reselecting the current mark does nothing unless a detail in New mode is open. In
            // that case it falls through, so the user can move from the draft back to the list.
            if (selectMark == SelectMarkName)
            {
                if (!(ActiveItem is IDetailViewModel) || ActiveItem is IDetailViewModel && (ActiveItem as IDetailViewModel).DetailViewModelMode != DetailViewModelMode.New)
                {
                    return;
                }
            }

            if (ActiveItem != null && ActiveItem is IDetailViewModel)
            {
                // If the open detail refuses to be left, the event is marked handled and the
                // method returns. ActiveItem and SelectMarkName then stay unchanged.
                if ((ActiveItem).SaftyGetProperty<bool, IDetailViewModel>(containerViewModel => containerViewModel.CanLeave()) == false)
                {
                    e.Handled = true;
                    return;
                }
            }

            // The checks run in this order, so a mark containing both "Enter" and "Out" takes the
            // incoming branch. "WarehouseInfo" is tested only after both.
            if (selectMark.Contains("Enter"))
            {
                if (selectMark == "NewEnter")
                {
                    // Opens a fresh incoming-bill detail; SelectMarkName is still set to
                    // "NewEnter" at the end of the method.
                    ViewManager.ShowDetail<IEnterWarehouseBillDetailViewModel>(DetailViewModelMode.New);
                }
                else
                {
                    SelectMarkName = selectMark;
                    ShowScreenInMe(EnterListManagerViewModel);
                    // SearchString, IsRelatedFiltered and LeftFilterKey are set through dynamic
                    // and bound at run time. A view model lacking one of them throws at that line.
                    dynamic dynamicViewModel = EnterListManagerViewModel as dynamic;
                    dynamicViewModel.SearchString = null;
                    dynamicViewModel.IsRelatedFiltered = false;
                    switch (selectMark)
                    {
                        // Only the "All" mark clears the filter. Other incoming marks keep the
                        // current filter and change only LeftFilterKey.
                        case "AllEnterManager":
                            EnterListManagerViewModel.InfoCollectionViewFilter(null);
                            break;
                        default:
                            break;
                    }
                    dynamicViewModel.LeftFilterKey = selectMark;
                }
            }
            else if (selectMark.Contains("Out"))
            {
                if (selectMark == "NewOut")
                {
                    // Same as the incoming branch: opens a new outgoing-bill detail in New mode.
                    ViewManager.ShowDetail<IOutWarehouseBillDetailViewModel>(DetailViewModelMode.New);
                }
                else
                {
                    SelectMarkName = selectMark;
                    ShowScreenInMe(OutListManagerViewModel);
                    dynamic dynamicViewModel = OutListManagerViewModel as dynamic;
                    dynamicViewModel.SearchString = null;
                    dynamicViewModel.IsRelatedFiltered = false;
                    switch (selectMark)
                    {
                        // As above, only "AllOutManager" clears the filter; other marks just set
                        // LeftFilterKey.
                        case "AllOutManager":
                            OutListManagerViewModel.InfoCollectionViewFilter(null);
                            break;
                        default:
                            break;
                    }
                    dynamicViewModel.LeftFilterKey = selectMark;
                }
            }
            else if (selectMark.Contains("WarehouseInfo"))
            {
                SelectMarkName = selectMark;
                ShowScreenInMe(InfoListManagerViewModel);
                dynamic dynamicViewModel = InfoListManagerViewModel as dynamic;
                dynamicViewModel.SearchString = null;
                dynamicViewModel.IsRelatedFiltered = false;
                switch (selectMark)
                {
                    case "WarehouseInfoManager":
                        InfoListManagerViewModel.InfoCollectionViewFilter(null);
                        break;
                    case "NegativeWarehouseInfo":
                        // Keeps rows whose current quantity is below zero, e.g. NowQuantity -3
                        // passes and 0 does not.
                        InfoListManagerViewModel.InfoCollectionViewFilter(p => p.SaftyGetProperty<bool, WarehouseInfo>(x => x.NowQuantity < 0 && x.NowQuantity != null));
                        break;
                    case "OverWarehouseInfo":
                        // Keeps rows above their upper limit when both values are set, e.g.
                        // NowQuantity 120 with UpperQuantity 100 passes, while 100 with 100 does
                        // not.
                        InfoListManagerViewModel.InfoCollectionViewFilter(p => p.SaftyGetProperty<bool, WarehouseInfo>(x => x.NowQuantity > x.UpperQuantity && x.NowQuantity != null && x.UpperQuantity != null));
                        break;
                    case "UnderWarehouseInfo":
                        // Keeps rows below their lower limit when both values are set, e.g.
                        // NowQuantity 5 with LowerQuantity 10 passes.
                        InfoListManagerViewModel.InfoCollectionViewFilter(p => p.SaftyGetProperty<bool, WarehouseInfo>(x => x.NowQuantity < x.LowerQuantity && x.NowQuantity != null && x.LowerQuantity != null));
                        break;
                    default:
                        break;
                }
                dynamicViewModel.LeftFilterKey = selectMark;
                // Each stock filter also writes a matching status text into the "WarehouseStatus"
                // search field, so the search box shows which filter is active.
                // "WarehouseInfoManager" clears the filter without setting this field.
                if (selectMark == "NegativeWarehouseInfo")
                {
                    InfoListManagerViewModel.SetSearchValue("WarehouseStatus", "负库存");
                }
                if (selectMark == "OverWarehouseInfo")
                {
                    InfoListManagerViewModel.SetSearchValue("WarehouseStatus", "超出库存上限");
                }
                if (selectMark == "UnderWarehouseInfo")
                {
                    InfoListManagerViewModel.SetSearchValue("WarehouseStatus", "低于库存下限");
                }
            }
            // Stored for every mark that gets this far, including "New…" marks and an empty mark.
            // The reselect check above compares against this value.
            SelectMarkName = selectMark;
        }
    }
}
