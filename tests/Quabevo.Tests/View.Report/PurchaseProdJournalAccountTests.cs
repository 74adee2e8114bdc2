/*
 * Seeds receipt and return bills with their product lines through the shared helpers. It runs the
 * journal report's InitTableData for products P1 and P2, suppliers Acme and Beta and project Site
 * A, and compares the flattened rows for each of the three bill-type values. A second test calls
 * BuildChart after the same query and checks the net per item and supplier. Received writes a
 * receipt line through the inherited Line, then a receiver row sharing its Id that holds the
 * actually received quantity.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Quabevo.Data.Entity;
using Quabevo.View.Report.PurchaseProdJournalAccount;
using Xunit;

namespace Quabevo.Tests.View.Report
{
    /// <summary>
    /// 104: the receipt lines (actually received quantity) and, negated, the return lines of the chosen products,
    /// suppliers and project; the bill type picks either branch or both.
    /// </summary>
    public class PurchaseProdJournalAccountTests : PurchaseReportDatabase
    {
        private static void Received(string billNo, string prodNo, decimal quantity, decimal amount, decimal actual)
        {
            // Line returns the new BILL_PROD_INFO Id, so the receiver row is keyed to exactly that
            // line.
            Execute("insert into BILL_PROD_INFO_OF_RECEIVER (Id, ActualReceivedQuantity) values (@p0, @p1)", Line(billNo, prodNo, quantity, amount), actual);
        }

        private static PurchaseProdJournalAccountActiveReportViewModel Query(string billType)
        {
            var vm = new PurchaseProdJournalAccountActiveReportViewModel(null)
            {
                StartDate = Start, EndDate = End, SelectedProds = Prods("P1", "P2"), SelectedProdCategories = new ObservableCollection<ProdCategoryInfo>(),
                SelectedSuppliers = Suppliers("Acme", "Beta"), ProjectSelected = "Site A", BillTypeSelected = billType
            };
            vm.InitTableData();
            return vm;
        }

        /// <summary>
        /// Flattens each row to pipe-joined columns so one Assert.Equal compares both order and
        /// content.
        /// </summary>
        private static string[] Report(string billType)
        {
            return ((IEnumerable<ProductOrderJournalAccountDetailInfo>)Query(billType).DataSourceFirst)
                .Select(x => string.Join("|", x.CategoryName, x.ProdName, x.BillDate, x.BillNo, x.BusinessType, x.SupplierName, x.ProjectName, x.Quantity, x.UnitPrice, x.Amount)).ToArray();
        }

        [Fact]
        public void ListsReceiptsAndNegatedReturnsOfTheChosenBillType()
        {
            Products();
            Bill("BILL_RECEIVER", "ReceiverDate", "S1", "2024-03-20 10:30:00", "Acme");     // last day of the range
            // The receipt row shows quantity 3 from ActualReceivedQuantity but keeps amount 6 and
            // unit price 6 / 4 = 1.5 from the line as ordered.
            Received("S1", "P1", 4, 6m, 3);                                                  // 3 of 4 received
            Received("S1", "P3", 1, 1m, 1);                                                  // product not chosen
            Bill("BILL_RECEIVER", "ReceiverDate", "S2", "2024-03-05 00:00:00", "Beta", 0, "Site B");   // other project
            Received("S2", "P2", 1, 1m, 1);
            Bill("BILL_RECEIVER", "ReceiverDate", "S3", "2024-03-05 00:00:00", "Gamma");    // supplier not chosen
            Received("S3", "P2", 1, 1m, 1);
            Bill("BILL_RETURNED", "ReturnedDate", "R1", "2024-03-06 00:00:00", "Beta");
            // 2 returned for 5 gives unit price 2.5; the report negates the quantity and amount to
            // -2 and -5.
            Line("R1", "P2", 2, 5m);
            Line("R1", "P2", 9, 9m, 1);                                                      // deleted line
            Bill("BILL_RETURNED", "ReturnedDate", "R2", "2024-03-21 00:00:00", "Beta");     // after the range
            Line("R2", "P2", 1, 1m);

            const string receipt = "Tools>Hand|Bolt|2024-03-20|S1|收货|Acme|Site A|3|1.5|6";
            const string returned = "Tools|Nut|2024-03-06|R1|退货|Beta|Site A|-2|2.5|-5";
            Assert.Equal(new[] { returned, receipt }, Report("全部"));   // by category: "Tools" before "Tools>Hand"
            Assert.Equal(new[] { receipt }, Report("收货"));
            Assert.Equal(new[] { returned }, Report("退货"));
        }

        [Fact]
        public void ChartsTheNetOfReceiptsAndReturnsPerItemAndSupplier()
        {
            Products();
            Bill("BILL_RECEIVER", "ReceiverDate", "S1", "2024-03-05 00:00:00", "Acme");
            Received("S1", "P1", 3, 6m, 3);
            Received("S1", "P2", 1, 1m, 1);
            Bill("BILL_RETURNED", "ReturnedDate", "R1", "2024-03-06 00:00:00", "Acme");
            // The net is taken on amounts: received 6 minus returned 2 gives 4.
            Line("R1", "P1", 1, 2m);    // Bolt from Acme nets to 4
            // Nut from Acme nets 1 - 5 = -4, and the assertion shows that a negative net yields no
            // chart entry.
            Line("R1", "P2", 2, 5m);    // more Nut returned than received: no slice

            var vm = Query("全部");
            vm.BuildChart();
            Assert.Equal(new[] { "Bolt|Acme|4" }, vm.ChartSourceAll.Select(x => string.Join("|", x.First, x.Second, x.Third)));
        }
    }
}
