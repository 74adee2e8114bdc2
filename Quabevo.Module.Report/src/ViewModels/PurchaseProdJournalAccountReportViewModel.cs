/*
 * Builds the per-line purchase journal report: every received and returned product line whose bill
 * date falls in the chosen period becomes one row. Report loads all receiver bills, returned bills
 * and the product catalogue, filters the bills by date in memory, and passes each product line to
 * AddSupplyProdDetail. That method applies the category and product selections and stores one row
 * per bill line Id in a shared dictionary. The rows are then sorted and assigned to DataSource
 * together with a one-row Filter holding the period text.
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
    internal class PurchaseProdJournalAccountReportViewModel : PurchaseReportViewModel, IPurchaseProdJournalAccountReportViewModel
    {
        public override string ReportPath
        {
            // The template is looked up under ReportHelper.TemplatePath with a backslash
            // separator, so this is a Windows-style path.
            get { return string.Format(@"{0}\ReportPurchaseProdJournalAccount.rdlc", ReportHelper.TemplatePath); }
        }

        public PurchaseProdJournalAccountReportViewModel(IReportRepository repository)
        {
            _repository = repository;
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            this.DisplayName = "物品采购流水明细表";
            // Filter is a one-element array so the report's filter dataset has a single row
            // carrying the period text; DataSource starts as an empty list so the report can
            // render blank before Report runs.
            this.Filter = new ReportFilter[] { new ReportFilter { Time = string.Format("汇总期间：{0}-{1}", StartDate.ToString("yyyy年MM月dd日"), EndDate.ToString("yyyy年MM月dd日")) } };
            this.DataSource = new List<SupplyProdJournalAccountlnfo>();
            this.NotifyOfPropertyChange(() => this.DataSource);
        }

        public override void Report()
        {
            var list = new Dictionary<string, SupplyProdJournalAccountlnfo>();
            _repository.ClearSession();
            var receiver_bills = _repository.Query<ReceiverBillInfo>().List();
            var returned_bills = _repository.Query<ReturnedBillInfo>().List();
            // All three queries load complete lists; the date filtering below happens in memory.
            var prod_infos = _repository.Query<ProdInfo>().List();

            // Adding one day to EndDate and using < makes the end day inclusive: with EndDate at
            // midnight of day D, a bill stamped 23:59 on D is kept, while one at 00:00 on D+1 is
            // not.
            var bills = receiver_bills.Where(p => p.ReceiverDate >= StartDate && p.ReceiverDate < EndDate.AddDays(1));
            var rbills = returned_bills.Where(p => p.ReturnedDate >= StartDate && p.ReturnedDate < EndDate.AddDays(1));
            // Receipts are processed before returns, and the dictionary keeps the first row added
            // for each line Id.
            foreach (var item in bills)
            {
                foreach (var prod in item.ProdInfos)
                {
                    this.AddSupplyProdDetail(list, prod, prod_infos, "1", item.SupplierInfo.SupplierName, item.ReceiverDate);
                }
            }
            foreach (var item in rbills)
            {
                foreach (var prod in item.ProdInfos)
                {
                    this.AddSupplyProdDetail(list, prod, prod_infos, "0", item.SupplierInfo.SupplierName, item.ReturnedDate);
                }
            }
            // Filter is rebuilt here so the period text matches the dates used in this run.
            this.Filter = new ReportFilter[] { new ReportFilter { Time = string.Format("汇总期间：{0}-{1}", StartDate.ToString("yyyy年MM月dd日"), EndDate.ToString("yyyy年MM月dd日")) } };
            // BillDate is a yyyy-MM-dd string, so sorting it as text still gives chronological
            // order within each product group.
            this.DataSource = list.Select(p => p.Value).ToList()
                .OrderBy(p => p.CategoryName)
                .ThenBy(p => p.ProdNo).ThenBy(p => p.ProdName).ThenBy(p => p.DescItem)
                .ThenBy(p => p.Unit).ThenBy(p => p.BillDate);
            this.NotifyOfPropertyChange(() => this.DataSource);
        }

        /// <summary>
        /// Adds one report row for a bill line unless the line's product is missing from the
        /// catalogue, fails the category or product selection, or its Id is already in the
        /// dictionary.
        /// </summary>
        private void AddSupplyProdDetail(Dictionary<string, SupplyProdJournalAccountlnfo> list, ProdInfoOfBill prod, IList<ProdInfo> prod_infos, string type, string supplierName, DateTime? billDate)
        {
            var factor = 1;
            var market_type = "收货";
            var num = prod.Quantity;
            // "0" marks a return: quantity and amount are negated. "1" marks a receipt, which
            // reports the actually received quantity instead of the billed one.
            if (type.Equals("0"))
            {
                factor = -1;
                market_type = "退货";
            }
            else if (type.Equals("1"))
            {
                num = (prod as ProdInfoOfReceiverBillInfo).ActualReceivedQuantity;
            }
            // Products are matched by ProdNo; SingleOrDefault throws if the catalogue holds more
            // than one product with that number.
            var prod_info = prod_infos.SingleOrDefault(p => p.ProdNo == prod.ProdNo);
            if (prod_info == null)
            {
                return;
            }
            // An empty selection means no restriction; categories and products are compared with
            // CategoryInfoComparer and ProdInfoComparer rather than by reference.
            if (this.SelectedProdCategories.Count <= 0 || this.SelectedProdCategories.Contains(prod_info.CategoryInfo, new CategoryInfoComparer()))
            {
                if (this.SelectedProds.Count <= 0 || this.SelectedProds.Contains(prod_info, new ProdInfoComparer()))
                {
                    var index = prod.Id.ToString();
                    var supply_prod_detail = list.ContainsKey(index) ? list[index] : new SupplyProdJournalAccountlnfo();
                    if (!list.ContainsKey(index))
                    {
                        supply_prod_detail.Index = index;
                        supply_prod_detail.CategoryName = prod_info.CategoryInfo.CategoryFullName;
                        supply_prod_detail.SupplierName = supplierName;
                        // Convert.ToDateTime on a null date yields DateTime.MinValue, so a bill
                        // without a date prints that minimum date.
                        supply_prod_detail.BillDate = Convert.ToDateTime(billDate).ToString("yyyy-MM-dd");
                        supply_prod_detail.BillType = market_type;
                        supply_prod_detail.ProdNo = prod.ProdNo;
                        supply_prod_detail.ProdCustomNo = prod.ProdCustomNo;
                        supply_prod_detail.ProdName = prod.ProdName;
                        supply_prod_detail.DescItem = prod.DescItem;
                        supply_prod_detail.Unit = prod.Unit;
                        supply_prod_detail.UnitPrice = prod.UnitPrice;
                        // A return of 5 units with Amount 50 gives Quantity -5 and Amount -50;
                        // UnitPrice and DeductAmount keep their sign.
                        supply_prod_detail.Quantity = num * factor;
                        supply_prod_detail.DeductAmount = prod.DeductAmount;
                        supply_prod_detail.Amount = prod.Amount * factor;
                        supply_prod_detail.Remarks = prod.Remarks;
                        list.Add(index, supply_prod_detail);
                    }
                }
            }
        }
    }
}
