using Quabevo.Module.QuoteBill.Repositories;
using Xunit;

namespace Quabevo.Tests.Module.Bill.Base
{
    /// <summary>
    /// 016's repository on a copy of the template database.
    /// </summary>
    public class QuoteBillRepositoryTests : TemplateDatabase
    {
        private static void Add(QuoteBillRepository repository, string sql, string billNo, string reference, int deleted)
        {
            repository.CreateSQLQuery(sql).SetParameter("no", billNo).SetParameter("ref", reference).SetParameter("deleted", deleted).ExecuteUpdate();
        }

        private const string Quote = "insert into BILL_QUOTE (BillNo, FK_INQUIRE_BILL_NO, IsDeleted) values (:no, :ref, :deleted)";
        private const string Order = "insert into BILL_PURCHASE_ORDER (BillNo, FK_QUOTE_BILL_NO, IsDeleted) values (:no, :ref, :deleted)";

        [Fact]
        public void SerialNoFollowsEveryQuoteOfTheInquiryDeletedOnesIncluded()
        {
            var repository = new QuoteBillRepository();
            Assert.Equal("01", repository.GenerateSerialNo("XJD1"));
            Add(repository, Quote, "BJD1", "XJD1", 0);
            Add(repository, Quote, "BJD2", "XJD1", 1);
            Add(repository, Quote, "BJD3", "XJD2", 0);
            Assert.Equal("03", repository.GenerateSerialNo("XJD1"));
        }

        [Fact]
        public void OrderedQuotesCountOnceAndOnlyThroughLiveOrders()
        {
            var repository = new QuoteBillRepository();
            Add(repository, Quote, "BJD1", "XJD1", 0);
            Add(repository, Quote, "BJD2", "XJD1", 0);
            Add(repository, Quote, "BJD3", "XJD1", 1);
            Add(repository, Order, "CGD1", "BJD1", 0);
            Add(repository, Order, "CGD2", "BJD1", 0);
            Add(repository, Order, "CGD3", "BJD2", 1);
            Add(repository, Order, "CGD4", "BJD3", 0);
            Assert.Equal(1, repository.CountOrderedQuote());
        }
    }
}
