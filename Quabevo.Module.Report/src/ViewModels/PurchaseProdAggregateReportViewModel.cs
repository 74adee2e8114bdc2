/*
 * Builds a per-product purchase summary report for the chosen date range by netting receipt bills
 * against return bills. Report loads every non-deleted receipt bill, return bill and product
 * through the repository, then keeps only bills dated within StartDate to EndDate. Receipt lines
 * add to a product's row and return lines subtract from it, each row keyed by product number and
 * category code. The rows, sorted, become DataSource, and NotifyOfPropertyChange tells bound views
 * to refresh.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using Quabevo.Core.NH;
using Quabevo.Domain.Infrastructure;
using Quabevo.Domain.Modules.Bills;
using Quabevo.Domain.Modules.Products;
using Quabevo.Module.Interface.Report.ViewModels;
using Quabevo.Module.Interface.Report.Repositories;
using Quabevo.Module.Report.Specific;

namespace Quabevo.Module.Report.ViewModels
{
    internal class PurchaseProdAggregateReportViewModel : PurchaseReportViewModel, IPurchaseProdAggregateReportViewModel
    {
        /// <summary>
        /// Points the report viewer at the rdlc layout in the shared template folder, joined with a
        /// backslash.
        /// </summary>
        public override string ReportPath
        {
            get
            {
                return string.Format("{0}\\ReportPurchaseProdAggregate.rdlc", ReportHelper.TemplatePath);
            }
        }

        #region Constructor
        /// <summary>
        /// Keeps the repository that Report queries; nothing is loaded until Report is called.
        /// </summary>
        public PurchaseProdAggregateReportViewModel(IReportRepository repository)
        {
            _repository = repository;
        }
        #endregion    

        #region Protected Method
        protected override void OnInitialize()
        {
            // The base class runs first, before the filter text is built from StartDate and
            // EndDate.
            base.OnInitialize();
            DisplayName = "物品采购汇总表";

            Filter = new[] { new ReportFilter
                                     {
                                         Time = string.Format("汇总期间：{0}-{1}", StartDate.ToString("yyyy年MM月dd日"), EndDate.ToString("yyyy年MM月dd日"))
                                     } };

            // An empty list lets the report show with no rows until Report runs.
            DataSource = new List<SupplyProdDetailnfo>();
            NotifyOfPropertyChange(() => DataSource);
        }
        #endregion

        #region IPurchaseReportViewModel implmentation
        public override void Report()
        {
            var list = new Dictionary<string, SupplyProdDetailnfo>();
            // The session is cleared before any of the three queries run.
            _repository.ClearSession();
            // All non-deleted rows are loaded here; the date filtering below runs in memory.
            var receiverBillInfos = _repository.Query<ReceiverBillInfo>(p=>!p.IsDeleted).List();
            var returnedBillInfos = _repository.Query<ReturnedBillInfo>(p=>!p.IsDeleted).List();
            var prodInfos = _repository.Query<ProdInfo>(p=>!p.IsDeleted).List();

            // Comparing with the next day's midnight keeps the whole end day: with EndDate at
            // midnight of day D, a receipt at 18:00 on D is earlier than D+1 and is kept.
            var reveiveInfosInDate = receiverBillInfos.Where(p => p.ReceiverDate >= StartDate && p.ReceiverDate < EndDate.AddDays(1));
            var returnedBillInfosInDate = returnedBillInfos.Where(p => p.ReturnedDate >= StartDate && p.ReturnedDate < EndDate.AddDays(1));
            
            
            foreach (ReceiverBillInfo receiveInfo in reveiveInfosInDate)
            {
                foreach (ProdInfoOfReceiverBillInfo prod in receiveInfo.ProdInfos)
                {
                    // A product number with no matching product skips the line. If two products
                    // share a number, SingleOrDefault throws.
                    var prodInfo = prodInfos.SingleOrDefault(p => p.ProdNo == prod.ProdNo);
                    if (prodInfo == null)
                    {
                        continue;
                    }
                    // An empty selection means no category filter; otherwise the category must
                    // match under CategoryInfoComparer.
                    if (SelectedProdCategories.Count > 0 && !SelectedProdCategories.Contains(prodInfo.CategoryInfo, new CategoryInfoComparer()))
                    {
                        continue;
                    }

                    if (SelectedProds.Count > 0 && !SelectedProds.Contains(prodInfo, new ProdInfoComparer()))
                    {
                        continue;
                    }
                    // Rows are merged under the product number joined directly to the category
                    // code, so receipt and return lines for the same key land in one row.
                    string index = prodInfo.ProdNo + prodInfo.CatCode;
                    SupplyProdDetailnfo receiveInfoOfMaterialAggregateReport = list.ContainsKey(index) ? list[index] : new SupplyProdDetailnfo();
                    if (!list.ContainsKey(index))
                    {
                        receiveInfoOfMaterialAggregateReport.CategoryName = prodInfo.CategoryInfo.CategoryFullName;
                        receiveInfoOfMaterialAggregateReport.Index = index;
                        receiveInfoOfMaterialAggregateReport.ProdNo = prodInfo.ProdNo;
                        receiveInfoOfMaterialAggregateReport.ProdCustomNo = prodInfo.ProdCustomNo;
                        receiveInfoOfMaterialAggregateReport.ProdName = prodInfo.ProdName;
                        receiveInfoOfMaterialAggregateReport.DescItem = prodInfo.DescItem;
                        receiveInfoOfMaterialAggregateReport.Unit = prodInfo.Unit;
                        list.Add(index, receiveInfoOfMaterialAggregateReport);
                    }
                    // The count goes up once per product line, not once per bill.
                    receiveInfoOfMaterialAggregateReport.ReceiverCount += 1;
                    receiveInfoOfMaterialAggregateReport.Quantity += (prod.ActualReceivedQuantity ?? 0);
                    receiveInfoOfMaterialAggregateReport.ReceiverAmount += prod.Amount;
                    // The average price is recomputed after each line: 10 units for 50 and then 5
                    // units for 40 give 90 / 15 = 6. A quantity of zero or less gives 0 instead of
                    // dividing.
                    receiveInfoOfMaterialAggregateReport.ReceiverUnitPrice = receiveInfoOfMaterialAggregateReport.Quantity > 0 ? receiveInfoOfMaterialAggregateReport.ReceiverAmount / (decimal)receiveInfoOfMaterialAggregateReport.Quantity : 0;
                }
            }

            // Returns use the same lookup, filters and key as receipts, so they net against the
            // matching receipt row.
            foreach (ReturnedBillInfo receiveInfo in returnedBillInfosInDate)
            {
                foreach (ProdInfoOfReturnedBillInfo prod in receiveInfo.ProdInfos)
                {
                    var prodInfo = prodInfos.SingleOrDefault(p => p.ProdNo == prod.ProdNo);
                    if (prodInfo == null)
                    {
                        continue;
                    }
                    if (SelectedProdCategories.Count > 0 && !SelectedProdCategories.Contains(prodInfo.CategoryInfo, new CategoryInfoComparer()))
                    {
                        continue;
                    }

                    if (SelectedProds.Count > 0 && !SelectedProds.Contains(prodInfo, new ProdInfoComparer()))
                    {
                        continue;
                    }
                    string index = prodInfo.ProdNo + prodInfo.CatCode;
                    SupplyProdDetailnfo receiveInfoOfMaterialAggregateReport = list.ContainsKey(index) ? list[index] : new SupplyProdDetailnfo();
                    if (!list.ContainsKey(index))
                    {
                        receiveInfoOfMaterialAggregateReport.CategoryName = prodInfo.CategoryInfo.CategoryFullName;
                        receiveInfoOfMaterialAggregateReport.Index = index;
                        receiveInfoOfMaterialAggregateReport.ProdNo = prodInfo.ProdNo;
                        receiveInfoOfMaterialAggregateReport.ProdCustomNo = prodInfo.ProdCustomNo;
                        receiveInfoOfMaterialAggregateReport.ProdName = prodInfo.ProdName;
                        receiveInfoOfMaterialAggregateReport.DescItem = prodInfo.DescItem;
                        receiveInfoOfMaterialAggregateReport.Unit = prodInfo.Unit;
                        list.Add(index, receiveInfoOfMaterialAggregateReport);
                    }
                    // Returns reduce quantity and amount but leave the count and the unit price as
                    // set by receipts. A row created only by returns ends with negative totals and
                    // the default unit price.
                    receiveInfoOfMaterialAggregateReport.Quantity -= (prod.Quantity ?? 0);
                    receiveInfoOfMaterialAggregateReport.ReceiverAmount -= prod.Amount;
                }
            }

            // The filter text is rebuilt so the printed period matches the dates just used.
            Filter = new[] { new ReportFilter
                                     {
                                         Time = string.Format("汇总期间：{0}-{1}", StartDate.ToString("yyyy年MM月dd日"), EndDate.ToString("yyyy年MM月dd日"))
                                     } };
            // Rows are ordered by category name, then by product number.
            DataSource = list.Select(p =>p.Value).ToList().OrderBy(p=>p.CategoryName).ThenBy(p=>p.ProdNo);
            NotifyOfPropertyChange(() => DataSource);
        }
        #endregion
    }
}
