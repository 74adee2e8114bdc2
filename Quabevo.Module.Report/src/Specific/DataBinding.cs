/*
 * Plain row types with only auto-properties and no behavior, each holding one line of a supplier
 * report. The journal row makes unit price, quantity, amount and deduction nullable so a line can
 * carry no figures, while the two detail rows always carry values, which default to zero.
 */
using System;

namespace Quabevo.Module.Report.Specific
{
    /// <summary>
    /// Price, count, quantity and amount sit side by side, but none is computed from the others, so
    /// whatever fills a row must keep them consistent.
    /// </summary>
    public class SupplierPurchaseOrderDetailInfo
    {
        public string Index { get; set; }

        public string CategoryName { get; set; }

        public string SupplierName { get; set; }

        public string ProdName { get; set; }

        public string ProdNo { get; set; }

        public string ProdCustomNo { get; set; }

        public string DescItem { get; set; }

        public string Unit { get; set; }

        public decimal OrderUnitPrice { get; set; }

        public int OrderCount { get; set; }

        public double Quantity { get; set; }

        public decimal OrderAmount { get; set; }
    }

    /// <summary>
    /// Index and BillDate are strings rather than a number and a date, so any formatting has to
    /// happen before the row is filled.
    /// </summary>
    public class SupplyProdJournalAccountlnfo
    {
        public string Index { get; set; }

        public string CategoryName { get; set; }

        public string SupplierName { get; set; }

        public string ProdName { get; set; }

        public string ProdNo { get; set; }

        public string ProdCustomNo { get; set; }

        public string DescItem { get; set; }

        public string Unit { get; set; }

        public string BillDate { get; set; }

        public string BillType { get; set; }

        public decimal? UnitPrice { get; set; }

        public int ReceiverCount { get; set; }

        public double? Quantity { get; set; }

        public decimal? Amount { get; set; }

        public decimal? DeductAmount { get; set; }

        public string Remarks { get; set; }
    }

    public class SupplyProdDetailnfo
    {
        public string Index { get; set; }

        public string CategoryName { get; set; }

        public string SupplierName { get; set; }

        public string ProdName { get; set; }

        public string ProdNo { get; set; }

        public string ProdCustomNo { get; set; }

        public string DescItem { get; set; }

        public string Unit { get; set; }

        public decimal ReceiverUnitPrice { get; set; }

        public int ReceiverCount { get; set; }

        public double Quantity { get; set; }

        public decimal ReceiverAmount { get; set; }
    }
}
