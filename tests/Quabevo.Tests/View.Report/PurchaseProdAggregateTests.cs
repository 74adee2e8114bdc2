/*
 * Seeds a fresh copy of the template database with categories, products, receipt and return bills
 * and their lines, runs the product aggregate view model's InitTableData over a date range and
 * product choice, and checks one row per product. The second test reaches the view model's product
 * condition through a subclass and checks that a product choice with no category counts as a
 * choice.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Quabevo.Data.Entity;
using Quabevo.View.Report.PurchaseProdAggregate;
using Xunit;

namespace Quabevo.Tests.View.Report
{
    /// <summary>065's own report query (InitTableData): received minus returned quantity and amount per product.</summary>
    public class PurchaseProdAggregateTests : ReportDatabase
    {
        private static int _id;

        /// <summary>A bill line; a received quantity also adds its BILL_PROD_INFO_OF_RECEIVER row.</summary>
        private static void Line(string billNo, string prodNo, decimal quantity, decimal amount, decimal? received = null, int isDeleted = 0)
        {
            // The counter is static and keeps rising across tests, so every line gets a new Id,
            // and the receiver row below shares that Id with its line.
            var id = ++_id;
            Execute("insert into BILL_PROD_INFO (Id, FK_BILL_NO, ProdNo, Quantity, Amount, IsDeleted) values (@p0, @p1, @p2, @p3, @p4, @p5)", id, billNo, prodNo, quantity, amount, isDeleted);
            if (received.HasValue)
            {
                // Lines without a received quantity, such as return lines, get no receiver row.
                Execute("insert into BILL_PROD_INFO_OF_RECEIVER (Id, ActualReceivedQuantity) values (@p0, @p1)", id, received.Value);
            }
        }

        [Fact]
        public void NetsTheSelectedProductsReceiptsAgainstTheirReturns()
        {
            Execute("insert into PROD_CATEGORY_INFO (CatCode, CategoryName, Level, ParentCatCode) values ('01', 'Tools', 1, null), ('0101', 'Hand', 2, '01')");
            Execute("insert into PROD_INFO (ProdNo, ProdCustomNo, ProdName, DescItem, Unit, FK_CAT_CODE) values ('P1', 'C1', 'Bolt', 'M6', 'pcs', '0101'), ('P2', 'C2', 'Nut', 'M8', 'box', '01'), ('P3', 'C3', 'Washer', '', 'pcs', '01')");
            // R2 falls on the end date at 10:00 and still counts, so the end date takes in that
            // whole day.
            Execute("insert into BILL_RECEIVER (BillNo, ReceiverDate, IsDeleted) values ('R1', '2024-03-05 00:00:00', 0), ('R2', '2024-03-20 10:00:00', 0), ('R3', '2024-03-21 00:00:00', 0), ('R4', '2024-03-06 00:00:00', 1)");
            Execute("insert into BILL_RETURNED (BillNo, ReturnedDate, IsDeleted) values ('T1', '2024-03-08 00:00:00', 0), ('T2', '2024-02-29 00:00:00', 0)");
            Line("R1", "P1", 99, 40, 4);       // the actually received quantity counts, not the ordered one
            Line("R1", "P1", 99, 60, 6);
            Line("R1", "P1", 99, 99, 9, 1);    // deleted line
            Line("R1", "P3", 99, 99, 9);       // not selected
            Line("R2", "P1", 99, 80, 10);      // during the last day: counted
            Line("R3", "P1", 99, 99, 9);       // after the range
            Line("R4", "P1", 99, 99, 9);       // deleted bill
            Line("T1", "P1", 3, 27);
            Line("T1", "P2", 2, 10);           // only returned
            Line("T2", "P1", 9, 99);           // before the range

            // Only the filters are set here: the categories are empty and the products are P1 and
            // P2.
            var vm = new PurchaseProdAggregateActiveReportViewModel(null)
            {
                StartDate = new DateTime(2024, 3, 1),
                EndDate = new DateTime(2024, 3, 20),
                SelectedProdCategories = new ObservableCollection<ProdCategoryInfo>(),
                SelectedProds = new ObservableCollection<ProdInfo>(new[] { new ProdInfo { ProdNo = "P1" }, new ProdInfo { ProdNo = "P2" } })
            };
            vm.InitTableData();

            var list = Assert.IsAssignableFrom<IEnumerable<ReportSummaryInfo>>(vm.DataSourceFirst);
            // For P1, received 4 + 6 + 10 = 20 minus the returned 3 gives 17. The amount is 40 +
            // 60 + 80 - 27 = 153, over the two bills R1 and R2, and 153 / 17 = 9. P2 was only
            // returned, so it shows -2, -10 and 0 bills. The category path joins the levels with
            // '>'.
            Assert.Equal(new[] { "Tools|P2|C2|Nut|M8|box|0|-2|-10|0", "Tools>Hand|P1|C1|Bolt|M6|pcs|2|17|153|9" },
                list.Select(x => string.Join("|", x.CategoryName, x.ProdNo, x.ProdCustomNo, x.ProdName, x.DescItem, x.Unit, x.BillCount,
                    x.Quantity, x.Amount.ToString("0.##"), x.AvgragePrice.ToString("0.##"))));
        }

        /// <summary>
        /// Gives the test access to the protected product condition and the flag it sets.
        /// </summary>
        private class Probe : PurchaseProdAggregateActiveReportViewModel
        {
            public Probe() : base(null) { }

            public bool NotSelectedProd() { GetProdCondition(); return _isNotSelectedProd; }
        }

        [Fact]
        public void ProductsChosenWithoutACategoryAreNotReadAsNoChoice()
        {
            var vm = new Probe { SelectedProdCategories = new ObservableCollection<ProdCategoryInfo>(), SelectedProds = new ObservableCollection<ProdInfo> { new ProdInfo { ProdNo = "P1" } } };
            // With one product chosen, the flag stays false. After the list is cleared, the same
            // call sets it to true.
            Assert.False(vm.NotSelectedProd());
            vm.SelectedProds.Clear();
            Assert.True(vm.NotSelectedProd());
        }
    }
}
