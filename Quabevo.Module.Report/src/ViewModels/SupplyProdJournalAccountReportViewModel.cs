/*
 * Builds a per-supplier journal of goods received and returned in a date range for an RDLC report.
 * Report loads all receiving and return bills and keeps those dated inside the period that, when
 * suppliers are selected, belong to one of them. It passes each product line to
 * AddSupplyProdDetail, which turns it into one row keyed by the line's Id, with returns signed
 * negative. The rows, sorted by supplier and date, become DataSource, and the period text is set
 * as the report's filter header.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Quabevo.Domain.Modules.Bills;
using Quabevo.Domain.Modules.Products;
using Quabevo.Module.Report.Specific;
using Quabevo.Module.Repository.Interface;
using Quabevo.Module.Interface.Report.ViewModels;
using Quabevo.Module.Interface.Report.Repositories;

namespace Quabevo.Module.Report.ViewModels
{
    internal class SupplyProdJournalAccountReportViewModel : SupplyReportViewModel, ISupplyProdJournalAccountReportViewModel
    {
        public override string ReportPath
        {
            get
            {
                // The template path is rebuilt from ReportHelper.TemplatePath on every read.
                return string.Format(@"{0}\ReportSupplyProdJournalAccount.rdlc", ReportHelper.TemplatePath);
            }
        }

        public SupplyProdJournalAccountReportViewModel(IReportRepository repository)
        {
            this._repository = repository;
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            DisplayName = "供应商供货流水明细表";
            Filter = new ReportFilter[]
            {
                new ReportFilter()
                {
                    Time = string.Format("汇总期间：{0}-{1}", StartDate.ToString("yyyy年MM月dd日"), EndDate.ToString("yyyy年MM月dd日"))
                }
            };

            // Starts with an empty row list, so the report shows only its header until Report
            // runs.
            DataSource = new List<SupplyProdJournalAccountlnfo>();

            NotifyOfPropertyChange(() => DataSource);
        }

        public override void Report()
        {
            Dictionary<string, SupplyProdJournalAccountlnfo> list = new Dictionary<string, SupplyProdJournalAccountlnfo>();

            this._repository.ClearSession();
            var receivers = this._repository.Query<ReceiverBillInfo>().List();
            var returners = this._repository.Query<ReturnedBillInfo>().List();
            // The upper bound is the day after EndDate and is exclusive, so a bill late on EndDate
            // is kept while one at midnight the next day is not. An empty SelectedSuppliers
            // applies no supplier filter.
            var receiverBills = receivers.Where(p => p.ReceiverDate >= StartDate && p.ReceiverDate < EndDate.AddDays(1) && (SelectedSuppliers.Count > 0 ? SelectedSuppliers.Contains(p.SupplierInfo) : true));
            var returnBills = returners.Where(p => p.ReturnedDate >= StartDate && p.ReturnedDate < EndDate.AddDays(1) && (SelectedSuppliers.Count > 0 ? SelectedSuppliers.Contains(p.SupplierInfo) : true));

            foreach (var m in receiverBills)
            {
                foreach (var n in m.ProdInfos)
                {
                    // "1" marks a receipt line and "0" a return line for AddSupplyProdDetail.
                    AddSupplyProdDetail(list, n, "1", m.SupplierInfo.SupplierName, m.ReceiverDate);
                }
            }
            foreach (var m in returnBills)
            {
                foreach (var n in m.ProdInfos)
                {
                    AddSupplyProdDetail(list, n, "0", m.SupplierInfo.SupplierName, m.ReturnedDate);
                }
            }

            // The header is rebuilt so it shows the period the rows were actually built for, even
            // if the dates changed after initialization.
            Filter = new ReportFilter[]
            {
                new ReportFilter()
                {
                    Time = string.Format("汇总期间：{0}-{1}", StartDate.ToString("yyyy年MM月dd日"), EndDate.ToString("yyyy年MM月dd日"))
                }
            };

            // BillDate is a yyyy-MM-dd string, so ordering it as text is also chronological within
            // each supplier.
            DataSource = list.Select(p => p.Value).OrderBy(x => x.SupplierName).ThenBy(x => x.BillDate).ToList();

            NotifyOfPropertyChange(() => DataSource);
        }

        private void AddSupplyProdDetail(Dictionary<string, SupplyProdJournalAccountlnfo> list, ProdInfoOfBill prod, string type, string supplierName, DateTime? billDate)
        {
            int sign = 1;
            string typeDesc = "收货";
            double? qty = prod.Quantity;
            // Returns flip the sign of quantity and amount. Receipts take the actually received
            // quantity instead of Quantity. Any other type keeps Quantity with a positive sign.
            if (type.Equals("0"))
            {
                sign = -1;
                typeDesc = "退货";
            }
            else if (type.Equals("1"))
            {
                qty = (prod as ProdInfoOfReceiverBillInfo).ActualReceivedQuantity;
            }

            var mid = prod.Id.ToString();
            // Only the first line seen for an Id makes a row, and a later line with the same Id is
            // ignored, not summed. Receipts are handled before returns, so a receipt wins on a
            // shared Id.
            var supplyProd = list.ContainsKey(mid) ? list[mid] : new SupplyProdJournalAccountlnfo();
            if (!list.ContainsKey(mid))
            {
                supplyProd.Index = mid;
                supplyProd.SupplierName = supplierName;
                // A null billDate converts to DateTime.MinValue, giving 0001-01-01.
                supplyProd.BillDate = Convert.ToDateTime(billDate).ToString("yyyy-MM-dd");
                supplyProd.BillType = typeDesc;
                supplyProd.ProdNo = prod.ProdNo;
                supplyProd.ProdCustomNo = prod.ProdCustomNo;
                supplyProd.ProdName = prod.ProdName;
                supplyProd.DescItem = prod.DescItem;
                supplyProd.Unit = prod.Unit;
                supplyProd.UnitPrice = prod.UnitPrice;
                supplyProd.Quantity = qty * sign;
                // DeductAmount keeps its stored sign, while Quantity and Amount are negated for
                // returns: a return of 3 units worth 30 becomes -3 and -30.
                supplyProd.DeductAmount = prod.DeductAmount;
                supplyProd.Amount = prod.Amount * sign;
                supplyProd.Remarks = prod.Remarks;

                list.Add(mid, supplyProd);
            }
        }
    }
}
