/*
 * A multi-selection dialog for picking purchase orders. The list can be filtered by a custom bill
 * number search string and by a payment-status shortcut. The status is worked out for each bill
 * from the payment records held in the payment-record repository. Cancel tells the caller that
 * nothing was chosen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Domain.Modules.Bills;
using Quabevo.Module.Interface.PurchaseOrder.ViewModels;
using Quabevo.Module.Interface.Paymentrecord.Repositories;

namespace Quabevo.Module.PurchaseOrder.ViewModels
{
    internal class PurchaseOrderBillMultiSelectionListManagerViewModel :
        ReadOnlyMultiSelectionViewModel<PurchaseOrderBillInfo>,
        IPurchaseOrderBillMultiSelectionListManagerViewModel
    {
        /// <summary>
        /// Maps display labels to search values. The empty value means no payment-status filter.
        /// </summary>
        private Dictionary<string, string> _paymentStatus;

        public override string DisplayName
        {
            get { return "请选择采购订单"; }
        }

        public Dictionary<string, string> PaymentStatus
        {
            get { return _paymentStatus; }
        }

        /// <summary>
        /// Starts with the unpaid status. If the collection view turns out to be empty, it falls
        /// back to showing all bills.
        /// </summary>
        protected override void OnInitialize()
        {
            //备选状态
            _paymentStatus = new Dictionary<string, string> { { "全部", "" }, { "未完成付款", "未完成付款" }, { "已完成付款", "已完成付款" } };

            //默认状态
            SetSearchValue("PaymentStatus", "未完成付款");
            if (InfoCollectionView != null && this.InfoCollectionView.IsEmpty)
            {
                //如果未完成没有才显示全部
                SetSearchValue("PaymentStatus", "");
                // Reapplies the filter with no predicate, once the status has been cleared to the
                // empty value.
                InfoCollectionViewFilter();
            }
        }

        /// <summary>
        /// A null e, meaning a call from code rather than a key press, always goes on to filter.
        /// Because &amp;&amp; binds tighter than ||, the method returns early for any key other
        /// than Enter, or when there is no collection view.
        /// </summary>
        public override void FilterInfos(KeyEventArgs e = null)
        {
            //只有在回车的情况下才发生筛选
            if (e != null && e.Key != Key.Return || InfoCollectionView == null)
            {
                return;
            }
            //当搜索和快捷菜单都为空的情况下就不筛选
            if (string.IsNullOrEmpty(SearchString) && GetSearchValue("PaymentStatus").IsNullOrEmpty())
            {
                // With no search text and no status, the filter is cleared so every bill shows.
                InfoCollectionViewFilter();
            }
            else
            {
                InfoCollectionViewFilter(p => p.SaftyGetProperty<bool, BillInfo>(info =>
                {
                    //搜索
                    if (!string.IsNullOrEmpty(SearchString))
                    {
                        if (!info.CustomBillNo.CompareContains(SearchString))
                        {
                            return false;
                        }
                    }
                    //快捷状态选中
                    if (GetSearchValue("PaymentStatus").IsNotNullOrEmpty())
                    {
                        //因为不知道前台显示的金额是怎样计算得出的，此处进行同样的计算。
                        List<RecordInfoOfPayment> records = 
                            IocApp.Get<IPaymentrecordRepository>().Query<PaymentrecordInfo>().List()
                                      .OrderByDescending(item => item == null ? default(DateTime) : item.UpdatedTime)
                                      .SelectMany(item => item == null ? null : item.Records)
                                      .Where(item => item != null && item.BillNo == info.BillNo).ToList();
                        //存在付款信息
                        if (records != null && records.Any())
                        {
                            // 未完成付款
                            if (SearchList["PaymentStatus"] == "未完成付款")
                            {
                                // 第一次有付款数据
                                if (records.Sum(item => item.PaymentAmount ?? 0) != 0)
                                {
                                    //应付金额同付款金额比较
                                    return records.First().Amount > records.Sum(item => item.PaymentAmount ?? 0);
                                }
                                // Entries exist but nothing has been paid yet, so the bill counts
                                // as unpaid.
                                return true;
                            }
                            //已完成付款
                            if (SearchList["PaymentStatus"] == "已完成付款")
                            {
                                // The bill counts as fully paid once the total paid reaches or
                                // exceeds the payable amount.
                                return records.First().Amount <= records.Sum(item => item.PaymentAmount ?? 0);
                            }
                        }
                        else
                        {
                            // A bill with no payment entries at all counts only as unpaid.
                            return SearchList["PaymentStatus"] == "未完成付款";
                        }
                    }
                    return true;
                }));
            }
            // Lets the base class finish filtering after the predicate has been set.
            base.FilterInfos(e);
        }

        public override void Cancel()
        {
            if (_selectedAction != null)
            {
                // Invokes the selection callback with null, so the caller gets no selection.
                _selectedAction(null);
            }
        }
    }
}
