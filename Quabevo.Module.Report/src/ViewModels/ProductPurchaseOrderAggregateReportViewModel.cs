/*
 * Builds a purchase-order summary with one row per product, over the period between StartDate and
 * EndDate. OnInitialize shows an empty table with the period caption. Report loads every
 * non-deleted order and product and keeps the orders in the date range. It then drops product
 * lines outside the selected categories or products and folds the rest into per-product totals,
 * which it publishes as the sorted DataSource.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quabevo.Domain.Modules.Bills;
using Quabevo.Domain.Modules.Products;
using Quabevo.Module.Interface.Report.Repositories;
using Quabevo.Module.Interface.Report.ViewModels;
using Quabevo.Module.Report.Specific;

namespace Quabevo.Module.Report.ViewModels
{
    internal class ProductPurchaseOrderAggregateReportViewModel : PurchaseReportViewModel, IProductPurchaseOrderAggregateReportViewModel
    {
        public override string ReportPath
        {
            get { return ReportHelper.TemplatePath + "\\ReportProductPurchaseOrderAggregate.rdlc"; }
        }

        public ProductPurchaseOrderAggregateReportViewModel(IReportRepository repository)
        {
            _repository = repository;
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            DisplayName = "物品订购汇总表";
            // The caption is built from the dates as they stand at start-up, and Report rebuilds
            // it so it always matches the range actually queried.
            Filter = new ReportFilter[] { new ReportFilter { Time = string.Format("汇总期间：{0}-{1}", StartDate.ToString("yyyy年MM月dd日"), EndDate.ToString("yyyy年MM月dd日")) } };
            DataSource = new List<SupplyProdDetailnfo>();
            NotifyOfPropertyChange(() => DataSource);
        }

        public override void Report()
        {
            var dict = new Dictionary<string, SupplyProdDetailnfo>();
            _repository.ClearSession();
            // Both lists are loaded in full and the date range is applied afterwards in memory,
            // against the loaded orders.
            var purchaseOrders = _repository.Query<PurchaseOrderBillInfo>(p => !p.IsDeleted).List();
            var prods = _repository.Query<ProdInfo>(p => !p.IsDeleted).List();
            // Adding one day makes the end date inclusive for date-only values: with EndDate 31
            // March, any order before 1 April 00:00 is kept.
            var filterResult = purchaseOrders.Where(p => p.PurchaseOrderDate >= StartDate && p.PurchaseOrderDate < EndDate.AddDays(1));
            foreach (var purchaseOrder in filterResult)
            {
                foreach (var prod in purchaseOrder.ProdInfos)
                {
                    // SingleOrDefault throws if two non-deleted products share a ProdNo, and a
                    // line whose product no longer exists is skipped.
                    var prodInfo = prods.SingleOrDefault(p => p.ProdNo == prod.ProdNo);
                    if (prodInfo != null)
                    {
                        // An empty selection means no restriction, so every product passes these
                        // two checks.
                        if (SelectedProdCategories.Count > 0 && !SelectedProdCategories.Contains(prodInfo.CategoryInfo, new CategoryInfoComparer())) continue;
                        if (SelectedProds.Count > 0 && !SelectedProds.Contains(prodInfo, new ProdInfoComparer())) continue;
                        // The string ProdNo + CatCode groups lines, so the same product ordered on
                        // many orders lands in one row.
                        var index = prodInfo.ProdNo + prodInfo.CatCode;
                        var detail = dict.ContainsKey(index) ? dict[index] : new SupplyProdDetailnfo();
                        if (!dict.ContainsKey(index))
                        {
                            detail.CategoryName = prodInfo.CategoryInfo.CategoryFullName;
                            detail.Index = index;
                            detail.ProdNo = prodInfo.ProdNo;
                            detail.ProdCustomNo = prodInfo.ProdCustomNo;
                            detail.ProdName = prodInfo.ProdName;
                            detail.DescItem = prodInfo.DescItem;
                            detail.Unit = prodInfo.Unit;
                            dict.Add(index, detail);
                        }
                        // This counts order lines rather than orders, so a product listed twice on
                        // one order adds 2.
                        detail.ReceiverCount += 1;
                        detail.Quantity += prod.Quantity ?? 0;
                        detail.ReceiverAmount += prod.Amount;
                        // The price is recomputed each time as total amount over total quantity.
                        // For example, 100 for 4 and then 50 for 1 gives 150 / 5 = 30, and a zero
                        // total quantity gives 0.
                        detail.ReceiverUnitPrice = detail.Quantity > 0 ? detail.ReceiverAmount / (decimal)detail.Quantity : 0;
                    }
                }
            }
            Filter = new ReportFilter[] { new ReportFilter { Time = string.Format("汇总期间：{0}-{1}", StartDate.ToString("yyyy年MM月dd日"), EndDate.ToString("yyyy年MM月dd日")) } };
            // The sort is deferred, so it runs whenever the report enumerates DataSource.
            DataSource = dict.Select(p => p.Value).ToList().OrderBy(p => p.CategoryName).ThenBy(p => p.ProdNo);
            NotifyOfPropertyChange(() => DataSource);
        }
    }
}
