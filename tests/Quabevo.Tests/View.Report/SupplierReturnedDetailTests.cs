/*
 * Runs one returned-goods data set through two report view models that share a query, one filtered
 * by supplier and one by product. Bill, Line, Products, Suppliers, Prods, Start and End come from
 * the PurchaseReportDatabase base class. Each result is projected by Row and sorted, so the
 * assertions do not depend on the order in which rows come back.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Quabevo.Data.Entity;
using Quabevo.View.Report.ProductReturnedDetail;
using Quabevo.View.Report.SupplierReturnedDetail;
using Xunit;

namespace Quabevo.Tests.View.Report
{
    /// <summary>
    /// 102 (returns per supplier) and 109 (returns per product): the same query of BILL_RETURNED lines summed per product
    /// and supplier, filtered by the chosen suppliers (102) or products (109).
    /// </summary>
    public class SupplierReturnedDetailTests : PurchaseReportDatabase
    {
        /// <summary>
        /// Joins supplier, product name, bill count, quantity and amount with bars: the columns
        /// both reports share.
        /// </summary>
        private static string Row(ReportDetailInfo x)
        {
            return string.Join("|", x.SupplierName, x.ProdName, x.BillCount, x.Quantity, x.Amount);
        }

        [Fact]
        public void SumsTheReturnedLinesPerProductAndSupplier()
        {
            Products();
            Bill("BILL_RETURNED", "ReturnedDate", "R1", "2024-03-05 00:00:00", "Acme");
            Line("R1", "P1", 2, 3m);
            Line("R1", "P2", 1, 4m);
            Line("R1", "P3", 9, 9m);            // product in a deleted category
            Line("R1", "P1", 7, 7m, 1);         // deleted line
            Bill("BILL_RETURNED", "ReturnedDate", "R2", "2024-03-20 10:30:00", "Acme");   // last day of the range
            Line("R2", "P1", 1, 1.5m);
            Bill("BILL_RETURNED", "ReturnedDate", "R3", "2024-03-06 00:00:00", "Beta");
            Line("R3", "P1", 5, 10m);
            Bill("BILL_RETURNED", "ReturnedDate", "R4", "2024-03-21 00:00:00", "Acme");   // after the range
            Line("R4", "P1", 6, 6m);
            Bill("BILL_RETURNED", "ReturnedDate", "R5", "2024-03-07 00:00:00", "Acme", 1); // deleted bill
            Line("R5", "P2", 8, 8m);

            var bySupplier = new SupplierReturnedDetailActiveReportViewModel(null) { StartDate = Start, EndDate = End, SelectedSuppliers = Suppliers("Acme") };
            bySupplier.InitTableData();
            // With the supplier filter, Bolt comes from R1 and R2: 2 bills, quantity 2+1=3, amount
            // 3+1.5=4.5. Nut comes only from R1. R3 belongs to another supplier, R4 is late and R5
            // is deleted.
            Assert.Equal(new[] { "Acme|Bolt|2|3|4.5", "Acme|Nut|1|1|4" },
                ((IEnumerable<ReportDetailInfo>)bySupplier.DataSourceFirst).Select(Row).OrderBy(x => x));

            var byProduct = new ProductReturnedDetailActiveReportViewModel(null)
            {
                StartDate = Start, EndDate = End, SelectedProds = Prods("P1"), SelectedProdCategories = new ObservableCollection<ProdCategoryInfo>()
            };
            byProduct.InitTableData();
            var list = ((IEnumerable<ReportDetailInfo>)byProduct.DataSourceFirst).ToList();
            Assert.Equal(new[] { "Acme|Bolt|2|3|4.5", "Beta|Bolt|1|5|10" }, list.Select(Row).OrderBy(x => x));
            // The category column is the parent and child category names joined by '>', and the
            // product's custom number, description and unit appear on every row.
            Assert.All(list, x => Assert.Equal("Tools>Hand|C-P1|M6|pcs", string.Join("|", x.CategoryName, x.ProdCustomNo, x.DescItem, x.Unit)));
        }
    }
}
