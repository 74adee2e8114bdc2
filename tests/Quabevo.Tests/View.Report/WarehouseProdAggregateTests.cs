/*
 * Checks the stock summary report per selected product. It covers opening stock (the initial
 * quantity plus every movement before the start date), movements within the range, and closing
 * stock. In and Out each write one bill header and one line tagged by PROD_TYPE. UnitCostHistory
 * supplies the cost that prices the opening and closing amounts. One test covers quantities and
 * opening pricing, the other the closing amount.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Quabevo.Data.Entity;
using Quabevo.View.Report.WarehouseProdAggregate;
using Xunit;

namespace Quabevo.Tests.View.Report
{
    /// <summary>070's own report query (InitTableData): opening, stock-in, stock-out and closing stock per product.</summary>
    public class WarehouseProdAggregateTests : ReportDatabase
    {
        /// <summary>
        /// Shared by In and Out; prodType tells stock-in lines from stock-out lines in
        /// BILL_PROD_INFO.
        /// </summary>
        private static void Line(string billNo, string prodNo, string prodType, decimal quantity, decimal amount, int isDeleted = 0)
        {
            Execute("insert into BILL_PROD_INFO (FK_BILL_NO, ProdNo, PROD_TYPE, Quantity, Amount, IsDeleted) values (@p0, @p1, @p2, @p3, @p4, @p5)",
                billNo, prodNo, prodType, quantity, amount, isDeleted);
        }

        /// <summary>
        /// billDeleted marks the header and lineDeleted the line, so the two kinds of deletion can
        /// be tested apart.
        /// </summary>
        private static void In(string billNo, string date, string prodNo, decimal quantity, decimal amount, int billDeleted = 0, int lineDeleted = 0)
        {
            Execute("insert into BILL_ENTERWAREHOUSE (BillNo, EnterDate, IsDeleted) values (@p0, @p1, @p2)", billNo, date, billDeleted);
            Line(billNo, prodNo, "ProdInfoOfEnterWarehouse", quantity, amount, lineDeleted);
        }

        /// <summary>
        /// Stock-out rows can only have their bill marked deleted, never the line.
        /// </summary>
        private static void Out(string billNo, string date, string prodNo, decimal quantity, decimal amount, int billDeleted = 0)
        {
            Execute("insert into BILL_OUTWAREHOUSE (BillNo, OutDate, IsDeleted) values (@p0, @p1, @p2)", billNo, date, billDeleted);
            Line(billNo, prodNo, "ProdInfoOfOutWarehouse", quantity, amount);
        }

        [Fact]
        public void GivesTheSelectedProductsOpeningMovementsAndClosingStock()
        {
            Execute("insert into PROD_CATEGORY_INFO (CatCode, CategoryName, Level, ParentCatCode) values ('01', 'Tools', 1, null), ('0101', 'Hand', 2, '01')");
            Execute("insert into PROD_INFO (ProdNo, ProdCustomNo, ProdName, DescItem, Unit, FK_CAT_CODE, Status, IsDeleted) values ('P1', 'C1', 'Bolt', 'M6', 'pcs', '0101', -1, 0), ('P2', 'C2', 'Nut', 'M8', 'box', '01', -1, 0), ('P3', 'C3', 'Washer', '', 'pcs', '01', -1, 0), ('P4', 'C4', 'Pin', '', 'pcs', '01', -1, 1)");
            // Its unit price of 5 plays no part in the expected amounts: the opening 900 is 90 at
            // the unit cost of 10.
            Execute("insert into BILL_WAREHOUSE_INFO (FK_PROD_NO, OriginalQuantity, OriginalUnitPrice) values ('P1', 20, 5)");
            // Unit cost: the last one recorded before the start prices the opening stock.
            Execute("insert into UnitCostHistory (ProdNo, UnitCost, RecordDate) values ('P1', 8, '2024-01-01 00:00:00'), ('P1', 10, '2024-02-20 00:00:00'), ('P1', 12, '2024-03-05 00:00:00')");
            // Both movements fall before the start date, so they go into the opening quantity
            // rather than the in and out columns.
            In("E0", "2024-02-10 00:00:00", "P1", 100, 1000);   // before the range: opening
            Out("O0", "2024-02-15 00:00:00", "P1", 30, 300);    // before the range: opening
            In("E1", "2024-03-05 00:00:00", "P1", 10, 120);
            In("E2", "2024-03-20 10:30:00", "P1", 5, 65);       // during the last day: counted
            Out("O1", "2024-03-10 00:00:00", "P1", 25, 250);
            In("E3", "2024-03-21 00:00:00", "P1", 7, 70);       // after the range
            In("E4", "2024-03-06 00:00:00", "P1", 9, 90, 1);    // deleted bill
            In("E5", "2024-03-06 00:00:00", "P1", 9, 90, 0, 1); // deleted line
            Out("O2", "2024-03-06 00:00:00", "P1", 9, 90, 1);   // deleted bill
            // P3 is not in SelectedProds, and P4 is selected but flagged deleted, so neither
            // yields a row.
            In("E6", "2024-03-06 00:00:00", "P3", 9, 90);       // not selected
            In("E7", "2024-03-06 00:00:00", "P4", 9, 90);       // deleted product

            // P2 is selected with no movements and still gets a row of zeros.
            var vm = new WarehouseProdAggregateActiveReportViewModel(null)
            {
                StartDate = new DateTime(2024, 3, 1),
                EndDate = new DateTime(2024, 3, 20),
                SelectedProdCategories = new ObservableCollection<ProdCategoryInfo>(),
                SelectedProds = new ObservableCollection<ProdInfo>(new[] { "P1", "P2", "P4" }.Select(no => new ProdInfo { ProdNo = no }))
            };
            vm.InitTableData();

            // Rows come back with category path Tools before Tools>Hand, which puts P2 ahead of
            // P1.
            var list = Assert.IsAssignableFrom<IEnumerable<WarehouseProdAggregateInfo>>(vm.DataSourceFirst);
            // Opening 100 - 30 + 20 initial = 90 at cost 10; in 15 / 185; out 25 / 250; closing 90 + 15 - 25 = 80.
            Assert.Equal(new[] { "Tools|P2|C2|Nut|M8|box|0|0|0|0|0|0|0", "Tools>Hand|P1|C1|Bolt|M6|pcs|90|900|15|185|25|250|80" },
                list.Select(x => string.Join("|", x.CategoryName, x.ProdNo, x.ProdCustomNo, x.ProdName, x.DescItem, x.Unit,
                    x.PreQuantity, x.PreAmount, x.EnterQuantity, x.EnterAmount, x.OutQuantity, x.OutAmount, x.AftQuantity)));
        }

        [Fact]
        public void PricesTheClosingStockAtTheUnitCostInEffectAtTheEndDate()
        {
            Execute("insert into PROD_CATEGORY_INFO (CatCode, CategoryName, Level, ParentCatCode) values ('01', 'Tools', 1, null)");
            Execute("insert into PROD_INFO (ProdNo, ProdCustomNo, ProdName, DescItem, Unit, FK_CAT_CODE, Status, IsDeleted) values ('P1', 'C1', 'Bolt', 'M6', 'pcs', '01', -1, 0)");
            Execute("insert into UnitCostHistory (ProdNo, UnitCost, RecordDate) values ('P1', 10, '2024-02-20 00:00:00'), ('P1', 12, '2024-03-05 00:00:00')");
            // There is no opening stock and no earlier movement, so the closing quantity is just
            // the 10 received in range.
            In("E1", "2024-03-05 00:00:00", "P1", 10, 120);

            var vm = new WarehouseProdAggregateActiveReportViewModel(null)
            {
                StartDate = new DateTime(2024, 3, 1),
                EndDate = new DateTime(2024, 3, 20),
                SelectedProdCategories = new ObservableCollection<ProdCategoryInfo>(),
                SelectedProds = new ObservableCollection<ProdInfo> { new ProdInfo { ProdNo = "P1" } }
            };
            vm.InitTableData();

            // The opening stock would be priced at 10, the cost before the start, while the
            // closing stock uses the later cost of 12.
            var row = Assert.Single(Assert.IsAssignableFrom<IEnumerable<WarehouseProdAggregateInfo>>(vm.DataSourceFirst));
            Assert.Equal(120d, row.AftAmount);   // 10 in stock at the cost of 12 recorded on 2024-03-05
        }
    }
}
