/*
 * Builds the supplier purchase-order summary. Report loads purchase-order bills, keeps those dated
 * in the StartDate–EndDate period that belong to the selected suppliers, and folds them into one
 * row per supplier holding order count, total quantity and amount. Each call replaces Filter and
 * DataSource and raises a change notification for DataSource.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quabevo.Module.Interface.Report.Repositories;
using Quabevo.Module.Interface.Report.ViewModels;
using Quabevo.Module.Report.Specific;
using Quabevo.Domain.Modules.Bills;

namespace Quabevo.Module.Report.ViewModels
{
    class SupplierPurchaseOrderAggregateReportViewModel : SupplyReportViewModel, ISupplierPurchaseOrderAggregateReportViewModel
    {
        public override string ReportPath
        {
            // The template path is TemplatePath joined with a backslash, so the .rdlc file must
            // sit directly in that folder.
            get { return string.Format("{0}\\ReportSupplierPurchaseOrderAggregate.rdlc", ReportHelper.TemplatePath); }
        }

        public SupplierPurchaseOrderAggregateReportViewModel(IReportRepository repository)
        {
            this._repository = repository;
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            this.DisplayName = "供应商订购汇总表";
            // Sets the period label before any report is run; Report sets it again, because the
            // dates can change in between.
            this.Filter = new ReportFilter[] { new ReportFilter { Time = string.Format("汇总期间：{0}-{1}", this.StartDate.ToString("yyyy年MM月dd日"), this.EndDate.ToString("yyyy年MM月dd日")) } };
            this.DataSource = new List<SupplierPurchaseOrderDetailInfo>();
            this.NotifyOfPropertyChange(() => this.DataSource);
        }

        public override void Report()
        {
            var summary = new List<SupplierPurchaseOrderDetailInfo>();
            this._repository.ClearSession();
            // No filter is passed, so every bill is loaded and only the date and supplier tests
            // below narrow it.
            var bills = this._repository.Query<PurchaseOrderBillInfo>(null, false).List();
            // A strict comparison against EndDate.AddDays(1) takes in the whole end day when
            // EndDate is at midnight. An empty SelectedSuppliers list keeps bills from every
            // supplier.
            var matchedBills =
                bills.Where(
                    p =>
                    p.PurchaseOrderDate >= this.StartDate && p.PurchaseOrderDate < this.EndDate.AddDays(1) &&
                    (this.SelectedSuppliers.Count <= 0 || this.SelectedSuppliers.Contains(p.SupplierInfo)));

            foreach (var purchaseOrderBillInfo in matchedBills)
            {
                // Rows are keyed by supplier number in Index and found by a linear search, so each
                // supplier gets exactly one row.
                var info =
                    summary.FirstOrDefault(x => x.Index == purchaseOrderBillInfo.SupplierInfo.SupplierNo);
                if (info == null)
                {
                    info = new SupplierPurchaseOrderDetailInfo { Index = purchaseOrderBillInfo.SupplierInfo.SupplierNo,
                       SupplierName = purchaseOrderBillInfo.SupplierInfo.SupplierName, };

                    summary.Add(info);
                }

                info.OrderCount += 1;
                info.Quantity += purchaseOrderBillInfo.ProdInfos.Sum(x => x.Quantity.Value);
                info.OrderAmount += purchaseOrderBillInfo.AggregateAmount;
            }

            this.Filter = new ReportFilter[] { new ReportFilter { Time = string.Format("汇总期间：{0}-{1}", this.StartDate.ToString("yyyy年MM月dd日"), this.EndDate.ToString("yyyy年MM月dd日")) } };
            // The finished rows are shown sorted by supplier name.
            this.DataSource = summary.OrderBy(x => x.SupplierName).ToList();
            this.NotifyOfPropertyChange(() => this.DataSource);
        }
    }
}
