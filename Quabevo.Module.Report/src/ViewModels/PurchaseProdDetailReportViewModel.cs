/*
 * Builds the purchase detail report, with one row per product, category code and supplier, from
 * receipt and return bills dated between StartDate and EndDate. OnInitialize sets the title, the
 * period caption and an empty data source. Report reloads bills and products and keeps lines that
 * pass the category and product selections. It adds receipts into each row, then subtracts
 * returns, sharing the rows through one dictionary. Finally it publishes the rows sorted by
 * category name, then product number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quabevo.Core.Common;
using Quabevo.Core.Container;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Domain.Modules.Bills;
using Quabevo.Domain.Modules.Products;
using Quabevo.Module.Interface.Report.Repositories;
using Quabevo.Module.Interface.Report.ViewModels;
using Quabevo.Module.Report.Specific;
using Autofac;
using Caliburn.Micro;
using NHibernate.Linq;

namespace Quabevo.Module.Report.ViewModels
{
    internal class PurchaseProdDetailReportViewModel : PurchaseReportViewModel, IPurchaseProdDetailReportViewModel
    {
        public override string ReportPath
        {
            // Points at the RDLC template inside ReportHelper.TemplatePath.
            get { return string.Format("{0}\\ReportPurchaseProdDetail.rdlc", ReportHelper.TemplatePath); }
        }

        public PurchaseProdDetailReportViewModel(IReportRepository repository)
        {
            _repository = repository;
        }

        /// <summary>
        /// Gives the bound report an empty row list and a period caption before Report first runs.
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();
            DisplayName = "物品采购明细表";
            Filter = new ReportFilter[]
                         {
                             new ReportFilter()
                                 {
                                     Time =
                                         string.Format("汇总期间：{0}-{1}", StartDate.ToString("yyyy年MM月dd日"),
                                                       EndDate.ToString("yyyy年MM月dd日"))
                                 }
                         };
            DataSource = new List<SupplyProdDetailnfo>();
            NotifyOfPropertyChange(() => DataSource);
        }

        /// <summary>
        /// All receipts are processed before any return, so returns never change the unit price set
        /// in the receipt pass. Example: receipts of 10 units for 100 and 5 units for 60 give
        /// quantity 15, amount 160 and unit price about 10.67. A later return of 3 units for 30
        /// leaves quantity 12 and amount 130, and the price stays about 10.67.
        /// </summary>
        public override void Report()
        {
            // The key joins product number, category code and supplier number into one string, so
            // one product bought from two suppliers gives two rows.
            var dicResult = new Dictionary<string, SupplyProdDetailnfo>();

            _repository.ClearSession();

            // Every non-deleted bill is listed first, and the date range is applied in memory
            // below.
            IList<ReceiverBillInfo> receiverBills = _repository.Query<ReceiverBillInfo>(p => !p.IsDeleted).List();
            IList<ReturnedBillInfo> returnedBills = _repository.Query<ReturnedBillInfo>(p => !p.IsDeleted).List();
              
            IList<ProdInfo> prods = _repository.Query<ProdInfo>(p => !p.IsDeleted).List();

            // The upper bound is the day after EndDate, exclusive, so a bill timed at any hour of
            // the end day still counts.
            var receiverBillsInRange = receiverBills.Where(p => p.ReceiverDate >= StartDate && p.ReceiverDate < EndDate.AddDays(1)); 
            var returnedBillsInRange = returnedBills.Where(p => p.ReturnedDate >= StartDate && p.ReturnedDate < EndDate.AddDays(1)); 
             
            foreach (var rb in receiverBillsInRange)
            {
                foreach (var prod in rb.ProdInfos)
                {
                    // SingleOrDefault gives null for a product number not among the non-deleted
                    // products, and that line is skipped. Two products sharing a number make it
                    // throw.
                    ProdInfo prodInfo = prods.SingleOrDefault(p => p.ProdNo == prod.ProdNo);
                    if (prodInfo != null)
                    {
                        // An empty category selection means no category filter. Otherwise the
                        // product's category must match a selected one through
                        // CategoryInfoComparer.
                        if (SelectedProdCategories.Count > 0
                            ? SelectedProdCategories.Contains(prodInfo.CategoryInfo, new CategoryInfoComparer())
                            : true)
                        {
                            if (SelectedProds.Count > 0 ? SelectedProds.Contains(prodInfo, new ProdInfoComparer()) : true)
                            {
                                string idx = prodInfo.ProdNo + prodInfo.CatCode + rb.SupplierInfo.SupplierNo;
                                SupplyProdDetailnfo detailnfo = dicResult.ContainsKey(idx)
                                                                    ? dicResult[idx]
                                                                    : new SupplyProdDetailnfo();
                                // Descriptive fields are copied only when the row is created,
                                // taken from the first line that reaches this key.
                                if (!dicResult.ContainsKey(idx))
                                { 
                                    detailnfo.CategoryName = prodInfo.CategoryInfo.CategoryFullName;
                                    detailnfo.Index = idx;
                                    detailnfo.ProdNo = prodInfo.ProdNo;
                                    detailnfo.ProdCustomNo = prodInfo.ProdCustomNo;
                                    detailnfo.ProdName = prodInfo.ProdName;
                                    detailnfo.DescItem = prodInfo.DescItem;
                                    detailnfo.Unit = prodInfo.Unit;
                                    detailnfo.SupplierName = rb.SupplierInfo.SupplierName;

                                    dicResult.Add(idx, detailnfo);
                                }

                                // ReceiverCount counts matching bill lines, not distinct bills. A
                                // missing received quantity adds zero.
                                detailnfo.ReceiverCount += 1;
                                detailnfo.Quantity += prod.ActualReceivedQuantity ?? 0;
                                detailnfo.ReceiverAmount += prod.Amount;
                                // Recomputed after each line as running amount over running
                                // quantity. A quantity of zero gives a price of zero instead of
                                // dividing by zero.
                                detailnfo.ReceiverUnitPrice = detailnfo.Quantity > 0
                                                                  ? detailnfo.ReceiverAmount/(decimal) detailnfo.Quantity
                                                                  : 0;
                            }
                        }
                    }
                }
            }

            // Return lines pass the same filters and use the same key, so they net against
            // matching receipt rows. A return whose key had no receipt in range still gets a row
            // holding only subtracted values.
            foreach (var rb in returnedBillsInRange)
            {
                foreach (var prod in rb.ProdInfos)
                {
                    ProdInfo prodInfo = prods.SingleOrDefault(p => p.ProdNo == prod.ProdNo);
                    if (prodInfo != null)
                    {
                        if (SelectedProdCategories.Count > 0
                            ? SelectedProdCategories.Contains(prodInfo.CategoryInfo, new CategoryInfoComparer())
                            : true)
                        {
                            if (SelectedProds.Count > 0 ? SelectedProds.Contains(prodInfo, new ProdInfoComparer()) : true)
                            {
                                string idx = prodInfo.ProdNo + prodInfo.CatCode + rb.SupplierInfo.SupplierNo;
                                SupplyProdDetailnfo detailnfo = dicResult.ContainsKey(idx)
                                                                    ? dicResult[idx]
                                                                    : new SupplyProdDetailnfo();
                                if (!dicResult.ContainsKey(idx))
                                {
                                    detailnfo.CategoryName = prodInfo.CategoryInfo.CategoryFullName;
                                    detailnfo.Index = idx;
                                    detailnfo.ProdNo = prodInfo.ProdNo;
                                    detailnfo.ProdCustomNo = prodInfo.ProdCustomNo;
                                    detailnfo.ProdName = prodInfo.ProdName;
                                    detailnfo.DescItem = prodInfo.DescItem;
                                    detailnfo.Unit = prodInfo.Unit;
                                    detailnfo.SupplierName = rb.SupplierInfo.SupplierName;

                                    dicResult.Add(idx, detailnfo);
                                }

                                // Returns subtract the bill line's Quantity rather than an
                                // actual-received figure, and they affect neither ReceiverCount
                                // nor the unit price.
                                detailnfo.Quantity -= prod.Quantity ?? 0;
                                detailnfo.ReceiverAmount -= prod.Amount;
                            }
                        }
                    }
                }
            }

            // Rebuilt so the caption shows the dates used in this run, which may differ from those
            // at initialization.
            Filter = new ReportFilter[]
                         {
                             new ReportFilter()
                                 {
                                     Time =
                                         string.Format("汇总期间：{0}-{1}", StartDate.ToString("yyyy年MM月dd日"),
                                                       EndDate.ToString("yyyy年MM月dd日"))
                                 }
                         };

            // Ordering by category name, then product number, sets the row order of the report.
            DataSource =
                dicResult.Select(p => p.Value).ToList().OrderBy(p => p.CategoryName).ThenBy(p => p.ProdNo).ToList();
            NotifyOfPropertyChange(() => DataSource);
        }
    }
}
