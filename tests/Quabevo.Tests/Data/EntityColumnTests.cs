/*
 * Round-trips entity members through the fresh databases DataTest sets up. Rows are written with
 * Seed or a repository insert, then read back through a service or the repository by the column
 * each member maps to.
 */
using System.Linq;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.ProductInfo;
using Quabevo.Data.Repository.InquiryAndQuotation;
using Quabevo.Data.Service;
using Xunit;

namespace Quabevo.Tests.Data
{
    /// <summary>
    /// Members 006 gained for 045 that the services read back from the store by their columns.
    /// </summary>
    public class EntityColumnTests : DataTest
    {
        [Fact]
        public void AnOrderMadeFromAContractIsFoundByTheContractsNumber()
        {
            var contract = ContractInfo.New();
            contract.CustomNo = "HT-7";
            // Copy carries the contract's CustomNo into the order. DD-2, made without a contract,
            // must not match HT-7.
            var order = PurchaseOrderBillInfo.Copy(contract);
            order.BillNo = "DD-1";
            Seed(order);
            Seed(new PurchaseOrderBillInfo { BillNo = "DD-2", PurchaseOrderDate = Day });
            Assert.Equal("DD-1", Get<IPurchaseOrderService>().GetPurchaseOrderByCustomContractNo("HT-7").Single().BillNo);
        }

        [Fact]
        public void OnlyARecycledSupplierIsInTheRecycleBin()
        {
            Seed(new SupplierInfo { SupplierNo = "GYS-1", SupplierName = "Acme" });
            // GYS-1 is written with Status left unset and must not appear in the recycle bin list.
            Seed(new SupplierInfo { SupplierNo = "GYS-2", SupplierName = "Bolt", Status = Status.Recycle });
            Assert.Equal("GYS-2", Get<ISupplierInfoService>().GetSupplierInfosFromRecycle().Single().SupplierNo);
        }

        [Fact]
        public void AQuotationLineKeepsItsShipDaysAndPortalProductId()
        {
            var lines = new ProdInfoOfQuotationRepository();
            // Both values are read back unchanged, so each member has to map to a stored column.
            lines.InsertProdInfoOfBill(new ProdInfoOfQuotation { FK_BILL_NO = "BJ-1", ShipDate = 7, QuabevoProdId = 42 });
            var line = lines.GetProdInfoOfBills("BJ-1").Single();
            Assert.Equal(7, line.ShipDate);
            Assert.Equal(42, line.QuabevoProdId);
        }
    }
}
