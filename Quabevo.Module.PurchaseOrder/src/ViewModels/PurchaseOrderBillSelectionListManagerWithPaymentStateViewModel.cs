/*
 * Multi-selection list of purchase orders, filtered by custom bill number and payment status.
 * OnInitialize builds the status options and defaults the filter to "payment not completed",
 * falling back to all when the view is empty. FilterInfos applies the filter on Return or on a
 * direct call, checking each bill against the payment records that carry its BillNo.
 * ConfirmSelected hands the current item to the selection callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quabevo.Domain.Modules.Bills;
using Quabevo.Core.Container;
using Quabevo.Core.NH.UoW;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Module.Interface.Paymentrecord.Repositories;
using Quabevo.Module.Interface.PurchaseOrder.Repositories;
using Quabevo.Module.Interface.PurchaseOrder.ViewModels;

namespace Quabevo.Module.PurchaseOrder.ViewModels
{
    public class PurchaseOrderBillSelectionListManagerWithPaymentStateViewModel : ReadOnlyMultiSelectionViewModel<PurchaseOrderBillInfo>, IPurchaseOrderBillSelectionListManagerWithPaymentStateViewModel
    {
        /// <summary>
        /// Maps each status label to its search value, where the empty value means no status
        /// filter.
        /// </summary>
        private Dictionary<string, string> _paymentStatus;

        #region 构造函数 public PurchaseOrderBillSelectionListManagerWithPaymentStateViewModel(IPurchaseOrderBillRepository purchaseOrderBillRepository)
        /// <summary>
        /// 初始化类 <class>PurchaseOrderBillSelectionListManagerWithPaymentStateViewModel</class> 的新实例。
        /// </summary>
        /// <param name="purchaseOrderBillRepository">采购订单仓储。</param>
        public PurchaseOrderBillSelectionListManagerWithPaymentStateViewModel(IPurchaseOrderBillRepository purchaseOrderBillRepository)
        {
            // Stored in the inherited _repository field.
            _repository = purchaseOrderBillRepository;
        }
        #endregion

        #region 名称 public override string DisplayName

        /// <summary>
        /// 名称。
        /// </summary>
        public override string DisplayName
        {
            get { return "请选择采购订单"; }
        }

        #endregion
        #region public Dictionary<String, String> PaymentStatus { get; set; }
        public Dictionary<string, string> PaymentStatus
        {
            get { return _paymentStatus; }
            set { _paymentStatus = value; }
        }
        #endregion

        #region protected override void OnInitialize()
        protected override void OnInitialize()
        {
            // Keys are the labels "all", "payment not completed" and "payment completed"; the
            // first maps to an empty value.
            PaymentStatus = new Dictionary<string, string>()
            {
                {"全部", ""},
                {"未完成付款", "未完成付款"},
                {"已完成付款", "已完成付款"},
            };
            SetSearchValue("PaymentStatus", "未完成付款");
            // If the view is empty at this point, the status filter is reset to all and the view
            // filter is removed before base initialization.
            if (InfoCollectionView != null && InfoCollectionView.IsEmpty)
            {
                SetSearchValue("PaymentStatus", "");
                InfoCollectionViewFilter(null);
            }
            base.OnInitialize();
        }
        #endregion

        #region public override void ConfirmSelected()
        /// <summary>
        /// 用户同意当前中的子对象已被选择。
        /// </summary>
        public override void ConfirmSelected()
        {
            // Passes only the current item, so _selectedAction must have been set beforehand.
            _selectedAction(GetCurrentInfo());
        }
        #endregion

        #region public override void FilterInfos(KeyEventArgs e = null)
        /// <summary>
        /// 根据搜索条件搜索信息集合。
        /// </summary>
        /// <param name="e">键盘事件参数。</param>
        public override void FilterInfos(System.Windows.Input.KeyEventArgs e = null)
        {
            // Keystrokes other than Return are ignored, while a null argument (a direct call)
            // always filters.
            if (e != null && e.Key != System.Windows.Input.Key.Return)
            {
                return;
            }
            if (InfoCollectionView == null)
            {
                return;
            }
            // With both criteria empty, the filter is removed entirely.
            if (SearchString.IsNullOrEmpty() && GetSearchValue("PaymentStatus").IsNullOrEmpty())
            {
                InfoCollectionViewFilter(null);
            }
            else
            {
                InfoCollectionViewFilter(p => p.SaftyGetProperty<bool, BillInfo>(info =>
                {
                    // A non-empty search string must be contained in CustomBillNo.
                    if (!SearchString.IsNullOrEmpty() && !info.CustomBillNo.CompareContains(SearchString))
                    {
                        return false;
                    }
                    if (GetSearchValue("PaymentStatus").IsNotNullOrEmpty())
                    {
                        // Runs once for each bill tested: it loads every payment record, flattens
                        // their Records, and keeps those with this BillNo. Because of the
                        // descending UpdatedTime order, First() below comes from the most recently
                        // updated record.
                        var list = IocApp.Get<IPaymentrecordRepository>().Query<PaymentrecordInfo>().List()
                            .OrderByDescending(item => item == null? default(DateTime): item.UpdatedTime)
                            .SelectMany(item => item == null? null: item.Records)
                            .Where(item => item != null && item.BillNo == info.BillNo).ToList();
                        if (list != null && list.Any())
                        {
                            if ("未完成付款" == SearchList["PaymentStatus"])
                            {
                                // With payments present, a bill counts as not completed when the
                                // first entry's Amount exceeds the paid sum; e.g. Amount 1000 with
                                // payments 300+200 gives 1000>500, so it is shown. A paid sum of
                                // zero counts as not completed.
                                if (list.Sum(item => item.PaymentAmount ?? 0) != 0)
                                {
                                    double? firstAmount = list.First().Amount;
                                    double? sum = list.Sum(item => item.PaymentAmount ?? 0);
                                    return firstAmount > sum;
                                }
                                return true;
                            }
                            if ("已完成付款" == SearchList["PaymentStatus"])
                            {
                                // Completed means Amount is at most the paid sum; e.g. 1000 vs
                                // 1000 is shown, and a null Amount makes the comparison false.
                                double? firstAmount = list.First().Amount;
                                double? sum = list.Sum(item => item.PaymentAmount ?? 0);
                                return firstAmount <= sum;
                            }
                        }
                        else
                        {
                            // Bills with no payment records appear only under "payment not
                            // completed".
                            return SearchList["PaymentStatus"] == "未完成付款";
                        }
                    }
                    // Also reached when the status value matches neither label, so such bills
                    // pass.
                    return true;
                }));
            }
            base.FilterInfos(e);
        }
        #endregion
    }
}
