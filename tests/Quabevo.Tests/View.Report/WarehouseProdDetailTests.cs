/*
 * Checks the stock-in and stock-out detail report for the selected products within the date range.
 * Stock-in rows are grouped per product and supplier, stock-out rows per product with no supplier.
 * Every row carries both the In and Out columns, zero on the side it does not belong to. Lines
 * attach to their BILL_ENTERWAREHOUSE or BILL_OUTWAREHOUSE header only through FK_BILL_NO.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Quabevo.Data.Entity;
using Quabevo.View.Report.WarehouseProdDetail;
using Xunit;

namespace Quabevo.Tests.View.Report
{
    /// <summary>054's own report query (InitTableData): stock-in per product and supplier, stock-out per product.</summary>
    public class WarehouseProdDetailTests : ReportDatabase
    {
        /// <summary>
        /// No PROD_TYPE is written here; the side a line counts on follows from the header that
        /// shares its bill number.
        /// </summary>
        private static void Line(string billNo, string prodNo, decimal quantity, decimal amount, int isDeleted = 0)
        {
            Execute("insert into BILL_PROD_INFO (FK_BILL_NO, ProdNo, Quantity, Amount, IsDeleted) values (@p0, @p1, @p2, @p3, @p4)", billNo, prodNo, quantity, amount, isDeleted);
        }

        private static void In(string billNo, string date, string supplier, int isDeleted = 0)
        {
            Execute("insert into BILL_ENTERWAREHOUSE (BillNo, EnterDate, SupplierName, IsDeleted) values (@p0, @p1, @p2, @p3)", billNo, date, supplier, isDeleted);
        }

        /// <summary>
        /// Stock-out headers have no supplier, which leaves SupplierName empty on stock-out rows.
        /// </summary>
        private static void Out(string billNo, string date, int isDeleted = 0)
        {
            Execute("insert into BILL_OUTWAREHOUSE (BillNo, OutDate, IsDeleted) values (@p0, @p1, @p2)", billNo, date, isDeleted);
        }

        [Fact]
        public void TotalsTheSelectedProductsStockInPerSupplierAndStockOutPerProduct()
        {
            Execute("insert into PROD_CATEGORY_INFO (CatCode, CategoryName, Level, ParentCatCode) values ('01', 'Tools', 1, null), ('0101', 'Hand', 2, '01')");
            Execute("insert into PROD_INFO (ProdNo, ProdCustomNo, ProdName, DescItem, Unit, FK_CAT_CODE) values ('P1', 'C1', 'Bolt', 'M6', 'pcs', '0101'), ('P2', 'C2', 'Nut', 'M8', 'box', '01'), ('P3', 'C3', 'Washer', '', 'pcs', '01')");
            In("E1", "2024-03-05 00:00:00", "Acme");
            Line("E1", "P1", 2, 10);
            Line("E1", "P1", 3, 20);              // same bill twice: one bill
            Line("E1", "P1", 9, 99, 1);           // deleted line
            Line("E1", "P3", 9, 99);              // not selected
            In("E2", "2024-03-20 10:30:00", "Acme"); // during the last day: counted
            Line("E2", "P1", 5, 30);
            In("E3", "2024-03-10 00:00:00", "Beta");
            Line("E3", "P2", 4, 8);
            In("E4", "2024-03-21 00:00:00", "Acme"); // after the range
            Line("E4", "P1", 9, 99);
            In("E5", "2024-03-06 00:00:00", "Acme", 1); // deleted bill
            Line("E5", "P1", 9, 99);
            // The only stock-out in range: 1 for 6.
            Out("O1", "2024-03-06 00:00:00");
            Line("O1", "P1", 1, 6);
            Out("O2", "2024-02-29 00:00:00");     // before the range
            Line("O2", "P1", 9, 99);

            var vm = new WarehouseProdDetailActiveReportViewModel(null)
            {
                StartDate = new DateTime(2024, 3, 1),
                EndDate = new DateTime(2024, 3, 20),
                SelectedProdCategories = new ObservableCollection<ProdCategoryInfo>(),
                SelectedProds = new ObservableCollection<ProdInfo>(new[] { new ProdInfo { ProdNo = "P1" }, new ProdInfo { ProdNo = "P2" } })
            };
            vm.InitTableData();

            // ToList keeps the report's own order, so list[0] below reflects it.
            var list = Assert.IsAssignableFrom<IEnumerable<WarehouseDetailReportInfo>>(vm.DataSourceFirst).ToList();
            // P1 in: E1's two live lines and E2 make 2 bills, quantity 2+3+5=10, amount
            // 10+20+30=60, average 6. P1 out: O1 alone, 1 for 6. P2 in: E3, 4 for 8, average 2.
            // The rows are sorted ordinally here, and only the first row's position is checked
            // below.
            Assert.Equal(new[]
                {
                    "Tools>Hand|C1|Bolt|M6|pcs|Acme|入库|2|10|60|6|In 2 10 60|Out 0 0 0",
                    "Tools>Hand|C1|Bolt|M6|pcs||出库|1|1|6|6|In 0 0 0|Out 1 1 6",
                    "Tools|C2|Nut|M8|box|Beta|入库|1|4|8|2|In 1 4 8|Out 0 0 0"
                },
                list.Select(x => string.Join("|", x.CategoryName, x.ProdCustomNo, x.ProdName, x.DescItem, x.Unit, x.SupplierName, x.BillType, x.BillCount,
                    x.Quantity, x.Amount.ToString("0.##"), x.AvgragePrice.ToString("0.##"),
                    string.Format("In {0} {1} {2:0.##}", x.EnterCount, x.EnterQuantity, x.EnterAmount),
                    string.Format("Out {0} {1} {2:0.##}", x.OutCount, x.OutQuantity, x.OutAmount)))
                    .OrderBy(s => s, StringComparer.Ordinal));
            Assert.Equal("Nut", list[0].ProdName);   // sorted by category path first
        }
    }
}
