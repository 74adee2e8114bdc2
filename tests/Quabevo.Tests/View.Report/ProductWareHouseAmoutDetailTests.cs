/*
 * Seeds categories, products, unit-cost history and stock-in and stock-out bills through the
 * inherited Execute helper. It then runs the warehouse amount report's InitTableData for 1 to 20
 * March with P1 and P2 chosen, and compares each result row, flattened to a pipe-joined string,
 * with the expected totals. Bill writes a bill header into whichever table and date column the
 * caller names. Line writes product lines into BILL_PROD_INFO keyed by bill number, so a bill's
 * lines must use the same BillNo. The expected profit depends on which unit-cost record is in
 * force on each stock-out date.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Quabevo.Data.Entity;
using Quabevo.View.Report.ProductWareHouseAmoutDetail;
using Xunit;

namespace Quabevo.Tests.View.Report
{
    /// <summary>089's own report query (InitTableData): stock-in and stock-out totals per item and the gross profit over the unit cost of the day.</summary>
    public class ProductWareHouseAmoutDetailTests : ReportDatabase
    {
        /// <summary>
        /// Stock-in bills go into BILL_ENTERWAREHOUSE with EnterDate and stock-out bills into
        /// BILL_OUTWAREHOUSE with OutDate, which is why both names are parameters; isDeleted 1
        /// marks a deleted bill.
        /// </summary>
        private static void Bill(string table, string dateColumn, string billNo, string date, int isDeleted = 0)
        {
            Execute("insert into " + table + " (BillNo, " + dateColumn + ", IsDeleted) values (@p0, @p1, @p2)", billNo, date, isDeleted);
        }

        private static void Line(string billNo, string prodNo, decimal quantity, decimal unitPrice, int isDeleted = 0)
        {
            // Amount is stored already multiplied, so 10 at 8 gives the 80 that the report shows
            // as EnterAmount.
            Execute("insert into BILL_PROD_INFO (FK_BILL_NO, ProdNo, Quantity, UnitPrice, Amount, IsDeleted) values (@p0, @p1, @p2, @p3, @p4, @p5)", billNo, prodNo, quantity, unitPrice, quantity * unitPrice, isDeleted);
        }

        [Fact]
        public void TotalsStockInAndOutAndTheProfitOverTheUnitCostOfTheDay()
        {
            Execute("insert into PROD_CATEGORY_INFO (CatCode, CategoryName, Level, ParentCatCode) values ('01', 'Tools', 1, null)");
            Execute("insert into PROD_INFO (ProdNo, ProdCustomNo, ProdName, DescItem, Unit, FK_CAT_CODE) values ('P1', 'C1', 'Bolt', 'M6', 'pcs', '01'), ('P2', 'C2', 'Nut', 'M8', 'box', '01'), ('P3', 'C3', 'Pin', '', 'pcs', '01')");
            // Unit cost on record: 5 from February, 9 from March 1st, 10 only after the stock-outs.
            Execute("insert into UnitCostHistory (ProdNo, UnitCost, RecordDate) values ('P1', 5, '2024-02-01 00:00:00'), ('P1', 9, '2024-03-01 00:00:00'), ('P1', 10, '2024-03-15 00:00:00')");
            Bill("BILL_ENTERWAREHOUSE", "EnterDate", "E1", "2024-03-05 00:00:00");
            Line("E1", "P1", 10, 8);
            Line("E1", "P2", 2, 5);
            Line("E1", "P3", 1, 1);           // item not chosen
            Line("E1", "P1", 7, 7, 1);        // deleted line
            // Dated the 21st, one day past EndDate, so its 4 units must not reach the totals.
            Bill("BILL_ENTERWAREHOUSE", "EnterDate", "E2", "2024-03-21 00:00:00");   // after the range
            Line("E2", "P1", 4, 4);
            Bill("BILL_OUTWAREHOUSE", "OutDate", "X1", "2024-03-10 00:00:00");
            // With X2 this gives 5 + 1 = 6 out for 60 + 12 = 72; the 10th and 12th fall before the
            // cost of 10 takes effect, so the cost of 9 applies.
            Line("X1", "P1", 5, 12);
            Bill("BILL_OUTWAREHOUSE", "OutDate", "X2", "2024-03-12 00:00:00");
            Line("X2", "P1", 1, 12);
            Bill("BILL_OUTWAREHOUSE", "OutDate", "X3", "2024-03-11 00:00:00", 1);   // deleted bill
            Line("X3", "P1", 3, 30);

            // The category selection is left empty, so only the two chosen product numbers filter
            // the rows.
            var vm = new ProductWareHouseAmoutDetailActiveReportViewModel(null)
            {
                StartDate = new DateTime(2024, 3, 1),
                EndDate = new DateTime(2024, 3, 20),
                SelectedProdCategories = new ObservableCollection<ProdCategoryInfo>(),
                SelectedProds = new ObservableCollection<ProdInfo> { new ProdInfo { ProdNo = "P1" }, new ProdInfo { ProdNo = "P2" } }
            };
            vm.InitTableData();

            var list = ((IEnumerable<ProductWareHouseAmoutDetailInfo>)vm.DataSourceFirst).ToList();
            // P1: in 10 for 80; out 6 for 72; profit (12 - 9) * 6 = 18, a quarter of the stock-out amount. P2: nothing out.
            Assert.Equal(new[] { "Tools|C1|Bolt|M6|pcs|10|80|6|72|18|0.25", "Tools|C2|Nut|M8|box|2|10|0|0|0|0" },
                list.Select(x => string.Join("|", x.CategoryName, x.ProdCustomNo, x.ProdName, x.DescItem, x.Unit, x.EnterQuantity, x.EnterAmount, x.OutQuantity, x.OutAmount, x.DiffAmount, x.Amountrate)));
        }
    }
}
