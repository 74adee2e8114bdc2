/*
 * Lists purchase order bills for selection, filtered by a bill-number search string and an invoice
 * status. OnInitialize fills the status options, presets 未全部到票, and clears that status when the
 * view comes up empty. FilterInfos, run on Enter or with no key event, loads invoice records and,
 * for each bill, compares the first record's DiffrenceAmount with the summed PaymentAmount.
 * ConfirmSelected hands the current item to SelectedAction.
 */
using System.Collections.Generic;
using System.Linq;
using Quabevo.Data.Entity;
using Quabevo.Data.Repository;
using Quabevo.Data.Service;
using Quabevo.Data.Service.Interface;
using Quabevo.View.Interface.PurchaseOrderBill;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.Infrastructure.Extensions;

namespace Quabevo.View.PurchaseOrder.ViewModels
{
    public class PurchaseOrderBillInvoiceSelectionListManagerViewModel : ReadOnlyMultiSelectionViewModel<PurchaseOrderBillInfo>, IPurchaseOrderBillInvoiceSelectionListManagerViewModel
    {
        IInvoiceService invoiceService;
        public PurchaseOrderBillInvoiceSelectionListManagerViewModel(IPurchaseOrderService _purchaseOrderService, IInvoiceService _invoiceService)
        {
            // This service is queried on every filtered run of FilterInfos.
            this.invoiceService = _invoiceService;
        }
        public override string DisplayName
        {
            get
            {
                return "请选择采购订单";
            }
        }
        Dictionary<string, string> _invoiceStatus;
        public Dictionary<string, string> InvoiceStatus
        {
            get { return _invoiceStatus; }
            set { _invoiceStatus = value; NotifyOfPropertyChange(() => InvoiceStatus); }
        }

        protected override void OnInitialize()
        {
            // Keys are the option labels and values are the stored search value. The empty value
            // for 全部 turns the status filter off, since FilterInfos applies it only when the value
            // is non-empty.
            InvoiceStatus = new Dictionary<string, string> { { "全部", "" }, { "未全部到票", "未全部到票" }, { "已全部到票", "已全部到票" } };
            SetSearchValue("InvoiceStatus", "未全部到票");
            if (InfoCollectionView != null && InfoCollectionView.IsEmpty)// 查询不到数据是显示所有数据
            {
                SetSearchValue("InvoiceStatus", "");
                // Uses the default member filter directly, so the invoice service is not queried
                // during initialization.
                InfoCollectionViewFilter(_funcInfoCollectionFilterMember);
            }
        }

        public override void ConfirmSelected()
        {
            SelectedAction(GetCurrentInfo());
        }

        /// <summary>
        /// Holds the latest invoice-record query, refreshed on each filtered run and read by the
        /// per-item predicate.
        /// </summary>
        IList<BillRecordInfoOfInvoice> allinvoices;
        public override void FilterInfos(System.Windows.Input.KeyEventArgs e = null)
        {
            // && binds tighter than ||, so any key other than Return returns early, and so does a
            // missing view. A null event proceeds.
            if (e != null && e.Key != System.Windows.Input.Key.Return || InfoCollectionView == null)
            {
                return;
            }
            // With no search text and no status, the default filter is used without querying
            // invoices.
            if (string.IsNullOrEmpty(SearchString) && GetSearchValue("InvoiceStatus").IsNullOrEmpty())
            {
                InfoCollectionViewFilter(_funcInfoCollectionFilterMember);
            }
            else
            {
                allinvoices = invoiceService.GetBillRecordInfoOfInvoices();
                InfoCollectionViewFilter(p => p.SaftyGetProperty<bool, BillInfo>(info =>
                {
                    // A bill whose number does not match the search text is rejected before any
                    // invoice lookup.
                    if (!string.IsNullOrEmpty(SearchString) && !((LightBillInfo)info).CustomBillNo.CompareContains(SearchString))
                    {
                        return false;
                    }

                    if (GetSearchValue("InvoiceStatus").IsNotNullOrEmpty())
                    {
                        // Only the item's bill number is trimmed before comparing.
                        var data = allinvoices.Where(tr => tr.CustomBillNo == info.CustomBillNo.Trim()).ToList();
                        if (data.Any())
                        {
                            if ("未全部到票" == SearchList["InvoiceStatus"])
                            {
                                // With nothing paid (sum 0) the bill counts as not fully invoiced.
                                // Otherwise, for example, a DiffrenceAmount of 500 against
                                // payments of 200+100=300 keeps the bill.
                                if (data.Sum(item => item.PaymentAmount ?? 0) != 0)
                                {
                                    return (data.First().DiffrenceAmount ?? 0) > data.Sum(item => item.PaymentAmount ?? 0) && data.First().DiffrenceAmount != null;
                                }
                                else return true;
                            }
                            else if ("已全部到票" == SearchList["InvoiceStatus"])
                            {
                                // A DiffrenceAmount of 300 against payments summing to 300 passes
                                // here; a null DiffrenceAmount always fails.
                                return (data.First().DiffrenceAmount ?? 0) <= data.Sum(item => item.PaymentAmount ?? 0) && data.First().DiffrenceAmount != null;
                            }
                        }
                        else
                        {
                            // Bills with no invoice records appear only under 未全部到票.
                            return SearchList["InvoiceStatus"] == "未全部到票";
                        }
                    }
                    // Reached when no status is set, or when the status matches neither label.
                    return true;
                }));
            }
            // Both branches end in the base implementation.
            base.FilterInfos(e);
        }
    }
}
