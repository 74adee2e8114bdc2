/*
 * Builds the supplier purchase-order detail report, with one row per product and supplier pair.
 * Report loads non-deleted bills and products, keeps the bills in the StartDate–EndDate period
 * that belong to the selected suppliers, and looks up each bill line's product to fill in name,
 * unit and other descriptive fields. It then accumulates line count, quantity and amount, and
 * derives an average unit price. Filter and DataSource are replaced on each call, and a change
 * notification is raised for DataSource.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quabevo.Module.Interface.Report.Repositories;
using Quabevo.Module.Interface.Report.ViewModels;
using Quabevo.Module.Report.Specific;
using Quabevo.Domain.Modules.Products;
using Quabevo.Domain.Modules.Bills;

namespace Quabevo.Module.Report.ViewModels
{
    class SupplierPurchaseOrderDetailReportViewModel : SupplyReportViewModel, ISupplierPurchaseOrderDetailReportViewModel
    {
        public override string ReportPath
        {
            get { return string.Format("{0}\\ReportSupplierPurchaseOrderDetail.rdlc", ReportHelper.TemplatePath); }
        }

        public SupplierPurchaseOrderDetailReportViewModel(IReportRepository repository)
        {
            this._repository = repository;
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            this.DisplayName = "供应商订购明细表";
            this.Filter = new ReportFilter[] { new ReportFilter { Time = string.Format("汇总期间：{0}-{1}", this.StartDate.ToString("yyyy年MM月dd日"), this.EndDate.ToString("yyyy年MM月dd日")) } };
            this.DataSource = new List<SupplierPurchaseOrderDetailInfo>();
            this.NotifyOfPropertyChange(() => this.DataSource);
        }

        public override void Report()
        {
            // Keyed by product number concatenated with supplier number, so the same product
            // bought from two suppliers gives two rows.
            var summary = new Dictionary<string, SupplierPurchaseOrderDetailInfo>();
            this._repository.ClearSession();
            // Bills and products flagged IsDeleted are left out here. Product lookups then run
            // against this in-memory list.
            var bills = this._repository.Query<PurchaseOrderBillInfo>(p => !p.IsDeleted, false).List();
            var prods = this._repository.Query<ProdInfo>(p => !p.IsDeleted, false).List();

            var matchedBills =
                bills.Where(
                    p =>
                    p.PurchaseOrderDate >= this.StartDate && p.PurchaseOrderDate < this.EndDate.AddDays(1) &&
                    (this.SelectedSuppliers.Count <= 0 || this.SelectedSuppliers.Contains(p.SupplierInfo)));

            foreach (var purchaseOrderBillInfo in matchedBills)
            {
                foreach (var prod in purchaseOrderBillInfo.ProdInfos)
                {
                    // A product line whose number is missing from the loaded products is
                    // skipped; a number present twice makes
                    // SingleOrDefault throw.
                    var prodInfo = prods.SingleOrDefault(p => p.ProdNo == prod.ProdNo);
                    if (prodInfo == null)
                    {
                        continue;
                    }
                    // For example, product "P01" and supplier "S9" give the key "P01S9".
                    var key = prodInfo.ProdNo + purchaseOrderBillInfo.SupplierInfo.SupplierNo;
                    // Descriptive fields are filled only when the row is first created. Later
                    // lines for the same key only add to the totals.
                    var info = summary.ContainsKey(key) ? summary[key] : new SupplierPurchaseOrderDetailInfo();
                    if (!summary.ContainsKey(key))
                    {
                        info.Index = key;
                        info.ProdNo = prodInfo.ProdNo;
                        info.ProdCustomNo = prodInfo.ProdCustomNo;
                        info.ProdName = prodInfo.ProdName;
                        info.DescItem = prodInfo.DescItem;
                        info.Unit = prodInfo.Unit;
                        info.SupplierName = purchaseOrderBillInfo.SupplierInfo.SupplierName;
                        summary.Add(key, info);
                    }

                    // This counts product lines, not bills: a bill that lists the same product
                    // twice adds 2.
                    info.OrderCount += 1;
                    // A line without a quantity adds nothing to Quantity, but its Amount is still
                    // added below.
                    info.Quantity += prod.Quantity.HasValue ? prod.Quantity.Value : 0;
                    info.OrderAmount += prod.Amount;
                    // The price is recomputed after every line as total amount over total
                    // quantity, which gives a quantity-weighted average. For example, 100 for 4
                    // gives 25, and a further 60 for 2 gives 160/6 ≈ 26.67. A zero total quantity
                    // yields 0 instead of dividing by zero.
                    info.OrderUnitPrice = info.Quantity > 0 ? info.OrderAmount / (decimal)info.Quantity : 0;
                }
            }

            this.Filter = new ReportFilter[] { new ReportFilter { Time = string.Format("汇总期间：{0}-{1}", this.StartDate.ToString("yyyy年MM月dd日"), this.EndDate.ToString("yyyy年MM月dd日")) } };
            // Rows are sorted by supplier name, then by product number within each supplier.
            this.DataSource = summary.Select(p => p.Value).ToList().OrderBy(p => p.SupplierName).ThenBy(p => p.ProdNo).ToList();
            this.NotifyOfPropertyChange(() => this.DataSource);
        }
    }
}
