/*
 * Follows a purchase order through its receipts and a return at the service level. Receipts are
 * saved against the order's bill number, CalculateReceiverQuantity totals them per line, and a
 * return saved against a receipt lowers that total. A second test builds a return from a stored
 * receipt and checks that the return is linked back to it. A third test checks that a supplier's
 * main contact can be read back by supplier id.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.Returned;
using Quabevo.Data.Entity.Warehouse;
using Quabevo.Data.Service;
using Xunit;

namespace Quabevo.Tests.Data
{
    /// <summary>
    /// What a receipt hands on (its order's received quantity, its returns, its supplier's main contact; its stock-in: View/BillFlowTests).
    /// </summary>
    public class ReceivingFlowTests : DataTest
    {
        /// <summary>
        /// One receipt line for P1, with 10 ordered at a unit price of 2; only the received
        /// quantity varies.
        /// </summary>
        private static ProdInfoOfReceiverBillInfo Received(decimal actual)
        {
            return new ProdInfoOfReceiverBillInfo { ProdNo = "P1", ProdName = "Bolt", Quantity = 10, ActualReceivedQuantity = actual, UnitPrice = 2 };
        }

        [Fact]
        public void TheOrderReceivedQuantityFollowsReceiptsAndReturns()
        {
            var orders = Get<IPurchaseOrderService>();
            var order = Seed(new PurchaseOrderBillInfo { BillNo = "DD-1", PurchaseOrderDate = Day, SupplierInfo = Supplier, ProjectName = "无" });
            // The line starts marked as completed for 9, which matters once the received total
            // drops below that.
            order.ProdInfos = new List<ProdInfoOfPurchaseOrder> { new ProdInfoOfPurchaseOrder { ProdNo = "P1", Quantity = 10, DeliveryCompletedQuantity = 9 } };
            orders.SaveWithCache(order);
            var receiving = Get<IReceiverBillInfoService>();
            receiving.Save(new ReceiverBillInfo { BillNo = "SH-1", FK_PURCHASE_ORDER_BILL_NO = "DD-1", SupplierInfo = Supplier, ProdInfos = new List<ProdInfoOfReceiverBillInfo> { Received(6) } });
            receiving.Save(new ReceiverBillInfo { BillNo = "SH-2", FK_PURCHASE_ORDER_BILL_NO = "DD-1", SupplierInfo = Supplier, ProdInfos = new List<ProdInfoOfReceiverBillInfo> { Received(3) } });
            // Two receipts of 6 and 3 give 6 + 3 = 9 received, equal to the completed 9, so the
            // completion stays.
            orders.CalculateReceiverQuantity("DD-1");
            Assert.Equal(9, orders.GetProdInfoOfOrders("DD-1").Single().ReceiverQuantity);
            Assert.Equal(9, orders.GetProdInfoOfOrders("DD-1").Single().DeliveryCompletedQuantity);
            // Returning 2 against SH-1 brings the order line to 9 − 2 = 7 received.
            Get<IReturnedBillInfoService>().Save(new ReturnedBillInfo { BillNo = "TH-1", FK_RECEIVER_BILL_NO = "SH-1", SupplierInfo = Supplier,
                ProdInfos = new List<ProdInfoOfReturnedBillInfo> { new ProdInfoOfReturnedBillInfo { ProdNo = "P1", Quantity = 2 } } });
            orders.CalculateReceiverQuantity("DD-1");
            var line = orders.GetProdInfoOfOrders("DD-1").Single();
            Assert.Equal(7, line.ReceiverQuantity);
            // Completed more than now received: the completion is cleared.
            Assert.Null(line.DeliveryCompletedQuantity);
        }

        [Fact]
        public void AReturnOpensFromAReceiptWithItsSupplierAndLines_AndIsSavedAgainstIt()
        {
            // 退货 (read receipt, receipt list, 从收货单复制): ReturnedBillDetailViewModel.LoadNewInfo copies the receipt
            // as the service gives it back; Save then stores the return through the service.
            var supplier = Seed(new SupplierInfo { SupplierNo = "GYS-7", SupplierName = "Acme" });
            var receiving = Get<IReceiverBillInfoService>();
            receiving.Save(new ReceiverBillInfo { BillNo = "SH-1", SupplierInfo = supplier, SupplierName = "Acme", ProdInfos = new List<ProdInfoOfReceiverBillInfo> { Received(6) } });
            // GetMirror takes a bill holding only the number and returns the stored receipt with
            // its lines; Copy turns that receipt into a return carrying the supplier and the
            // lines.
            var returned = ReturnedBillInfo.Copy(receiving.GetMirror(new ReceiverBillInfo { BillNo = "SH-1" }));
            Assert.Equal("GYS-7", returned.SupplierInfo.SupplierNo);
            Assert.Equal("Acme", returned.SupplierName);
            var line = Assert.Single(returned.UIProdInfos);
            // The unit price 2 comes from the Received helper through the copy.
            Assert.Equal(new object[] { "P1", "Bolt", 2m }, new object[] { line.ProdNo, line.ProdName, line.UnitPrice });
            returned.BillNo = "TH-1";
            line.Quantity = 2;
            // Runs after the line edit and before Save.
            returned.ResetObservableCollection();
            Get<IReturnedBillInfoService>().Save(returned);
            // The receipt, read back, now lists the saved return as its only returned bill.
            Assert.Equal("TH-1", Assert.Single(receiving.GetMirror(new ReceiverBillInfo { BillNo = "SH-1" }).ReturnedBillInfos).BillNo);
        }

        [Fact]
        public void AReceiptsMainContactIsFoundAgain()
        {
            var suppliers = Get<ISupplierInfoService>();
            var supplier = Seed(new SupplierInfo { SupplierNo = "GYS-9", SupplierName = "Acme" });
            // The contact BillDetailViewModel.SaveMainContacter makes for a new receipt.
            suppliers.InsertcontacterInfo(new ContacterInfo { ContacterName = "Li", IsMain = true, FK_SUPPLIER_NO = supplier.SupplierNo });
            // The lookup goes by the supplier's id, while the contact was stored under the
            // supplier number.
            Assert.Equal("Li", suppliers.getMainContacterInfos(supplier.Id, false).Single().ContacterName);
        }
    }
}
