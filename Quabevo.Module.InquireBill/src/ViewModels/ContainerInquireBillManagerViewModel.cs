/*
 * Hosts the inquiry and quotation screens in one container and routes left-tree selections to
 * them. FilterSelectedItemChanged turns the selected node's SelectMark key into one of three
 * things: a new-mode detail screen, the compare-quotation screen, or one of two list managers with
 * a matching row filter. It records the key in SelectMarkName so that selecting the same node
 * again can be ignored. Before switching, it asks an open detail screen whether it can be left.
 * ListManagerViewModel reports which list belongs to the active screen, and OnActivate opens the
 * inquiry list when nothing is shown yet.
 */
using System;
using System.Linq;
using Quabevo.Core.ViewModelComponent.Infrastructure.Zh;
using Quabevo.Core.ViewModelComponent.Special;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Common.Threads;
using Quabevo.Core.WPF.Infrastructure.Controls.TreeViewEx;
using Quabevo.Domain.Modules.Bills;
using Quabevo.Module.Interface.InquireBill.ViewModels;
using Quabevo.Module.Interface.QuoteBill.ViewModels;
using Quabevo.Shell.Interface.ViewModels;
using System.Windows;
using System.Windows.Controls;
using Quabevo.Module.Interface.QuoteBill.Repositories;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.NH;

namespace Quabevo.Module.InquireBill.ViewModels
{
    internal class ContainerInquireBillManagerViewModel : ContainerManagerViewModel<InquireBillInfo>, IContainerInquireBillManagerViewModel
    {
        /// <summary>
        /// Any screen that is not an inquiry detail or the inquiry list, including the quotation
        /// comparison, maps to the quotation list manager.
        /// </summary>
        public override IListManagerViewModel ListManagerViewModel
        {
            get
            {
                if (ActiveItem is IInquireBillDetailViewModel || ActiveItem is IInquireBillListManagerViewModel)
                {
                    return InquireListManagerViewModel;
                }
                return QuoteListManagerViewModel;
            }
        }
        public IInquireBillListManagerViewModel InquireListManagerViewModel
        {
            get
            {
                // Resolved from the container on every read rather than kept in a field; whether
                // each read returns the same instance depends on how the container registers the
                // type.
                return IocApp.Get<IInquireBillListManagerViewModel>();
            }
        }
        public IQuoteBillListManagerViewModel QuoteListManagerViewModel
        {
            get
            {
                return IocApp.Get<IQuoteBillListManagerViewModel>();
            }

        }

        public bool IsShowCompareQuotaionGuideKnown
        {
            get
            {
                // Settings are reloaded from UnitOfWork.AppSettingPath on every read, and the
                // result is true while the CompareQuotaionGuideKnown flag is still false.
                var appSetting = AppSetting.LoadData(UnitOfWork.AppSettingPath);
                return !appSetting.CompareQuotaionGuideKnown;
            }
        }

        protected override void OnActivate()
        {

            base.OnActivate();

            // Only when no screen is active yet, so reactivating the container keeps whatever
            // screen was already open.
            if (ActiveItem == null)
            {
                ViewManager.ShowList(InquireListManagerViewModel);
                // BeginInvoke queues the quotation row count on the UI dispatcher to run after
                // OnActivate returns, rather than running the count query inside activation.
                UIThread.BeginInvoke(new Action(() =>
              {
                  QuoteListManagerViewModel.InfosCount = IocApp.Get<IQuoteBillRepository>().Query<QuoteBillInfo>().RowCount();
              }));
            }
        }

        /// <summary>
        /// 左树选中行改变
        /// </summary>
        /// <param name="e">the e.</param>
        public void FilterSelectedItemChanged(RoutedPropertyChangedEventArgs<object> e = null)
        {
            //当前操作行的左树key
            var key = string.Empty;
            // With no event argument or no new selection there is no key, so nothing is done.
            if (e != null && e.NewValue != null)
            {
                if (e.NewValue is TreeViewItem)
                {
                    key = (e.NewValue as TreeViewItemEx).SelectMark;
                }
            }
            else
                return;
            #region 新增或编辑状态下右树选择时的预处理
            // && binds tighter than ||, so each New key is paired with its own detail type:
            // selecting NewInquire while a new inquiry is already being drafted returns without
            // replacing the draft.
            if (key.StartsWith("NewInquire") && ActiveItem is IInquireBillDetailViewModel ||
                key.StartsWith("NewQuote") && ActiveItem is IQuoteBillDetailViewModel)
            {
                if ((ActiveItem as IDetailViewModel).DetailViewModelMode == DetailViewModelMode.NewMode)
                {
                    return;
                }
            }
            // Selecting the current node again is ignored, e.g. clicking AllInquire while its list
            // is shown; it continues only when a new-mode detail is open, so the same node can be
            // used to leave the draft.
            if (key == SelectMarkName)
            {
                if (!(ActiveItem is IDetailViewModel) || ActiveItem is IDetailViewModel && (ActiveItem as IDetailViewModel).DetailViewModelMode != DetailViewModelMode.NewMode)
                {
                    return;
                }
            }
            if (ActiveItem != null) if (ActiveItem is IDetailViewModel)
                {
                    // e is non-null here because of the earlier return; marking it handled and
                    // returning leaves SelectMarkName unchanged when the detail refuses to be
                    // left.
                    if (ActiveItem.SaftyGetProperty<bool, IDetailViewModel>(containerViewModel => containerViewModel.CanLeave()) == false)
                    {
                        e.Handled = true;
                        return;
                    }
                }
            #endregion

            #region Inquire
            // Keys are matched by substring in this order, so a key containing both Inquire and
            // Quote takes the inquiry branch; CompareQuotaion contains neither word and reaches
            // the last branch.
            if (key.Contains("Inquire"))
            {

                if (key == "NewInquire")
                {
                    ViewManager.ShowDetail<IInquireBillDetailViewModel>(mode: DetailViewModelMode.NewMode);
                }
                else
                {
                    SelectMarkName = key;
                    this.ShowScreenInMe(InquireListManagerViewModel);
                    // dynamic defers member lookup to run time: SearchString, CompareMonth and
                    // LeftFilterKey are bound on the actual list manager, and a missing member
                    // throws only when its line runs.
                    dynamic listManagerViewModel = InquireListManagerViewModel;
                    listManagerViewModel.SearchString = null;
                    // A key with no case here leaves the previous row filter in place, while
                    // LeftFilterKey still changes.
                    switch (key)
                    {
                        case "AllInquire":
                        case "AllInquireManager":
                            // A null filter removes the row filter, so every inquiry is listed.
                            InquireListManagerViewModel.InfoCollectionViewFilter(null);
                            break;
                        case "TodayInquire":
                        case "MonthInquire":
                            // Today and Month share one filter; CompareMonth receives the key so
                            // it can tell the two apart.
                            this.InquireListManagerViewModel.InfoCollectionViewFilter(p => p.SaftyGetProperty<bool, InquireBillInfo>(x => listManagerViewModel.CompareMonth(x, key)));
                            break;
                        case "NoQuotationInquire":
                            this.InquireListManagerViewModel.InfoCollectionViewFilter(p => p.SaftyGetProperty<bool, InquireBillInfo>
                                                                                                (x => x.SubordinateInfosCount == 0));
                            break;
                    }

                    listManagerViewModel.LeftFilterKey = key;
                    //选择“无报价请购单”时左树与右树的联动效果
                    if (key == "NoQuotationInquire")
                    {
                        InquireListManagerViewModel.SetSearchValue("BillStatus", "无报价");
                    }
                }
            }
            #endregion

            #region Quote
            else if (key.Contains("Quote"))
            {

                if (key == "NewQuote")
                {
                    ViewManager.ShowDetail<IQuoteBillDetailViewModel>(mode: DetailViewModelMode.NewMode);
                }
                else
                {
                    SelectMarkName = key;
                    this.ShowScreenInMe(QuoteListManagerViewModel);
                    dynamic listManagerViewModel = QuoteListManagerViewModel;
                    listManagerViewModel.SearchString = null;
                    // Only the quote list also has IsRelatedFiltered reset before the new filter
                    // is applied.
                    listManagerViewModel.IsRelatedFiltered = false;
                    switch (key)
                    {
                        case "AllQuote":
                        case "AllQuoteManager":
                            QuoteListManagerViewModel.InfoCollectionViewFilter(null);
                            break;
                        case "TodayQuote":
                        case "MonthQuote":
                            this.QuoteListManagerViewModel.InfoCollectionViewFilter(p => p.SaftyGetProperty<bool, QuoteBillInfo>(x => listManagerViewModel.CompareMonth(x, key)));
                            break;
                        case "OrderedQuote":
                            // Keeps rows whose Status equals the same status string written to the
                            // BillStatus search field.
                            this.QuoteListManagerViewModel.InfoCollectionViewFilter(p => p.SaftyGetProperty<bool, QuoteBillInfo>(x => x.Status == "已订购"));
                            this.QuoteListManagerViewModel.SetSearchValue("BillStatus", "已订购");

                            break;
                    }
                    listManagerViewModel.LeftFilterKey = key;
                    //选择“已订购报价单”时左树与右树的联动效果
                    if (key == "OrderedQuote")
                    {
                        QuoteListManagerViewModel.SetSearchValue("BillStatus", "已订购");
                    }
                }
            }
            #endregion

            #region 询报价比较
            else if (key == "CompareQuotaion")
            {
                // Opened read-only; with this screen active, ListManagerViewModel reports the
                // quotation list manager.
                ViewManager.ShowDetail<ICompareQuotaionViewModel>(mode: DetailViewModelMode.Read);
            }
            #endregion

            // Every branch that gets here records the key, including NewInquire, NewQuote and
            // CompareQuotaion, and the re-selection check above compares against this value.
            SelectMarkName = key;
        }
    }
}
