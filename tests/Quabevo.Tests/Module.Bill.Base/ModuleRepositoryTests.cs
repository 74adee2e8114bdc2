using Quabevo.Domain.Modules.Bills;
using Quabevo.Module.Bill.Base;
using Quabevo.Module.InquireBill.Repositories;
using Quabevo.Module.PurchaseOrder.Repositories;
using Quabevo.Module.WarehouseBill.Repositories;
using Xunit;

namespace Quabevo.Tests.Module.Bill.Base
{
    /// <summary>
    /// The counts and checks of the older bill repositories (011, 014, 043) on a copy of the template database.
    /// </summary>
    public class ModuleRepositoryTests : TemplateDatabase
    {
        private static void Run(BillRepository repository, string sql, params object[] values)
        {
            var query = repository.CreateSQLQuery(sql);
            for (var i = 0; i < values.Length; i++) query.SetParameter(i, values[i]);
            query.ExecuteUpdate();
        }

        [Fact]
        public void InquiriesWithoutALiveQuoteAreCounted()
        {
            var repository = new InquireBillRepository();
            Run(repository, "insert into BILL_INQUIRE (BillNo, IsDeleted) values ('XJ1', 0), ('XJ2', 0), ('XJ3', 0), ('XJ4', 1)");
            Run(repository, "insert into BILL_QUOTE (BillNo, FK_INQUIRE_BILL_NO, IsDeleted) values ('BJ1', 'XJ1', 0), ('BJ2', 'XJ2', 1)");
            Assert.Equal(2, repository.CountNoQuotationInquire());
        }

        [Fact]
        public void OrdersWithALineStillToReceiveAndNotClosedAreCounted()
        {
            var repository = new PurchaseOrderBillRepository();
            Run(repository, "insert into BILL_PURCHASE_ORDER (BillNo) values ('CG1'), ('CG2'), ('CG3')");
            // CG1 received in full, CG2 partly, CG3 partly but closed by hand.
            Run(repository, "insert into BILL_PROD_INFO (Id, FK_BILL_NO, Quantity) values (1, 'CG1', 5), (2, 'CG2', 5), (3, 'CG3', 5)");
            Run(repository, "insert into BILL_PROD_INFO_OF_PURCHASE_ORDER (Id, ReceiverQuantity, DeliveryCompletedQuantity) values (1, 5, null), (2, 2, null), (3, 2, 2)");
            Assert.Equal(1, repository.CountNonDelivery());
        }

        [Fact]
        public void AProductIsReferencedByLiveStockBillsOnly()
        {
            var repository = new WarehouseBillRepository();
            Run(repository, "insert into BILL_ENTERWAREHOUSE (BillNo, ProdNos, IsDeleted) values ('RK1', ?, 0)", "WP1,WP2");
            Run(repository, "insert into BILL_OUTWAREHOUSE (BillNo, ProdNos, IsDeleted) values ('CK1', ?, 1), ('CK2', ?, 0)", "WP3", "WP4");
            Assert.True(repository.CheckBillReferenced(new WarehouseInfo { ProdNo = "WP2" }));
            Assert.True(repository.CheckBillReferenced(new WarehouseInfo { ProdNo = "WP4" }));
            Assert.False(repository.CheckBillReferenced(new WarehouseInfo { ProdNo = "WP3" }));
            Assert.False(repository.CheckBillReferenced(null));
        }
    }
}

namespace Quabevo.Tests.Module.Bill.Base
{
    using Quabevo.Module.Infrastructure.Repositories;

    public class StatisticCountRepositoryTests : TemplateDatabase
    {
        [Fact]
        public void CountsLeaveOutDeletedAndSampleRows()
        {
            var repository = new StatisticCountRepository();
            repository.CreateSQLQuery("insert into PROD_INFO (ProdNo, IsDeleted, IsDemo) values ('P1', 0, 0), ('P2', 1, 0), ('P3', 0, 1)").ExecuteUpdate();
            Assert.Equal(1, repository.ProdNum);
        }
    }
}
