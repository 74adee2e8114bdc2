/*
 * Maps a test entity into the system-data NHibernate configuration, updates the schema once, and
 * points the container at the resulting session factory. Each test saves one live and one
 * soft-deleted row under a fresh name and counts them through a repository.
 */
using System;
using System.IO;
using NHibernate;
using NHibernate.Tool.hbm2ddl;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.Container;
using Quabevo.Core.NH;
using Quabevo.Domain.Infrastructure;
using Quabevo.Module.Repository.Interface;
using Xunit;

namespace Quabevo.Tests.Module.Repository.Interface
{
    /// <summary>
    /// Entity supplies the Id, IsDeleted, AddedTime and UpdatedTime mapped below; the property is
    /// virtual, as NHibernate proxies require.
    /// </summary>
    public class ModuleItem : Entity
    {
        public virtual string Name { get; set; }
    }

    /// <summary>
    /// Empty, so only behaviour inherited from ModuleRepository is tested.
    /// </summary>
    class ItemRepository : ModuleRepository { }

    /// <summary>
    /// Runs on the system-data database of UnitOfWork.Configuration_SD, which SysParamRepository
    /// opens; the test entity is mapped onto that configuration here.
    /// </summary>
    [Collection("Quabevo_SD")]
    public class ModuleRepositoryTests
    {
        /// <summary>
        /// Built once, when the class is first used, and shared by both tests.
        /// </summary>
        private static readonly ISessionFactory Factory = BuildFactory();

        private static ISessionFactory BuildFactory()
        {
            Directory.CreateDirectory(Path.Combine(UrlHelper.DocumentPath, "QuabevoData"));
            var cfg = UnitOfWork.Configuration_SD;
            cfg.AddXmlString(@"<hibernate-mapping xmlns='urn:nhibernate-mapping-2.2'>
<class name='Quabevo.Tests.Module.Repository.Interface.ModuleItem, Quabevo.Tests' table='TEST_MODULE_ITEM'><id name='Id'><generator class='native'/></id>
<property name='IsDeleted'/><property name='AddedTime'/><property name='UpdatedTime'/><property name='Name'/></class></hibernate-mapping>");
            // Adds missing tables and columns without dropping existing ones, so rows from earlier
            // runs remain.
            new SchemaUpdate(cfg).Execute(false, true);
            return cfg.BuildSessionFactory();
        }

        private static string SaveLiveAndDeletedItem()
        {
            // Any container lookup other than the session factory gets null.
            IocApp.GetInstance = (name, type, key) => type == typeof(ISessionFactory) ? Factory : null;
            var repository = new ItemRepository();
            // A fresh name keeps this run's rows apart from leftovers.
            var name = Guid.NewGuid().ToString();
            repository.Save(new ModuleItem { Name = name });
            var deleted = (ModuleItem)repository.Save(new ModuleItem { Name = name, IsDeleted = true });
            // Save fills AddedTime on the entity it returns.
            Assert.NotEqual(default(DateTime), deleted.AddedTime);
            return name;
        }

        [Fact]
        public void QuerySkipsSoftDeletedRowsAndQueryAllKeepsThem()
        {
            var name = SaveLiveAndDeletedItem();
            var repository = new ItemRepository();
            Assert.Equal(1, repository.Query<ModuleItem>(x => x.Name == name).RowCount());
            // With the flag true, QueryAll includes the deleted row.
            Assert.Equal(2, repository.QueryAll<ModuleItem>(x => x.Name == name, true).RowCount());
            // Query drops deleted rows even when the filter asks for them.
            Assert.Equal(0, repository.Query<ModuleItem>(x => x.Name == name && x.IsDeleted).RowCount());
        }

        [Fact]
        public void SysParamQueryReadsTheSystemDatabase()
        {
            var name = SaveLiveAndDeletedItem();
            // Both rows come back, so this query does not drop the soft-deleted one.
            Assert.Equal(2, new SysParamRepository().Query<ModuleItem>(x => x.Name == name).RowCount());
        }
    }
}
