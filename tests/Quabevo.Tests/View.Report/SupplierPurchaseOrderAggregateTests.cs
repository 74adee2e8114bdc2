/*
 * Seeds purchase-order bills and their product lines, then checks that the purchase-order
 * aggregate report sums the non-deleted lines of non-deleted, in-range bills per selected supplier
 * and product. Order and Line write rows keyed by bill number, so a line belongs to whichever bill
 * shares its number. The view model reads these rows only when InitTableData runs, after its dates
 * and suppliers are set.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Quabevo.Data.Entity;
using Quabevo.View.Report.SupplierPurchaseOrderAggregate;
using Xunit;

namespace Quabevo.Tests.View.Report
{
    /// <summary>098's own report query (InitTableData): purchase order lines per supplier and product.</summary>
    public class SupplierPurchaseOrderAggregateTests : ReportDatabase
    {
        /// <summary>
        /// Writes only the bill header; isDeleted defaults to 0, so only the deletion cases pass 1.
        /// </summary>
        private static void Order(string billNo, string date, string supplier, int isDeleted = 0)
        {
            Execute("insert into BILL_PURCHASE_ORDER (BillNo, PurchaseOrderDate, SupplierName, IsDeleted) values (@p0, @p1, @p2, @p3)", billNo, date, supplier, isDeleted);
        }

        private static void Line(string billNo, string prodNo, decimal quantity, decimal amount, int isDeleted = 0)
        {
            Execute("insert into BILL_PROD_INFO (FK_BILL_NO, ProdNo, Quantity, Amount, IsDeleted) values (@p0, @p1, @p2, @p3, @p4)", billNo, prodNo, quantity, amount, isDeleted);
        }

        [Fact]
        public void SumsOrderLinesPerSupplierAndProductWithTheSupplierTotal()
        {
            Execute("insert into PROD_INFO (ProdNo, ProdCustomNo, ProdName, FK_CAT_CODE) values ('P1', 'C1', 'Bolt', 'other'), ('P2', 'C2', 'Nut', 'other')");
            Order("O1", "2024-03-05 00:00:00", "Acme");
            Line("O1", "P1", 2, 20);
            Line("O1", "P2", 4, 10);
            Line("O1", "P2", 9, 90, 1);                 // deleted line
            Order("O2", "2024-03-20 12:00:00", "Acme");  // last day of the range
            Line("O2", "P1", 3, 36);
            Order("O3", "2024-03-10 00:00:00", "Beta");
            Line("O3", "P1", 1, 7);
            Order("O4", "2024-03-21 00:00:00", "Acme");  // after the range
            Line("O4", "P1", 5, 50);
            Order("O5", "2024-03-10 00:00:00", "Acme", 1); // deleted bill
            Line("O5", "P1", 5, 50);
            Order("O6", "2024-03-10 00:00:00", "Gamma"); // supplier not selected
            Line("O6", "P1", 5, 50);

            // The end date has no time part, yet the noon order on that day must count, so the
            // range covers the whole end day.
            var vm = new SupplierPurchaseOrderAggregateActiveReportViewModel(null) { StartDate = new DateTime(2024, 3, 1), EndDate = new DateTime(2024, 3, 20) };
            vm.SelectedSuppliers = new ObservableCollection<SupplierInfo> { new SupplierInfo { SupplierName = "Acme" }, new SupplierInfo { SupplierName = "Beta" } };
            vm.InitTableData();

            // Bolt for the first supplier comes from O1 and O2: 2 bills, quantity 2+3=5, amount
            // 20+36=56 and average 56/5=11.2. Its Nut line adds 10, so the supplier total on both
            // of its rows is 56+10=66. Deleted, late and unselected rows add nothing.
            Assert.Equal(new[] { "Acme|C1|Bolt|2|5|56|11.2|66", "Acme|C2|Nut|1|4|10|2.5|66", "Beta|C1|Bolt|1|1|7|7|7" },
                Assert.IsAssignableFrom<IEnumerable<ReportDetailInfo>>(vm.DataSourceFirst)
                    .Select(x => string.Join("|", x.SupplierName, x.ProdCustomNo, x.ProdName, x.BillCount, x.Quantity, x.Amount, x.AvgragePrice, x.TotalAmount)));
        }
    }
}
