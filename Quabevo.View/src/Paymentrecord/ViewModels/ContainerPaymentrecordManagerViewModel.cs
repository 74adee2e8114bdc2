/*
 * Coordinates the payment-record and invoice screens in one container, switching between their
 * list managers and detail views and keeping the selected filter-tree mark (SelectMarkName) in
 * step with whichever screen is active. Tree clicks reach FilterSelectedItemChanged, which checks
 * whether the current detail may be left, then calls Navigate to either open a new detail or show
 * a list with its filter key. ChangeActiveItem runs on every screen switch and derives
 * SelectMarkName from the new screen's type and mode. For modified details, it takes the mark from
 * the LeftFilterKey that Navigate stored on the list manager.
 */
using System;
using System.Windows;
using Quabevo.Core.Container;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent.Special;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Common.Threads;
using Quabevo.Core.WPF.Infrastructure.Controls.TreeViewEx;
using Quabevo.Data.Entity;
using Quabevo.Data.Service.Interface;
using Quabevo.Module.Bill.Base;
using Quabevo.Module.Bill.Base.ViewModels;
using Quabevo.View.Interface.Invoice;
using Quabevo.View.Interface.Paymentrecord;
using Quabevo.View.Interface.Report.ViewModels;
using Quabevo.Shell.Interface.ViewModels;
using Caliburn.Micro;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent;


namespace Quabevo.View.Paymentrecord.ViewModels
{
    /// <summary>
    /// 票款管理容器类
    /// </summary>
    internal class ContainerPaymentrecordManagerViewModel : BussContainerManagerViewModel, IContainerPaymentrecordManagerViewModel
    {
        /// <summary>
        /// 是否显示新建票款的导航阅读提示
        /// </summary>
        public bool IsShowNewPaymentrecordGuideKnown
        {
            get
            {
                // Settings are reloaded on every read, so the value reflects the stored flag at
                // the moment the view binds.
                var ss = AppSetting.LoadData();
                return !ss.NewPaymentrecordGuideKnown;
            }
        }

        /// <summary>
        /// Shows the invoice guide hint while the stored NewInvoiceGuideKnown flag is false.
        /// </summary>
        public bool IsShowNewInvoiceGuideKnown
        {
            get
            {
                var ss = AppSetting.LoadData();
                return !ss.NewInvoiceGuideKnown;
            }
        }

        public ContainerPaymentrecordManagerViewModel()
        {
            //新增对象注册入库
            var thisAssembly = System.Reflection.Assembly.GetExecutingAssembly();
            // The executing assembly is added to Caliburn's assembly source only once, even if
            // this container is constructed again, so views and view models here can be located.
            if (!AssemblySource.Instance.Contains(thisAssembly))
            {
                AssemblySource.Instance.Add(thisAssembly);
            }
        }

        public override IListManagerViewModel ListManagerViewModel
        {
            get
            {
                // Any other active item, including none, maps to the payment-record list.
                // ChangeActiveItem relies on this to pick the list that matches a detail being
                // edited.
                if (ActiveItem is IInvoiceDetailViewModel || ActiveItem is IInvoiceListManagerViewModel)
                {
                    return InvoiceListManagerViewModel;
                }
                return PaymentRecordListManagerViewModel;
            }
        }

        /// <summary>
        /// 票款列表管理器模型
        /// </summary>
        public IPaymentrecordListManagerViewModel PaymentRecordListManagerViewModel
        {
            get
            {
                // The instance is resolved from ClassFactory on every access rather than cached
                // here.
                return ClassFactory.GetInstance<IPaymentrecordListManagerViewModel>();
            }
        }
        /// <summary>
        /// 发票列表管理器模型
        /// </summary>
        public IInvoiceListManagerViewModel InvoiceListManagerViewModel
        {
            get { return ClassFactory.GetInstance<IInvoiceListManagerViewModel>(); }
        }

        /// <summary>
        /// 当被激活时
        /// </summary>
        protected override void OnActivate()
        {
            base.OnActivate();
            // Only the first activation, with nothing shown yet, opens the payment-record list.
            // The invoice count is filled in later on the UI thread so the list appears first.
            if (ActiveItem == null)
            {
                ViewManager.ShowList(PaymentRecordListManagerViewModel);
                Quabevo.Core.WPF.Common.Threads.UIThread.BeginInvoke(() => { InvoiceListManagerViewModel.InfosCount = ClassFactory.GetInstance<IInvoiceService>().GetRowCount(false); });
            }
        }

        public void OpenReportShop()
        {
            ClassFactory.GetInstance<IReportShopListManagerViewModel>().OpenReportShop("6"); //打开票款管理的报表库
        }

        #region override methods

        /// <summary>
        /// 改变当前被激活的视图
        /// </summary>
        /// <param name="newItem">要被激活的视图</param>
        /// <param name="closePrevious">是否销毁前一个视图</param>
        protected override void ChangeActiveItem(IScreenViewModel newItem, bool closePrevious)
        {
            // The base call runs first so ActiveItem, and therefore ListManagerViewModel below,
            // already reflect newItem.
            base.ChangeActiveItem(newItem, closePrevious);

            //切换到List主界面
            if (newItem is IListManagerViewModel)
            {
                // A mark set beforehand, for example by Navigate before showing a list, is kept.
                // The only exception is "AllManager", which is always replaced by the
                // payment-record "all" mark, even for the invoice list.
                if (SelectMarkName.IsNotNullOrEmpty())
                {
                    //goto xx, 跳转来的
                    if (SelectMarkName == "AllManager") //如果是来自CRM模块菜单
                    {
                        SelectMarkName = "AllPaymentRecordManager";
                    }
                    else
                    {
                        NotifyOfPropertyChange(() => SelectMarkName);
                    }
                }
                else
                {
                    //default select all
                    if (newItem is IPaymentrecordListManagerViewModel)
                    {
                        // With no prior mark, the list's own "all" entry is selected.
                        SelectMarkName = "AllPaymentRecordManager";
                    }
                    if (newItem is IInvoiceListManagerViewModel)
                    {
                        SelectMarkName = "AllInvoiceManager";
                    }
                }
            }

            //切换到新建内容页
            if (newItem is IDetailViewModel)
            {
                if ((newItem as IDetailViewModel).DetailViewModelMode == DetailViewModelMode.New)
                {
                    if (newItem is IPaymentrecordDetailViewModel)
                    {
                        SelectMarkName = "NewPaymentRecord";
                    }
                    if (newItem is IInvoiceDetailViewModel)
                    {
                        SelectMarkName = "NewInvoice";
                    }
                }
            }

            //设置最近返回到List的场次
            if (newItem is IDetailViewModel)
            {
                if ((newItem as IDetailViewModel).DetailViewModelMode == DetailViewModelMode.Modify)
                {
                    // When editing an existing record, the tree goes back to the filter the list
                    // was using. For example, an invoice opened from "TodayInvoice" leaves
                    // SelectMarkName as "TodayInvoice", while an empty key or "AllManager" becomes
                    // "AllInvoiceManager".
                    if (ListManagerViewModel.LeftFilterKey.IsNullOrEmpty() || ListManagerViewModel.LeftFilterKey == "AllManager")
                    {
                        SelectMarkName = (ListManagerViewModel is IPaymentrecordListManagerViewModel) ? "AllPaymentRecordManager" : "AllInvoiceManager";
                    }
                    else
                    {
                        SelectMarkName = ListManagerViewModel.LeftFilterKey;
                    }
                }
            }
            // Raised unconditionally, so the tree re-syncs even when the mark did not change.
            NotifyOfPropertyChange(() => SelectMarkName);
        }

        #endregion

        #region view event

        /// <summary>
        /// 点击FilterTreeView的Item时
        /// </summary>
        /// <param name="e">选中项改变的事件数据</param>
        public void FilterSelectedItemChanged(RoutedPropertyChangedEventArgs<object> e = null)
        {
            string selectMark = string.Empty;
            // A missing event or cleared selection ends the handler without navigating.
            if (e == null || e.NewValue == null)
            {
                selectMark = null;
            }
            else if (e.NewValue is System.Windows.Controls.TreeViewItem)
            {
                selectMark = (e.NewValue as TreeViewItemEx).SelectMark;
            }

            if (selectMark == null)
            {
                return;
            }

            //相同不再操作
            if ((selectMark.StartsWith("NewPaymentRecord") && ActiveItem is IPaymentrecordDetailViewModel) ||
                (selectMark.StartsWith("NewInvoice") && ActiveItem is IInvoiceDetailViewModel))
            {
                // Clicking "New" while a blank new form of the same kind is already open does
                // nothing, so the form's input is kept.
                if ((ActiveItem as IDetailViewModel).DetailViewModelMode == DetailViewModelMode.New)
                {
                    return;
                }
            }
            // Re-clicking the current mark does nothing on a list. On an edit form, it navigates
            // back to that list only if the form allows leaving.
            if (selectMark == SelectMarkName)
            {
                if (!(ActiveItem is IDetailViewModel))
                {
                    return;
                }
                if ((ActiveItem as IDetailViewModel).DetailViewModelMode != DetailViewModelMode.New)
                {
                    if (ActiveItem.SaftyGetProperty((IDetailViewModel containerViewModel) => { return containerViewModel.CanLeave(false); }))
                    {
                        Navigate(selectMark);
                    }
                    return;
                }
            }

            //不允许离开，返回
            if (ActiveItem != null && ActiveItem is IDetailViewModel)
            {
                // Reaching here means selectMark is non-null, so e is non-null too. Marking the
                // event handled leaves the tree selection unconsumed when the detail refuses to be
                // left.
                if (!ActiveItem.SaftyGetProperty((IDetailViewModel containerViewModel) => { return containerViewModel.CanLeave(false); }))
                {
                    e.Handled = true;
                    return;
                }
            }

            Navigate(selectMark);

            // Recorded after Navigate so later clicks on the same item hit the re-click branch
            // above.
            SelectMarkName = selectMark;
        }

        private void Navigate(string key)
        {
            #region Payment
            // Keys are routed by substring, so any key containing "PaymentRecord" is handled here.
            if (key.Contains("PaymentRecord"))
            {
                //switch detailview
                if (key == "NewPaymentRecord")
                {
                    ViewManager.ShowDetail<IPaymentrecordDetailViewModel>(DetailViewModelMode.New);
                }
                else
                {
                    // The mark is set before the list is shown. If showing it reaches
                    // ChangeActiveItem, the non-empty branch there keeps this key instead of
                    // resetting to the default.
                    SelectMarkName = key;
                    ShowScreenInMe(PaymentRecordListManagerViewModel);

                    //计算查询条件
                    dynamic PaymentRecordListManager = PaymentRecordListManagerViewModel;
                    // Properties are set through dynamic and bound at runtime, so a list manager
                    // lacking SearchString or LeftFilterKey would throw a RuntimeBinderException.
                    PaymentRecordListManager.SearchString = null;
                    switch (key)
                    {
                        case "AllPaymentRecord":
                        case "AllPaymentRecordManager":
                            // Only the "all" keys reset the collection filter. Today, month and
                            // unknown keys leave the current filter as it is.
                            PaymentRecordListManagerViewModel.InfoCollectionViewFilter(null);
                            break;
                        case "TodayPaymentRecord":
                        case "MonthPaymentRecord":
                        default:
                            break;
                    }

                    //设置optionButton 的selectvalue
                    PaymentRecordListManager.LeftFilterKey = key;
                }
            }
            #endregion

            #region Invoice
            if (key.Contains("Invoice"))
            {
                //switch detailview
                if (key == "NewInvoice")
                {
                    ViewManager.ShowDetail<IInvoiceDetailViewModel>(DetailViewModelMode.New);
                    // Returns right after opening the new invoice form, so the list-switching
                    // steps below do not run.
                    return;
                }
                else
                {
                    SelectMarkName = key;
                    ShowScreenInMe(InvoiceListManagerViewModel);

                    dynamic InvoiceListManager = InvoiceListManagerViewModel;
                    InvoiceListManager.SearchString = null;
                    switch (key)
                    {
                        case "AllInvoice":
                        case "AllInvoiceManager":
                            // As with payment records, only the "all" invoice keys clear the
                            // filter, and every other key keeps it.
                            InvoiceListManagerViewModel.InfoCollectionViewFilter(null);
                            break;
                        case "TodayInvoice":
                        case "MonthAllInvoice":
                        default:
                            break;
                    }

                    //设置optionButton 的selectvalue
                    InvoiceListManager.LeftFilterKey = key;
                }
            }
            #endregion
        }
        #endregion

    }
}
