/*
 * Seeds three products and purchase orders with amount-only lines, then runs the by-product chart
 * report's InitTableData by month for 15 January to 20 March with P1 and P2 chosen. It checks both
 * the summed rows and the product columns copied onto them. The private _currentInfo field is
 * filled by reflection before the query because the test skips OnInitialize. Each order outside
 * the counted set falls on one side of a single filter: deleted line, unselected product, date
 * past either end, or deleted order.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.ReportInfo;
using Quabevo.View.Report.PurchaseAggregateByProdChart;
using Xunit;

namespace Quabevo.Tests.View.Report
{
    /// <summary>047's own report query (InitTableData): purchase-order amounts per product and month.</summary>
    public class PurchaseAggregateByProdChartTests : ReportDatabase
    {
        private static void Order(string billNo, string date, int isDeleted = 0)
        {
            Execute("insert into BILL_PURCHASE_ORDER (BillNo, PurchaseOrderDate, IsDeleted) values (@p0, @p1, @p2)", billNo, date, isDeleted);
        }

        private static void Line(string billNo, string prodNo, decimal amount, int isDeleted = 0)
        {
            Execute("insert into BILL_PROD_INFO_OF_PURCHASE_ORDER (FK_BILL_NO, FK_PROD_NO, Amount, IsDeleted) values (@p0, @p1, @p2, @p3)", billNo, prodNo, amount, isDeleted);
        }

        [Fact]
        public void SumsTheSelectedProductsPerMonthAndFillsTheLeadingProductsEmptyMonths()
        {
            foreach (var no in new[] { "P1", "P2", "P3" })
            {
                // The custom number "C-" plus the number and the name "Name" plus the number let
                // the last assertion tell that the row's product columns come from PROD_INFO.
                Execute("insert into PROD_INFO (ProdNo, ProdCustomNo, ProdName, Unit, DescItem) values (@p0, @p1, @p2, 'pcs', 'M6')", no, "C-" + no, "Name" + no);
            }
            Order("O1", "2024-01-20 00:00:00");
            Line("O1", "P1", 100);
            // Both lines of O1 land in January, so P1's January amount is 100 + 50 = 150.
            Line("O1", "P1", 50);
            Line("O1", "P1", 9, 1);                 // deleted line
            Line("O1", "P3", 9);                    // not selected
            // EndDate is midnight of 20 March, so this 30 is counted only because the query's
            // upper bound covers the whole end day.
            Order("O2", "2024-03-20 09:00:00");     // during the last day: counted
            Line("O2", "P1", 30);
            Line("O2", "P2", 200);
            Order("O3", "2024-03-21 00:00:00");     // after the range
            Line("O3", "P1", 9);
            // One day before StartDate, so its 9 must not join P1's January sum.
            Order("O4", "2024-01-14 00:00:00");     // before the range
            Line("O4", "P1", 9);
            Order("O5", "2024-02-10 00:00:00", 1);  // deleted order
            Line("O5", "P1", 9);

            var vm = new PurchaseAggregateByProdChartActiveReportViewModel(null)
            {
                StartDate = new DateTime(2024, 1, 15),
                EndDate = new DateTime(2024, 3, 20),
                SelectedDateType = "月",
                SelectedProdCategories = new ObservableCollection<ProdCategoryInfo>(),
                SelectedProds = new ObservableCollection<ProdInfo>(new[] { new ProdInfo { ProdNo = "P1" }, new ProdInfo { ProdNo = "P2" } })
            };
            // The export context OnInitialize would create.
            var field = vm.GetType().GetField("_currentInfo", BindingFlags.NonPublic | BindingFlags.Instance);
            // Activator.CreateInstance needs the field's type to have a public parameterless
            // constructor.
            field.SetValue(vm, Activator.CreateInstance(field.FieldType));
            vm.InitTableData();

            var list = Assert.IsAssignableFrom<IEnumerable<PurchaseAggregateByProdChartInfo>>(vm.DataSourceFirst);
            // P2 has the largest month, so it alone gets zero rows for its empty months.
            Assert.Equal(new[] { "P1|2024-01|150", "P2|2024-01|0", "P2|2024-02|0", "P2|2024-03|200", "P1|2024-03|30" },
                list.Select(x => string.Join("|", x.ProdNo, x.PurchaseMonth, x.Amount.ToString("0.##"))));
            var first = list.First();
            Assert.Equal(new[] { "C-P1", "NameP1", "pcs", "M6" }, new[] { first.ProdCustomNo, first.ProdName, first.Unit, first.DescItem });
        }
    }
}
