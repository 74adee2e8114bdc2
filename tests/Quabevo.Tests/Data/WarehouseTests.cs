/*
 * Moves stock for product P1 through stock-in, stock-out and stock-take bills, and checks the
 * quantity after each step. The base constructor copies fresh databases first; this constructor's
 * body then seeds P1 into that copy. StockIn seeds a bill, attaches one line, and saves it with
 * the delta GetProdsDeltaQuantity computes from the bill before the save. Edits and deletes go
 * through the same pair of calls, with true passed for a delete.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.Warehouse;
using Quabevo.Data.Repository;
using Quabevo.Data.Service;
using Xunit;

namespace Quabevo.Tests.Data
{
    /// <summary>
    /// Adding stock bills needs ClassFactory (their numbers): the bills are written as the repositories write them,
    /// then edited and deleted through the services, which move the stock.
    /// </summary>
    public class WarehouseTests : DataTest
    {
        private readonly IEnterWarehouseBillInfoService _ins = Get<IEnterWarehouseBillInfoService>();
        private readonly IOutWarehouseBillInfoService _outs = Get<IOutWarehouseBillInfoService>();
        private readonly IWarehouseInfoService _stock = Get<IWarehouseInfoService>();

        public WarehouseTests()
        {
            Seed(new ProdInfo { ProdNo = "P1", ProdName = "Bolt" });
        }

        private decimal? Stock()
        {
            // NowQuantity is nullable, so Stock returns decimal? and the assertions compare
            // against it directly.
            return _stock.GetWarehouseInfoByProdNo("P1").NowQuantity;
        }

        private EnterWarehouseBillInfo StockIn(string billNo, decimal quantity, string checkNo = null)
        {
            var bill = Seed(new EnterWarehouseBillInfo { BillNo = billNo, EnterDate = Day, FK_CHECKWAREHOUSE_BILL_NO = checkNo });
            bill.ProdInfos = new List<ProdInfoOfEnterWarehouse> { new ProdInfoOfEnterWarehouse { FK_PROD_NO = "P1", ProdName = "Bolt", Quantity = quantity } };
            // The delta is computed before SaveWithCache runs, since it is an argument to that
            // call. The false argument marks the bill as kept rather than deleted.
            _ins.SaveWithCache(bill, _ins.GetProdsDeltaQuantity(bill, false));
            return bill;
        }

        [Fact]
        public void StockInAndOutMoveTheStockAndRecalcAgrees()
        {
            var enter = StockIn("RK-1", 5);
            var issue = Seed(new OutWarehouseBillInfo { BillNo = "CK-1", OutDate = Day });
            issue.ProdInfos = new List<ProdInfoOfOutWarehouse> { new ProdInfoOfOutWarehouse { FK_PROD_NO = "P1", ProdName = "Bolt", Quantity = 2 } };
            _outs.SaveWithCache(issue, _outs.GetProdsDeltaQuantity(issue, false));
            // In 5, out 2, so stock is 3. Editing the stock-in from 5 to 4 then lowers it to 2.
            Assert.Equal(3, Stock());
            enter.ProdInfos = new List<ProdInfoOfEnterWarehouse> { new ProdInfoOfEnterWarehouse { FK_PROD_NO = "P1", ProdName = "Bolt", Quantity = 4 } };
            _ins.SaveWithCache(enter, _ins.GetProdsDeltaQuantity(enter, false));
            Assert.Equal(2, Stock());
            // Taking 3 away from the current stock of 2 would go below zero, so P1 is reported.
            Assert.Equal(new[] { "P1" }, _stock.WillBecomeNegativeProdNos(new Dictionary<string, decimal> { { "P1", -3 } }));
            issue.IsDeleted = true;
            _outs.SaveWithCache(issue, _outs.GetProdsDeltaQuantity(issue, true));
            // Deleting the issue of 2, with true passed for the delta, returns it: 2 + 2 = 4.
            Assert.Equal(4, Stock());
            Assert.Equal(4, _ins.GetProdInfoOfEnterWarehouseBills("RK-1").Single().Quantity);
            // The stock row is overwritten with 9 directly. Recalculation is expected to rebuild 4
            // from the bills, ignoring the stored value.
            _stock.Save(new WarehouseInfo { Id = _stock.GetWarehouseInfoByProdNo("P1").Id, FK_PROD_NO = "P1", NowQuantity = 9 });
            _stock.RecalcWarehouse();
            Assert.Equal(4, Stock());
        }

        [Fact]
        public void CascadeDeleteOfAStockTakeUndoesItsStockIn()
        {
            var checks = Get<ICheckWarehouseBillInfoService>();
            var check = Seed(new CheckWarehouseBillInfo { BillNo = "PD-1", CheckStatus = CheckWarehouseStatus.Checking });
            // PD-1 is still in Checking status, so not all bills count as finished.
            Assert.False(checks.IsAllBillsFinished());
            StockIn("RK-2", 3, "PD-1");
            Assert.Equal(3, Stock());
            check.IsDeleted = true;
            // Deleting the stock take also deletes RK-2, which was linked through
            // FK_CHECKWAREHOUSE_BILL_NO, and takes its 3 units back out of stock.
            checks.DeleteCascadeWithCache(check);
            Assert.Equal(0, Stock());
            Assert.Equal(0, checks.GetRowCount());
            Assert.Equal(0, _ins.GetRowCount());
            Assert.True(checks.IsAllBillsFinished());
        }

        [Fact]
        public void AStockTakeWithNoLiveRowIsStillAStockTake()
        {
            // PD-9 has no row in the fresh database, yet the bill type is still expected to be
            // 7.5.
            Assert.Equal(7.5m, Get<ILightBillInfoRepository>().GetCheckBillself("PD-9").BillType);
        }

        [Fact]
        public void StockTakeKeepsItsBillTypeUnderACommaDecimalCulture()
        {
            // A stock-in from a stock take leads back to the stock take, whose type is 7.5, also where "," is the decimal separator.
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Seed(new CheckWarehouseBillInfo { BillNo = "PD-1", CheckStatus = CheckWarehouseStatus.Checked });
                StockIn("RK-1", 3, "PD-1");
                Assert.Equal(7.5m, new CheckWarehouseBillInfo().BillType);
                var top = Get<ILightBillInfoRepository>().GetEnterWarehouseTop("RK-1");
                Assert.Equal("PD-1", top.BillNo);
                Assert.Equal("盘点单", top.BillName);
            }
            finally
            {
                // Restored in finally, so a failed assertion does not leave the comma culture on
                // the thread for later tests.
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
