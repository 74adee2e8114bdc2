/*
 * Lets a user pick purchase order bills from a read-only multi-selection list, narrowed by a
 * bill-number search and a payment state. OnInitialize sets up the payment-state choices and a
 * default, then FilterInfos installs a predicate on the collection view. The predicate compares
 * each bill's amount with the payments recorded against its bill number. Payment records are
 * fetched on first filtering and reused afterwards.
 */
using System.Collections.Generic;
using System.Linq;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity;
using Quabevo.Data.Service;
using Quabevo.View.Interface.PurchaseOrderBill;

namespace Quabevo.View.PurchaseOrder.ViewModels
{
    public class PurchaseOrderBillSelectionListManagerWithPaymentStateViewModel : ReadOnlyMultiSelectionViewModel<PurchaseOrderBillInfo>, IPurchaseOrderBillSelectionListManagerWithPaymentStateViewModel
    {
        private readonly IPaymentrecordInfoService paymentrecordInfoService;
        private readonly IPurchaseOrderService purchaseOrderService;
        public PurchaseOrderBillSelectionListManagerWithPaymentStateViewModel(
      IPurchaseOrderService _purchaseOrderService,IPaymentrecordInfoService _paymentrecordInfoService)
        {
            purchaseOrderService = _purchaseOrderService;
            paymentrecordInfoService = _paymentrecordInfoService;
        }
        public override string DisplayName
        {
            get
            {
                // Window title asking the user to choose a purchase order.
                return "请选择采购订单";
            }
        }
        /// <summary>
        /// Maps each payment-state label to the search value it sets; the "all" entry maps to an
        /// empty string, which FilterInfos treats as no payment-state condition.
        /// </summary>
        private Dictionary<string, string> _paymentStatus;

        public Dictionary<string, string> PaymentStatus
        {
            get { return _paymentStatus; }
            set
            {
                _paymentStatus = value;
                NotifyOfPropertyChange(() => PaymentStatus);
            }
        }

     

        protected override void OnInitialize()
        {
            PaymentStatus = new Dictionary<string, string>()
            {{"全部","" },{ "未完成付款", "未完成付款" },{ "已完成付款", "已完成付款" }};
            // Defaults to unfinished payments, so the list opens on bills still owed.
            SetSearchValue("PaymentStatus", PaymentStatus["未完成付款"]);
            // If that default leaves an existing view with nothing to show, the code falls back to
            // "all" and removes the filter, so the list does not open empty.
            if (InfoCollectionView != null && InfoCollectionView.IsEmpty)
            {
                SetSearchValue("PaymentStatus", "");
                InfoCollectionViewFilter(null);
            }
            base.OnInitialize();
        }

        public override void ConfirmSelected()
        {
            SelectedAction(GetCurrentInfo());
        }
        /// <summary>
        /// Cache of payment records, filled on first use in FilterInfos; nothing here clears it, so
        /// later filtering reuses the same records.
        /// </summary>
        private IList<RecordInfoOfPayment> RecordInfos;
        public override void FilterInfos(System.Windows.Input.KeyEventArgs e = null)
        {
            // Key events other than Return are ignored, so filtering runs on Enter or when called
            // without an event, and only once a view exists.
            if ((e != null && e.Key != System.Windows.Input.Key.Return) || InfoCollectionView == null)
                return;

            // With neither condition set, the filter is removed rather than replaced by a
            // predicate that accepts everything.
            if (string.IsNullOrEmpty(SearchString) && GetSearchValue("PaymentStatus").IsNullOrEmpty())
            {
                InfoCollectionViewFilter(null);
            }
            else
            {
                InfoCollectionViewFilter(
                              p =>
                                  p.SaftyGetProperty<bool, BillInfo>(
                                      info =>
                                      {
                                          //查询条件带有查询字符串，则如果没有匹配到，则这一条数据则返回
                                          if (!string.IsNullOrEmpty(SearchString) &&
                                              !info.CustomBillNo.CompareContains(SearchString))
                                              return false;
                                          if (GetSearchValue("PaymentStatus").IsNotNullOrEmpty())
                                          {
                                              //查询付款状态
                                              if (RecordInfos == null)
                                              {
                                                  RecordInfos = paymentrecordInfoService.GetRecordInfoOfPayments();
                                              }
                                              // All payment records sharing the bill's BillNo; the
                                              // bill's total Amount is read from the first of
                                              // them.
                                              var collect=RecordInfos.Where(x => x.BillNo == info.BillNo).ToList();
                                              if (collect != null && collect.Any())
                                              {
                                                  if (PaymentStatus["未完成付款"] == SearchList["PaymentStatus"])
                                                {

                                                    // With nonzero payments, a bill is unfinished while
                                                    // Amount exceeds their sum, e.g. Amount 100 with
                                                    // payments 30 and 50 gives 100 > 80, so it is kept;
                                                    // a null Amount counts as 0 and hides it. Payments
                                                    // summing to 0 count as unfinished.
                                                    if (collect.Sum(item => item.PaymentAmount ?? 0) != 0)
                                                    {
                                                        return (collect.First().Amount ?? 0) >
                                                               collect.Sum(item => item.PaymentAmount ?? 0);
                                                    }

                                                    return true;
                                                }

                                                if (PaymentStatus["已完成付款"] == SearchList["PaymentStatus"])
                                                {
                                                    // Completed needs a non-null Amount no larger than
                                                    // the payment sum, e.g. 100 against 60 + 40.
                                                    if (collect.First().Amount <=
                                                        collect.Sum(item => item.PaymentAmount ?? 0) &&
                                                        collect.First().Amount != null)
                                                    {
                                                        return true;
                                                    }

                                                    return false;
                                                }
                                            }
                                              else
                                              {
                                                  // A bill with no payment records is shown only under
                                                  // the unfinished choice.
                                                  return SearchList["PaymentStatus"] == PaymentStatus["未完成付款"];
                                              }
                                          }
                                          // Reached when no payment state is set or the selected
                                          // value matches neither choice, so the bill stays
                                          // visible once it has passed the search-string check.
                                          return true;
                                      }));

            }
            base.FilterInfos(e);
        }
    }
}
