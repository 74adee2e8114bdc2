/*
 * Presents purchase order bills in a multi-select list that can be filtered by bill number and by
 * how far their invoices have arrived. Initialization fills the status choices and defaults to the
 * not-fully-invoiced status. If that leaves nothing to show, it clears the status instead. Each
 * filter pass reloads the invoice records and keeps or drops each bill by comparing its
 * DiffrenceAmount with the sum of its PaymentAmount values. Select toggles membership by BillNo,
 * and Cancel reports null to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity;
using Quabevo.Data.Service;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.View.Interface.PurchaseOrderBill;
using Quabevo.Data.Service.Interface;
using Quabevo.Core.Infrastructure.Extensions;
using System.Windows.Input;

namespace Quabevo.View.PurchaseOrder.ViewModels
{
    /// <summary>
    /// 采购订单多选列表
    /// </summary>
    public class PurchaseOrderBillInvoiceMultiSelectionListManagerViewModel : ReadOnlyMultiSelectionViewModel<PurchaseOrderBillInfo>, IPurchaseOrderBillInvoiceMultiSelectionListManagerViewModel
    {
        #region 成员

        /// <summary>
        /// Maps each display label to its search value. "全部" maps to an empty string, which turns
        /// the status condition off.
        /// </summary>
        private Dictionary<string, string> _invoiceStatus;

        private IInvoiceService invoiceService;

        /// <summary>
        /// FilterInfos fills this before it installs the predicate, and the predicate reads it for
        /// every row.
        /// </summary>
        private IList<BillRecordInfoOfInvoice> allinvoices = null;

        #endregion

        #region 自定义属性

        public override string DisplayName
        {
            get
            {
                return "请选择采购订单";
            }
        }

        public Dictionary<string, string> InvoiceStatus
        {
            get
            {
                return _invoiceStatus;
            }
            set
            {
                _invoiceStatus = value;
                NotifyOfPropertyChange(() => InvoiceStatus);
            }
        }

        #endregion

        #region 构造函数

        public PurchaseOrderBillInvoiceMultiSelectionListManagerViewModel(IPurchaseOrderService _purchaseOrderService, IInvoiceService _invoiceService)
        {
            invoiceService = _invoiceService;
        }

        #endregion

        #region 初始化化
        protected override void OnInitialize()
        {
            InvoiceStatus = new Dictionary<string, string>
            {
                {"全部",""},
                {"未全部到票","未全部到票"},
                {"已全部到票","已全部到票"}
            };

            SetSearchValue("InvoiceStatus", "未全部到票");

            // The list is checked right after the default status is set. If it is empty at that
            // point, the status is cleared and the filter removed, so all bills show.
            if (InfoCollectionView != null && InfoCollectionView.IsEmpty)
            {
                SetSearchValue("InvoiceStatus", "");
                InfoCollectionViewFilter(null);
            }
        }
        #endregion

        #region 自定义方法
        public override void FilterInfos(KeyEventArgs e = null)
        {
            // Only Enter, or a call without a key event, applies the filter. Other keystrokes
            // return without changing it.
            if (e != null && e.Key != Key.Return)
            {
                return;
            }
            if (InfoCollectionView == null)
            {
                return;
            }
            if (string.IsNullOrEmpty(SearchString) && GetSearchValue("InvoiceStatus").IsNullOrEmpty())
            {
                InfoCollectionViewFilter(null);
            }
            else
            {
                // Invoice records are fetched again on every filtered pass rather than cached
                // between searches.
                allinvoices = invoiceService.GetBillRecordInfoOfInvoices();
                InfoCollectionViewFilter(p => p.SaftyGetProperty<bool, BillInfo>(info =>
                {
                    if (!string.IsNullOrEmpty(SearchString) && !info.CustomBillNo.CompareContains(SearchString))
                    {
                        return false;
                    }
                    else
                    {
                        if (GetSearchValue("InvoiceStatus").IsNotNullOrEmpty())
                        {
                            // The bill's number is trimmed before comparing, but the record's
                            // number is compared as stored.
                            var invoices = allinvoices.Where(tr => tr.CustomBillNo == info.CustomBillNo.Trim()).ToList();
                            if (invoices.Any())
                            {
                                if ("未全部到票" == SearchList["InvoiceStatus"])
                                {
                                    // For example, a DiffrenceAmount of 1000 with payments of 400
                                    // and 300 gives 1000 > 700, so the bill counts as not fully
                                    // invoiced. A payment sum of zero keeps the bill without any
                                    // comparison.
                                    if (invoices.Sum(item => item.PaymentAmount) != 0)
                                    {
                                        var PayMoney = invoices.First().DiffrenceAmount;
                                        var sumPaymentAmount = invoices.Sum(item => item.PaymentAmount);
                                        return PayMoney > sumPaymentAmount;
                                    }
                                    else
                                    {
                                        return true;
                                    }
                                }
                                else if ("已全部到票" == SearchList["InvoiceStatus"])
                                {
                                    // With a DiffrenceAmount of 1000 and payments totalling 1000
                                    // or more, this returns true.
                                    var PayMoney = invoices.First().DiffrenceAmount;
                                    var sumPaymentAmount = invoices.Sum(item => item.PaymentAmount);
                                    return PayMoney <= sumPaymentAmount;
                                }

                            }
                            else
                            {
                                // A bill with no invoice records is kept only under the
                                // not-fully-invoiced status.
                                return SearchList["InvoiceStatus"] == "未全部到票";
                            }
                        }
                    }
                    // This is reached when the text matches and the status is empty, or when
                    // records exist but the status is neither of the two known values.
                    return true;
                }));
            }
            // The base filtering runs after the predicate is set, and it receives the same key
            // event.
            base.FilterInfos(e);
        }

        /// <summary>
        /// 勾选/取消勾选采购订单（按BillNo匹配），确定时传出SelectedInfos
        /// </summary>
        public void Select(PurchaseOrderBillInfo info)
        {
            // Matching by BillNo means a different object with the same number is treated as
            // already selected.
            var selectedInfo = SelectedInfos.FirstOrDefault(x => x.BillNo == info.BillNo);
            if (selectedInfo == null)
                SelectedInfos.Add(info);
            else
                SelectedInfos.Remove(selectedInfo);
            // IsSelected becomes true when the bill was just added and false when it was removed.
            info.IsSelected = selectedInfo == null;
        }

        public override void Cancel()
        {
            // The callback receives null rather than a list, which tells the caller that nothing
            // was chosen.
            if (this.SelectedAction != null)
            {
                this.SelectedAction(null);
            }
        }

        #endregion

    }
}
