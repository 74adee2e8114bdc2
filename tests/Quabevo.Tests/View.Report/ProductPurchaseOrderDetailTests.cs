using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Quabevo.Data.Entity;
using Quabevo.View.Report.ProductPurchaseOrderDetail;
using Xunit;

namespace Quabevo.Tests.View.Report
{
    /// <summary>108: purchase-order lines of the chosen products summed per product and supplier, with the average price.</summary>
    public class ProductPurchaseOrderDetailTests : PurchaseReportDatabase
    {
        [Fact]
        public void SumsTheOrderedLinesPerProductAndSupplier()
        {
            Products();
            Bill("BILL_PURCHASE_ORDER", "PurchaseOrderDate", "O1", "2024-03-05 00:00:00", "Acme");
            Line("O1", "P1", 2, 3m);
            Line("O1", "P1", 2, 5m);            // same bill: still one bill
            Line("O1", "P3", 1, 1m);            // product not chosen
            Line("O1", "P1", 9, 9m, 1);         // deleted line
            Bill("BILL_PURCHASE_ORDER", "PurchaseOrderDate", "O2", "2024-03-20 10:30:00", "Acme");   // last day of the range
            Line("O2", "P1", 4, 4m);
            Bill("BILL_PURCHASE_ORDER", "PurchaseOrderDate", "O3", "2024-03-06 00:00:00", "Beta");
            Line("O3", "P2", 0, 0m);            // zero quantity: average price 0
            Bill("BILL_PURCHASE_ORDER", "PurchaseOrderDate", "O4", "2024-02-29 00:00:00", "Acme");   // before the range
            Line("O4", "P1", 6, 6m);
            Bill("BILL_PURCHASE_ORDER", "PurchaseOrderDate", "O5", "2024-03-07 00:00:00", "Acme", 1); // deleted bill
            Line("O5", "P1", 8, 8m);

            var vm = new ProductPurchaseOrderDetailActiveReportViewModel(null)
            {
                StartDate = Start, EndDate = End, SelectedProds = Prods("P1", "P2", "P3"), SelectedProdCategories = new ObservableCollection<ProdCategoryInfo>()
            };
            vm.InitTableData();

            Assert.Equal(new[] { "Tools|Beta|Nut|1|0|0|0", "Tools>Hand|Acme|Bolt|2|8|12|1.5" },
                ((IEnumerable<ReportDetailInfo>)vm.DataSourceFirst).Select(x => string.Join("|", x.CategoryName, x.SupplierName, x.ProdName, x.BillCount, x.Quantity, x.Amount, x.AvgragePrice)));
        }
    }
}
