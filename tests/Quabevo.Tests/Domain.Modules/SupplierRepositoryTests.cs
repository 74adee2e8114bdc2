using System;
using System.IO;
using System.Linq;
using NHibernate;
using NHibernate.Tool.hbm2ddl;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.Container;
using Quabevo.Core.NH;
using Quabevo.Domain.Infrastructure;
using Quabevo.Domain.Modules.Suppliers;
using Quabevo.Module.Repository.Interface;
using Xunit;

namespace Quabevo.Tests.Domain.Modules
{
    class SupplierRepository : ModuleRepository { }

    /// <summary>
    /// Runs on the main database of UnitOfWork.Configuration, which maps this assembly's
    /// embedded hbm.xml files.
    /// </summary>
    [Collection("Quabevo_db3")]
    public class SupplierRepositoryTests
    {
        private static readonly ISessionFactory Factory = BuildFactory();

        private static ISessionFactory BuildFactory()
        {
            Directory.CreateDirectory(Path.Combine(UrlHelper.DocumentPath, "QuabevoData"));
            var cfg = UnitOfWork.Configuration;
            new SchemaUpdate(cfg).Execute(false, true);
            return cfg.BuildSessionFactory();
        }

        [Fact]
        public void RecycledSupplierIsListedByDeletedStatusAndStatusesKeepTheSharedValues()
        {
            IocApp.GetInstance = (name, type, key) => type == typeof(ISessionFactory) ? Factory : null;
            var repository = new SupplierRepository();
            var no = Guid.NewGuid().ToString();
            var normal = SupplierInfo.New();
            normal.SupplierNo = no;
            var recycled = SupplierInfo.New();
            recycled.SupplierNo = no;
            recycled.Status = Status.Deleted;
            repository.Save(normal);
            repository.Save(recycled);
            repository.ClearSession();

            var listed = repository.Query<SupplierInfo>(x => x.SupplierNo == no && x.Status == Status.Deleted).List();
            Assert.Equal(recycled.Id, listed.Single().Id);
            // The values Quabevo.Data.Entity and the Dapper repositories read in the same column.
            var stored = repository.CreateSQLQuery("select Status from SUPPLIER_INFO where SupplierNo = :no order by Id").SetParameter("no", no).List();
            Assert.Equal(new[] { -1, -2 }, stored.Cast<object>().Select(Convert.ToInt32));
        }
    }
}
