/*
 * Builds a purchase-order detail report that splits each product's totals by supplier, over the
 * StartDate–EndDate range. OnInitialize publishes an empty table and the period caption. Report
 * reloads all non-deleted orders and products and keeps orders in the range. It applies the
 * category and product selections, then accumulates count, quantity, amount and average price per
 * product-and-supplier key before publishing the sorted rows.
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
    internal class ProductPurchaseOrderDetailReportViewModel : PurchaseReportViewModel, IProductPurchaseOrderDetailReportViewModel
    {
        public override string ReportPath
        {
            get { return ReportHelper.TemplatePath + "\\ReportProductPurchaseOrderDetail.rdlc"; }
        }

        public ProductPurchaseOrderDetailReportViewModel(IReportRepository repository)
        {
            _repository = repository;
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            DisplayName = "物品订购明细表";
            // The caption shows the default range until Report recomputes it from the dates the
            // user actually chose.
            Filter = new ReportFilter[] { new ReportFilter { Time = string.Format("汇总期间：{0}-{1}", StartDate.ToString("yyyy年MM月dd日"), EndDate.ToString("yyyy年MM月dd日")) } };
            DataSource = new List<SupplyProdDetailnfo>();
            NotifyOfPropertyChange(() => DataSource);
        }

        public override void Report()
        {
            var dict = new Dictionary<string, SupplyProdDetailnfo>();
            _repository.ClearSession();
            var purchaseOrders = _repository.Query<PurchaseOrderBillInfo>(p => !p.IsDeleted).List();
            var prods = _repository.Query<ProdInfo>(p => !p.IsDeleted).List();
            // The end date is widened by a day so orders placed during the end day are included,
            // for example 31 March admits anything before 1 April.
            var filterResult = purchaseOrders.Where(p => p.PurchaseOrderDate >= StartDate && p.PurchaseOrderDate < EndDate.AddDays(1));
            foreach (var purchaseOrder in filterResult)
            {
                foreach (var prod in purchaseOrder.ProdInfos)
                {
                    // A missing product drops the line. More than one match with the same ProdNo
                    // makes SingleOrDefault throw.
                    var prodInfo = prods.SingleOrDefault(p => p.ProdNo == prod.ProdNo);
                    if (prodInfo != null)
                    {
                        // Each filter applies only when something is selected, and empty
                        // selections keep every product.
                        if (SelectedProdCategories.Count > 0 && !SelectedProdCategories.Contains(prodInfo.CategoryInfo, new CategoryInfoComparer())) continue;
                        if (SelectedProds.Count > 0 && !SelectedProds.Contains(prodInfo, new ProdInfoComparer())) continue;
                        // Appending SupplierNo gives one row per product per supplier: the same
                        // product bought from two suppliers yields two rows.
                        var index = prodInfo.ProdNo + prodInfo.CatCode + purchaseOrder.SupplierInfo.SupplierNo;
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
                            // The supplier name is taken from the first order that creates the
                            // row, and later orders with that key only add to its totals.
                            detail.SupplierName = purchaseOrder.SupplierInfo.SupplierName;
                            dict.Add(index, detail);
                        }
                        // One is added per order line, so the count reflects lines and not
                        // distinct orders.
                        detail.ReceiverCount += 1;
                        detail.Quantity += prod.Quantity ?? 0;
                        detail.ReceiverAmount += prod.Amount;
                        // The running average is total amount divided by total quantity. For
                        // example, lines of 60 for 3 and 40 for 2 give 100 / 5 = 20, and 0 is used
                        // while quantity is zero.
                        detail.ReceiverUnitPrice = detail.Quantity > 0 ? detail.ReceiverAmount / (decimal)detail.Quantity : 0;
                    }
                }
            }
            Filter = new ReportFilter[] { new ReportFilter { Time = string.Format("汇总期间：{0}-{1}", StartDate.ToString("yyyy年MM月dd日"), EndDate.ToString("yyyy年MM月dd日")) } };
            // Sorting uses category and product number only, so rows for one product from
            // different suppliers sit together but are not ordered by supplier.
            DataSource = dict.Select(p => p.Value).ToList().OrderBy(p => p.CategoryName).ThenBy(p => p.ProdNo);
            NotifyOfPropertyChange(() => DataSource);
        }
    }
}
