/*
 * Seeds products, stock-in bills and their lines, then runs the price-trend report's InitTableData
 * for 1 to 20 March through the Report helper. It checks the listed stock-in lines, the bill and
 * product columns copied onto them, and the chart's selected product. Only lines that are not
 * deleted, belong to a selected product and sit on a non-deleted EnterType 0 bill dated within the
 * range reach the list. Each extra row is built to fail exactly one of these filters.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Quabevo.Data.Entity;
using Quabevo.View.Report.PurchaseEnterwarehousePriceTrendBasic;
using Xunit;

namespace Quabevo.Tests.View.Report
{
    /// <summary>
    /// 049's own report query (InitTableData, through 046's GetData and 055's SqliteHelper).
    /// </summary>
    public class PurchaseEnterwarehousePriceTrendBasicTests : ReportDatabase
    {
        private static void Prod(string no, string name, int isDeleted = 0)
        {
            // Every product shares the "C-" custom-number prefix, DescItem M6, unit pcs and
            // PropValue1 steel, which the last column assertion reads back as ProdPropValue1.
            Execute("insert into PROD_INFO (ProdNo, ProdCustomNo, ProdName, DescItem, Unit, PropValue1, IsDeleted) values (@p0, @p1, @p2, @p3, @p4, @p5, @p6)",
                no, "C-" + no, name, "M6", "pcs", "steel", isDeleted);
        }

        private static void Bill(string billNo, string enterDate, int enterType, string supplier, int isDeleted = 0)
        {
            // ProjectName is always "Site A", so every listed line must carry it.
            Execute("insert into BILL_ENTERWAREHOUSE (BillNo, EnterDate, EnterType, SupplierName, ProjectName, IsDeleted) values (@p0, @p1, @p2, @p3, @p4, @p5)",
                billNo, enterDate, enterType, supplier, "Site A", isDeleted);
        }

        private static void Line(string billNo, string prodNo, decimal quantity, decimal unitPrice, int isDeleted = 0)
        {
            Execute("insert into BILL_PROD_INFO_OF_ENTERWAREHOUSE (FK_BILL_NO, FK_PROD_NO, Quantity, UnitPrice, IsDeleted) values (@p0, @p1, @p2, @p3, @p4)",
                billNo, prodNo, quantity, unitPrice, isDeleted);
        }

        /// <summary>
        /// Fixes the range at 1 to 20 March and leaves the category selection empty so only the
        /// product numbers filter, then runs the query before returning.
        /// </summary>
        private static PurchaseEnterwarehousePriceTrendBasicActiveReportViewModel Report(params string[] prodNos)
        {
            var vm = new PurchaseEnterwarehousePriceTrendBasicActiveReportViewModel(null)
            {
                StartDate = new DateTime(2024, 3, 1),
                EndDate = new DateTime(2024, 3, 20),
                SelectedProdCategories = new ObservableCollection<ProdCategoryInfo>(),
                SelectedProds = new ObservableCollection<ProdInfo>(prodNos.Select(no => new ProdInfo { ProdNo = no }))
            };
            vm.InitTableData();
            return vm;
        }

        [Fact]
        public void ListsTheStockInLinesOfTheSelectedProductsInTheRange()
        {
            Prod("P1", "Bolt");
            Prod("P2", "Nut");
            Prod("P3", "Washer");
            Bill("E1", "2024-03-05 00:00:00", 0, "Acme");
            Line("E1", "P1", 2, 1.5m);
            Line("E1", "P2", 3, 4m);
            Line("E1", "P3", 9, 9m);          // not selected
            Line("E1", "P1", 7, 7m, 1);       // deleted line
            // Entered during the last day of the range: still counted (the upper bound is the next day, exclusive).
            Bill("E2", "2024-03-20 10:30:00", 0, "Beta");
            Line("E2", "P1", 1, 1.25m);
            // This bill passes every other filter, so only its EnterType of 1 keeps its line out.
            Bill("E3", "2024-03-06 00:00:00", 1, "Acme");   // not a purchase stock-in (EnterType 1)
            Line("E3", "P1", 5, 5m);
            Bill("E4", "2024-03-21 00:00:00", 0, "Acme");   // after the range
            Line("E4", "P1", 6, 6m);
            Bill("E5", "2024-03-07 00:00:00", 0, "Acme", 1); // deleted bill
            Line("E5", "P1", 8, 8m);

            var vm = Report("P1", "P2");

            // Asserting IList rather than IEnumerable also checks that the data source is an
            // indexable list.
            var list = Assert.IsAssignableFrom<IList<PurchaseEnterwarehousePriceTrendBasicInfo>>(vm.DataSourceFirst);
            // The expected order puts both Bolt lines, the 5th then the 20th, ahead of the Nut
            // line.
            Assert.Equal(new[] { "Bolt|2024-03-05|Acme|2|1.5", "Bolt|2024-03-20|Beta|1|1.25", "Nut|2024-03-05|Acme|3|4" },
                list.Select(x => string.Join("|", x.ProdName, x.EnterDate, x.SupplierName, x.EnterQuantity, x.UnitPrice)));
            Assert.All(list, x => Assert.Equal("Site A", x.ProjectName));
            var bolt = list.First();
            Assert.Equal(new[] { "C-P1", "M6", "pcs", "steel" }, new[] { bolt.ProdCustomNo, bolt.DescItem, bolt.Unit, bolt.ProdPropValue1 });
            // The first product of the sorted list becomes the chart's selection.
            Assert.Equal("Bolt", vm.SelectedProduct);
        }
    }
}
