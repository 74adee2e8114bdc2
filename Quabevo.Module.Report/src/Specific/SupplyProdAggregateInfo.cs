/*
 * Holds per-supplier totals: counts and amounts of receipt bills and return bills, plus a
 * difference amount, with no behaviour of its own.
 */
namespace Quabevo.Module.Report.Specific
{
    public class SupplyProdAggregateInfo
    {
        public string SupplierName { get; set; }
        public int ReceiverBillCount { get; set; }
        public decimal ReceiverBillAmount { get; set; }
        public decimal ReturnBillCount { get; set; }
        public decimal ReturnBillAmount { get; set; }
        public decimal DiffAmount { get; set; }
    }
}
