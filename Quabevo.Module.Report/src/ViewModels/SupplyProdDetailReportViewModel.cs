/*
 * Builds a supplier supply report with one row per product and supplier. It loads all non-deleted
 * receiving bills, return bills and products, then filters the bills in memory by date range and
 * selected suppliers. Receipts add to a row's count, quantity and amount and refresh its average
 * unit price. Returns subtract quantity and amount. The rows are sorted by supplier name, then
 * product number, and published through DataSource with a change notification.
 */
using Quabevo.Core.NH;
using Quabevo.Domain.Infrastructure;
using Quabevo.Domain.Modules.Bills;
using Quabevo.Domain.Modules.Products;
using Quabevo.Module.Interface.Report.Repositories;
using Quabevo.Module.Interface.Report.ViewModels;
using Quabevo.Module.Report.Specific;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Quabevo.Module.Report.ViewModels
{
    class SupplyProdDetailReportViewModel:SupplyReportViewModel, ISupplyProdDetailReportViewModel
    {
        public override string ReportPath
        {
            get
            {
                // Points at the RDLC template file inside the shared template folder.
                return ReportHelper.TemplatePath + "\\ReportSupplyProdDetail.rdlc";
            }
        }
        public SupplyProdDetailReportViewModel(IReportRepository repository)
        {
            // Stores the repository in the inherited _repository field, which Report reads.
            _repository = repository;
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            this.DisplayName = "供应商供货明细表";
            // Builds the period caption from the dates set up by base.OnInitialize, so the base
            // call must run first.
            Filter = new ReportFilter[]
            { new ReportFilter {Time= string.Format("汇总期间：{0}-{1}", StartDate.ToString("yyyy年MM月dd日"), EndDate.ToString("yyyy年MM月dd日"))} };
            // Starts with an empty list so the view has a data source before Report has run.
            DataSource = new List<SupplyProdDetailnfo>();
            NotifyOfPropertyChange(() => DataSource);
        }

        public override void Report()
        {
            Dictionary<string, SupplyProdDetailnfo> gatherDic = new Dictionary<string, SupplyProdDetailnfo>();
            _repository.ClearSession();
            // Comparing against EndDate plus one day with "<" includes the whole end day. For
            // example, with an EndDate of 31 March, a bill at 31 March 18:00 still counts. An
            // empty SelectedSuppliers list means every supplier is included.
            var receiverBills = _repository.Query<ReceiverBillInfo>(p => !p.IsDeleted).List()
           .Where(p => p.ReceiverDate >= StartDate && p.ReceiverDate < EndDate.AddDays(1) && (SelectedSuppliers.Count <= 0 || SelectedSuppliers.Contains(p.SupplierInfo)));
            var returnedBills = _repository.Query<ReturnedBillInfo>(p => !p.IsDeleted).List()
           .Where(p => p.ReturnedDate >= StartDate && p.ReturnedDate < EndDate.AddDays(1) && (SelectedSuppliers.Count <= 0 || SelectedSuppliers.Contains(p.SupplierInfo)));
            var prods = _repository.Query<ProdInfo>(p => !p.IsDeleted).List();
            foreach (var bill in receiverBills)
            {
                foreach (var prod in bill.ProdInfos)
                {
                    // SingleOrDefault throws if two products share a ProdNo. If none matches it
                    // returns null, and the line is skipped.
                    var curprod = prods.SingleOrDefault(p => p.ProdNo == prod.ProdNo);
                    if (curprod == null) continue;
                    // Joining the product and supplier numbers gives one row per product per
                    // supplier.
                    var key = curprod.ProdNo + bill.SupplierInfo.SupplierNo;
                    var gather = gatherDic.ContainsKey(key) ? gatherDic[key] : new SupplyProdDetailnfo();
                    if (!gatherDic.ContainsKey(key))
                    {
                        gather.Index = key;
                        gather.ProdNo = curprod.ProdNo;
                        gather.ProdCustomNo = curprod.ProdCustomNo;
                        gather.ProdName = curprod.ProdName;
                        gather.DescItem = curprod.DescItem;
                        gather.Unit = curprod.Unit;
                        gather.SupplierName = bill.SupplierInfo.SupplierName;
                        gatherDic.Add(key, gather);
                    }
                    gather.ReceiverCount += 1;
                    gather.Quantity = gather.Quantity + (prod.ActualReceivedQuantity ?? 0);
                    gather.ReceiverAmount += prod.Amount;
                    // The average is recomputed after each receipt line. For example, 10 units for
                    // 50 and then 5 units for 40 gives 90 / 15 = 6. The guard avoids dividing by
                    // zero when the quantity is not positive.
                    gather.ReceiverUnitPrice = gather.Quantity > 0 ? gather.ReceiverAmount / ((decimal)(gather.Quantity)) : 0;
                }
            }
            foreach (var bill in returnedBills)
            {
                foreach (var prod in bill.ProdInfos)
                {
                    var curprod = prods.SingleOrDefault(p => p.ProdNo == prod.ProdNo);
                    if (curprod == null) continue;
                    var key = curprod.ProdNo + bill.SupplierInfo.SupplierNo;
                    var gather = gatherDic.ContainsKey(key) ? gatherDic[key] : new SupplyProdDetailnfo();
                    if (!gatherDic.ContainsKey(key))
                    {
                        gather.Index = key;
                        gather.ProdNo = curprod.ProdNo;
                        gather.ProdCustomNo = curprod.ProdCustomNo;
                        gather.ProdName = curprod.ProdName;
                        gather.DescItem = curprod.DescItem;
                        gather.Unit = curprod.Unit;
                        gather.SupplierName = bill.SupplierInfo.SupplierName;
                        gatherDic.Add(key, gather);
                    }
                    // Returns use Quantity, not ActualReceivedQuantity, and do not change
                    // ReceiverCount or the unit price. A row can therefore go negative, or hold
                    // only negative totals if it exists only because of returns.
                    gather.Quantity = gather.Quantity - (prod.Quantity??0);
                    gather.ReceiverAmount -= prod.Amount;
                }
            }
            // Rebuilt here because StartDate and EndDate may have changed since OnInitialize.
            Filter = new ReportFilter[]
           { new ReportFilter {Time= string.Format("汇总期间：{0}-{1}", StartDate.ToString("yyyy年MM月dd日"), EndDate.ToString("yyyy年MM月dd日"))} };
            DataSource = gatherDic.Select(p=>p.Value).OrderBy(x=>x.SupplierName).ThenBy(x=>x.ProdNo).ToList();
            NotifyOfPropertyChange(() => DataSource);
        }
    }
}
