/*
 * Hosts the inquiry-bill and quote-bill screens in one container and keeps the left tree's
 * selected key, SelectMarkName, in step with the screen being shown. A tree selection comes in
 * through FilterSelectedItemChanged. That method first checks whether the current detail screen
 * may be left, then hands the key to Navigate. Navigate opens a new bill, shows a list with a
 * filter, or opens the quotation comparison. Each time the active screen changes, ChangeActiveItem
 * works the tree key back out from the new screen, so navigation by code also updates the tree.
 * Both list managers come from ClassFactory on every access.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.Special;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Common.Threads;
using Quabevo.Core.WPF.Infrastructure.Controls.TreeViewEx;
using Quabevo.Data.Entity;
using Quabevo.Data.Service;
using Quabevo.Module.Bill.Base;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.View.Interface.InquireBill;
using Quabevo.View.Interface.QuoteBill;
using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.InquireBill.ViewModels
{
    class ContainerInquireBillManagerViewModel : BussContainerManagerViewModel, IContainerInquireBillManagerViewModel
    {
        private readonly IInquireService _inquireService;
        private readonly IQuoteService _quoteService;

        public ContainerInquireBillManagerViewModel(IInquireService inquireService, IQuoteService quoteService)
        {
            _inquireService = inquireService;
            _quoteService = quoteService;
        }

        /// <summary>
        /// Returns the inquiry list manager while an inquiry detail or the inquiry list is active.
        /// Any other screen, including none, maps to the quote list manager.
        /// </summary>
        public override IListManagerViewModel ListManagerViewModel {
            get {
                if (ActiveItem is IInquireBillDetailViewModel || ActiveItem is IInquireBillListManagerViewModel) {
                    return InquireListManagerViewModel;
                }
                return QuoteListManagerViewModel;
            }
        }

        public IInquireBillListManagerViewModel InquireListManagerViewModel {
            get {
                return ClassFactory.GetInstance<IInquireBillListManagerViewModel>();
            }
        }
        public IQuoteBillListManagerViewModel QuoteListManagerViewModel {
            get {
                return ClassFactory.GetInstance<IQuoteBillListManagerViewModel>();
            }
        }

        /// <summary>
        /// Reloads the app settings on every read. It is true while the comparison guide has not
        /// been marked as known.
        /// </summary>
        public bool IsShowCompareQuotaionGuideKnown {
            get {
                var appSetting = AppSetting.LoadData();
                return !appSetting.CompareQuotaionGuideKnown;
            }
        }

        /// <summary>
        /// Only when nothing is shown yet, it opens the inquiry list and then fills in the quote
        /// list's row count through UIThread.BeginInvoke.
        /// </summary>
        protected override void OnActivate() {
            base.OnActivate();
            if (ActiveItem == null) {
                ViewManager.ShowList(InquireListManagerViewModel);
                UIThread.BeginInvoke(() => {
                    QuoteListManagerViewModel.InfosCount = _quoteService.GetRowCount();
                });
            }
        }
        /// <summary>
        /// 当前视图切换以后的操作
        /// </summary>
        /// <param name="newItem">新视图视图</param>
        /// <param name="closePrevious">是否关闭以往视图</param>
        protected override void ChangeActiveItem(IScreenViewModel newItem,bool closePrevious)
        {
            base.ChangeActiveItem(newItem, closePrevious);
            // For a list screen, an existing key is kept. The exception is the root key
            // "AllManager", which becomes "AllInquireManager". With no key set, the key is chosen
            // from the list's type.
            if (newItem is IListManagerViewModel) {
                if (SelectMarkName.IsNotNullOrEmpty()) {
                    if (SelectMarkName == "AllManager") {
                        SelectMarkName = "AllInquireManager";
                    }
                    else {
                        NotifyOfPropertyChange(() => SelectMarkName);
                    }
                  
                }
                else {
                    if (newItem is IInquireBillListManagerViewModel) {
                        SelectMarkName = "AllInquireManager";
                    }
                    else if (newItem is IQuoteBillListManagerViewModel) {
                        SelectMarkName = "AllQuoteManager";
                    }
                }
            } else if (newItem is IDetailViewModel && (newItem as IDetailViewModel).DetailViewModelMode == DetailViewModelMode.New) {
                // Any new-mode detail that is not an inquiry is marked as a new quote.
                if (newItem is IInquireBillDetailViewModel) {
                    SelectMarkName = "NewInquire";
                }
                else {
                    SelectMarkName = "NewQuote";
                }
            } else if (newItem is ICompareQuotaionViewModel) // 比较报价单单独设定这个 这个是直接显示页面 不显示在选中树形结构
            {
                SelectMarkName = "CompareQuotaion";
            } else if (newItem is IDetailViewModel && (newItem as IDetailViewModel).DetailViewModelMode == DetailViewModelMode.ReadOnly) {
                // A read-only detail takes the current list's filter key. If that key is empty or
                // "AllManager", it falls back to the "All...Manager" root of whichever list
                // manager ListManagerViewModel returns.
                SelectMarkName = (ListManagerViewModel.LeftFilterKey.IsNullOrEmpty() || ListManagerViewModel.LeftFilterKey == "AllManager") ? ListManagerViewModel is IInquireBillListManagerViewModel ? "AllInquireManager" : "AllQuoteManager" : ListManagerViewModel.LeftFilterKey;
            }
            NotifyOfPropertyChange(() => SelectMarkName);//通知SelectMarkName改变

            // Runs after every screen change, whichever branch was taken, so the shell can
            // re-evaluate the child selector's visibility.
            ClassFactory.GetInstance<IShellViewModel>().NotifyOfPropertyChange("IsSelectChildViewModelVisible");
        }

        public void FilterSelectedItemChanged(RoutedPropertyChangedEventArgs<object> e = null) {
            string SelectKey = string.Empty;
            if (e == null || e.NewValue == null) {
                SelectKey = null;//选择为空有时会变态
                return;
            }
            else {
                // A selection that is not a TreeViewItem leaves the key as an empty string.
                // Navigate matches no branch for it, and SelectMarkName becomes empty at the end.
                if (e.NewValue is TreeViewItem) {
                    SelectKey = (e.NewValue as TreeViewItemEx).SelectMark;
                }
            }
            // Selecting "New..." while a new bill of the same kind is already open does nothing,
            // so the unsaved new bill is not replaced.
            if ((SelectKey.StartsWith("NewInquire") && ActiveItem is IInquireBillDetailViewModel || SelectKey.StartsWith("NewQuote") && ActiveItem is IQuoteBillDetailViewModel)
                && (ActiveItem as IDetailViewModel).DetailViewModelMode == DetailViewModelMode.New
                ) {
                return;

            }
            // Reselecting the current key from a non-detail screen does nothing. From a detail
            // that is not new, it returns to the list only if the detail agrees to be left. A
            // new-mode detail falls through to the general leave check below.
            if (SelectKey == SelectMarkName) {//如果是同样一个 就不刷新 点击当前显示的根目录时会导致产生左侧菜单灰色现象
                if (!(ActiveItem is IDetailViewModel)) {
                    return;
                }
                if ((ActiveItem as IDetailViewModel).DetailViewModelMode != DetailViewModelMode.New) {//这个是防止发生添加订单后 列表刷新了但是列表没定位到当前添加的订单
                    if (ActiveItem.SaftyGetProperty<bool, IDetailViewModel>(containerViewModel => containerViewModel.CanLeave())) {
                        Navigate(SelectKey);
                    }
                    return;
                }
            }
            if (ActiveItem != null && ActiveItem is IDetailViewModel) {
                // If the detail refuses to be left, for example because it has unsaved changes,
                // the tree event is marked handled and no navigation happens. Here e is non-null
                // because of the earlier return.
                if (!ActiveItem.SaftyGetProperty<bool, IDetailViewModel>(containerViewModel => containerViewModel.CanLeave())) {//尝试离开 先看是否能离开 选择了不保存 强制离开 才迁移
                    e.Handled = true;
                    return;
                }

            }
            Navigate(SelectKey);
            SelectMarkName = SelectKey;

        }
        private void Navigate(string key) {
            // Keys are matched by substring, and "Inquire" is tested first. "CompareQuotaion"
            // contains neither "Inquire" nor "Quote", so it reaches the last branch.
            if (key.Contains("Inquire")) {
                if (key == "NewInquire") {
                    ViewManager.ShowDetail<IInquireBillDetailViewModel>(DetailViewModelMode.New);
                }else {
                    SelectMarkName = key;
                    this.ShowScreenInMe(InquireListManagerViewModel);
                    ((dynamic)InquireListManagerViewModel).LeftFilterKey = key; 
                    switch (key) {
                        case "AllInquire":
                        case "AllInquireManager":
                            InquireListManagerViewModel.InfoCollectionViewFilter(null);
                            break;
                        case "NoQuotationInquire":
                            // "NoQuotationInquire" keeps only bills with SubordinateInfosCount ==
                            // 0 and sets the BillStatus search field to match.
                            InquireListManagerViewModel.InfoCollectionViewFilter(p => p.SaftyGetProperty<bool, InquireBillInfo>(x => x.SubordinateInfosCount == 0));
                            InquireListManagerViewModel.SetSearchValue("BillStatus", "无报价");
                            break;
                    }
                }
            }else if (key.Contains("Quote")) {
                if (key == "NewQuote") {
                    ViewManager.ShowDetail<IQuoteBillDetailViewModel>(DetailViewModelMode.New);
                }else {
                    SelectMarkName = key;
                    this.ShowScreenInMe(QuoteListManagerViewModel);
                    dynamic listManagerViewModel = QuoteListManagerViewModel;
                    listManagerViewModel.LeftFilterKey = key; 
                    switch (key) {
                        case "AllQuote":
                        case "AllQuoteManager":
                            QuoteListManagerViewModel.InfoCollectionViewFilter(null);
                            break;
                        case "MonthQuote":
                        case "TodayQuote":
                            // Month and today filters both call the list manager's CompareMonth
                            // dynamically and pass the key, so the list manager decides the date
                            // range from it.
                            QuoteListManagerViewModel.InfoCollectionViewFilter(p=>p.SaftyGetProperty<bool, QuoteBillInfo>(x=>listManagerViewModel.CompareMonth(x,key)));
                            break;
                        case "OrderedQuote":
                            QuoteListManagerViewModel.InfoCollectionViewFilter(p => p.SaftyGetProperty<bool, QuoteBillInfo>(x => x.Status == "已订购"));
                            QuoteListManagerViewModel.SetSearchValue("BillStatus","已订购");
                            break;
                    }
                }
            }
            else if (key == "CompareQuotaion") {
                ViewManager.ShowDetail<ICompareQuotaionViewModel>(DetailViewModelMode.ReadOnly);
            }
            // The cache is cleared after every key, including keys that matched no branch.
            ViewManager.ClearCacheContainer();//清理缓冲
            
        }
    }
}
