/*
 * Seeds purchase orders that each hold one line of type ProdInfoOfPurchaseOrder, then runs the
 * price-trend analysis query for 1 to 20 March with only P1 chosen. It checks the single result
 * row's product columns and its lowest, highest and newest price groups. The order date doubles as
 * UpdatedTime, so O4 is the newest by either measure.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Quabevo.Data.Entity;
using Quabevo.View.Report.PurchaseProdPriceTrendAnalysis;
using Xunit;

namespace Quabevo.Tests.View.Report
{
    /// <summary>082's own report query (InitTableData): lowest, highest and newest order price of each chosen item.</summary>
    public class PurchaseProdPriceTrendAnalysisTests : ReportDatabase
    {
        /// <summary>
        /// Writes one bill and one line per call; only the bill carries the deleted flag.
        /// </summary>
        private static void Order(string billNo, string date, string supplier, string prodNo, decimal unitPrice, decimal quantity, int isDeleted = 0)
        {
            // UpdatedTime follows the order date, so the newest order is also the last one updated.
            Execute("insert into BILL_PURCHASE_ORDER (BillNo, PurchaseOrderDate, UpdatedTime, SupplierName, IsDeleted) values (@p0, @p1, @p1, @p2, @p3)", billNo, date, supplier, isDeleted);
            // Lines are tagged with PROD_TYPE ProdInfoOfPurchaseOrder in the shared BILL_PROD_INFO
            // table.
            Execute("insert into BILL_PROD_INFO (FK_BILL_NO, ProdNo, UnitPrice, Quantity, PROD_TYPE) values (@p0, @p1, @p2, @p3, 'ProdInfoOfPurchaseOrder')", billNo, prodNo, unitPrice, quantity);
        }

        [Fact]
        public void GivesTheLowestHighestAndNewestOrderPriceOfEachChosenItem()
        {
            Execute("insert into PROD_CATEGORY_INFO (CatCode, CategoryName, Level, ParentCatCode) values ('01', 'Tools', 1, null)");
            Execute("insert into PROD_INFO (ProdNo, ProdCustomNo, ProdName, DescItem, Unit, FK_CAT_CODE) values ('P1', 'C1', 'Bolt', 'M6', 'pcs', '01'), ('P2', 'C2', 'Nut', 'M8', 'pcs', '01')");
            Order("O1", "2024-03-02 00:00:00", "Beta", "P1", 5, 3);
            // Price 5 ties with O1, so the lowest group sums both orders: quantity 3 + 2 = 5 and
            // amount 5 × 5 = 25, and the supplier column shows Acme with a suffix marking that
            // more than one supplier shares the price.
            Order("O2", "2024-03-05 00:00:00", "Acme", "P1", 5, 2);   // same lowest price, second supplier
            Order("O3", "2024-03-08 00:00:00", "Gamma", "P1", 9, 1);
            Order("O4", "2024-03-12 00:00:00", "Acme", "P1", 7, 4);   // newest
            // Price 1 here and price 2 on the deleted O6 would each undercut 5 if counted, so 5
            // staying lowest shows both are left out.
            Order("O5", "2024-02-28 00:00:00", "Acme", "P1", 1, 1);   // before the range
            Order("O6", "2024-03-04 00:00:00", "Acme", "P1", 2, 1, 1); // deleted order
            Order("O7", "2024-03-04 00:00:00", "Acme", "P2", 100, 1);  // item not chosen

            var vm = new PurchaseProdPriceTrendAnalysisActiveReportViewModel(null)
            {
                StartDate = new DateTime(2024, 3, 1),
                EndDate = new DateTime(2024, 3, 20),
                SelectedProdCategories = new ObservableCollection<ProdCategoryInfo>(),
                SelectedProds = new ObservableCollection<ProdInfo> { new ProdInfo { ProdNo = "P1" } }
            };
            vm.InitTableData();

            var row = Assert.Single(Assert.IsAssignableFrom<IList<PurchaseProdPriceTrendAnalysisInfo>>(vm.DataSourceFirst));
            Assert.Equal("Tools|P1|C1|Bolt|M6|pcs", string.Join("|", row.CategoryName, row.ProdNo, row.ProdCustomNo, row.ProdName, row.DescItem, row.Unit));
            Assert.Equal("5|5|25|Acme等", string.Join("|", row.MinUnitPrice, row.MinQuantity, row.MinAmount, row.MinSupplierName));
            Assert.Equal("9|1|9|Gamma", string.Join("|", row.MaxUnitPrice, row.MaxQuantity, row.MaxAmount, row.MaxSupplierName));
            Assert.Equal("7|4|28|Acme", string.Join("|", row.NewestUnitPrice, row.NewestQuantity, row.NewestAmount, row.NewestSupplierName));
        }
    }
}
