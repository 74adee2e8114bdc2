/*
 * Seeds purchase orders and their lines, then checks the flat rows of the order journal report's
 * InitTableData for the chosen supplier and date range. The update statements change every row
 * present at that moment, so their place in the sequence decides which rows they touch.
 */
using System.Collections.Generic;
using System.Linq;
using Quabevo.Data.Entity;
using Quabevo.View.Report.SupplierOrderJournalAccount;
using Xunit;

namespace Quabevo.Tests.View.Report
{
    /// <summary>110: each purchase-order line of the chosen suppliers in the date range.</summary>
    public class SupplierOrderJournalAccountTests : PurchaseReportDatabase
    {
        [Fact]
        public void ListsTheOrderLinesOfTheChosenSuppliers()
        {
            Products();
            Bill("BILL_PURCHASE_ORDER", "PurchaseOrderDate", "PO0001", "2024-03-20 10:30:00", "Acme");   // last day of the range
            // Only PO0001 exists yet, so the expected bill number "CG-0001" carries this custom
            // part.
            Execute("update BILL_PURCHASE_ORDER set BillNoCustomPart = 'CG-'");
            Line("PO0001", "P1", 2, 3m);
            // Only P1's line exists yet, so lines added later keep no deduction and are expected
            // to show 0.
            Execute("update BILL_PROD_INFO set DeductAmount = 0.25");
            Line("PO0001", "P2", 4, 2m);        // no deduction: 0
            Line("PO0001", "P3", 1, 1m);        // product in a deleted category
            Line("PO0001", "P2", 9, 9m, 1);     // deleted line
            Bill("BILL_PURCHASE_ORDER", "PurchaseOrderDate", "PO0002", "2024-03-05 00:00:00", "Beta");   // supplier not chosen
            Line("PO0002", "P1", 5, 5m);
            Bill("BILL_PURCHASE_ORDER", "PurchaseOrderDate", "PO0003", "2024-03-21 00:00:00", "Acme");   // after the range
            Line("PO0003", "P1", 6, 6m);

            var vm = new SupplierOrderJournalAccountActiveReportViewModel(null) { StartDate = Start, EndDate = End, SelectedSuppliers = Suppliers("Acme") };
            vm.InitTableData();

            // Sorting by ProdNo keeps the comparison independent of the query's row order; the
            // expected unit prices equal amount over quantity (3 / 2 = 1.5, 2 / 4 = 0.5).
            Assert.Equal(new[] { "Tools>Hand|Acme|2024-03-20|CG-0001|Bolt|C-P1|2|1.5|0.25|3|r-PO0001", "Tools|Acme|2024-03-20|CG-0001|Nut|C-P2|4|0.5|0|2|r-PO0001" },
                ((IEnumerable<ReportFlowDetailInfo>)vm.DataSourceFirst).OrderBy(x => x.ProdNo).Select(x => string.Join("|", x.CategoryName, x.SupplierName, x.BillDate, x.BillNo,
                    x.ProdName, x.ProdCustomNo, x.Quantity, x.UnitPrice, x.DeductAmount, x.Amount, x.Remarks)));
        }
    }
}
