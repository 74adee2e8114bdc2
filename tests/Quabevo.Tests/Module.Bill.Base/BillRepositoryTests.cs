/*
 * Gives each test its own copy of the template database and a session factory pointed at it. The
 * factory is built from UnitOfWork.Configuration's properties, and IocApp.GetInstance is set to
 * hand it out. A BillRepository created afterwards uses that factory, and Dispose closes it before
 * the file is deleted. The test checks that GetMaxCount takes the highest sequence among today's
 * purchase-order numbers.
 */
using System;
using System.IO;
using NHibernate;
using NHibernate.Cfg;
using Quabevo.Core.Container;
using Quabevo.Core.NH;
using Quabevo.Domain.Modules.Bills;
using Quabevo.Module.Bill.Base;
using Xunit;

namespace Quabevo.Tests.Module.Bill.Base
{
    /// <summary>
    /// Runs on a copy of the template database the build makes from the shipped schema, with the settings of 004's
    /// UnitOfWork.Configuration pointed at that copy.
    /// </summary>
    public abstract class TemplateDatabase : IDisposable
    {
        private readonly string _file = Path.Combine(Path.GetTempPath(), "Quabevo-" + Guid.NewGuid() + ".db3");
        private readonly ISessionFactory _factory;

        protected TemplateDatabase()
        {
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Backup", "QuabevoData", "Quabevo.db3"), _file);
            var cfg = new Configuration();
            // Copies every property so the dialect and driver match the application's, and only
            // the connection string is replaced below.
            foreach (var property in UnitOfWork.Configuration.Properties)
            {
                cfg.SetProperty(property.Key, property.Value);
            }
            // Pooling is turned off so that no pooled connection holds the file open when Dispose
            // deletes it.
            cfg.SetProperty(NHibernate.Cfg.Environment.ConnectionString, "Data Source=" + _file + ";Pooling=False");
            // Until 004 sets it too: the SQLite connection joins UnitTransactionScope itself; NHibernate joining as well breaks it.
            cfg.SetProperty("transaction.factory_class", "NHibernate.Transaction.AdoNetTransactionFactory, NHibernate");
            _factory = cfg.BuildSessionFactory();
            IocApp.GetInstance = (name, type, key) => type == typeof(ISessionFactory) ? _factory : null;
        }

        public void Dispose()
        {
            _factory.Dispose();
            File.Delete(_file);
        }
    }

    public class BillRepositoryTests : TemplateDatabase
    {
        private static void AddOrder(BillRepository repository, string billNo)
        {
            // Writes only the bill number, through plain SQL on the repository's session.
            repository.CreateSQLQuery("insert into BILL_PURCHASE_ORDER (BillNo) values (:no)").SetParameter("no", billNo).ExecuteUpdate();
        }

        [Fact]
        public void MaxCountIsTheHighestSequenceOfTodaysBillNumbers()
        {
            var repository = new BillRepository();
            var today = DateTime.Now.ToString("yyyyMMdd");
            // An empty table gives 0.
            Assert.Equal(0, repository.GetMaxCount<PurchaseOrderBillInfo>());
            AddOrder(repository, "CGD" + today + "-0003");
            AddOrder(repository, "CGD" + today + "-0007");
            // Yesterday's -0009 is higher but is ignored, so the result is 7, taken from today's
            // -0003 and -0007.
            AddOrder(repository, "CGD" + DateTime.Now.AddDays(-1).ToString("yyyyMMdd") + "-0009");
            Assert.Equal(7, repository.GetMaxCount<PurchaseOrderBillInfo>());
        }
    }
}
