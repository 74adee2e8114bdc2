using System;
using System.IO;
using Autofac;
using Quabevo.Core.AOP;
using Quabevo.Core.Common.Helpers;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;
using Quabevo.Data.Repository;
using Quabevo.Data.Service;

namespace Quabevo.Tests.Data
{
    /// <summary>
    /// Each test works on a fresh copy of the template databases the build makes from the shipped schema, with the
    /// services and repositories as 044's AppBootstrapper registers them (002's scan of 064 and 086). The container is
    /// built here, not through ClassFactory: Mono's Dispatcher.Invoke never returns (on the dispatcher's own thread too),
    /// so ClassFactory (which runs every call on the WPF dispatcher and drops it without an Application) resolves nothing
    /// under Mono, and the paths that call ClassFactory.GetInstance (PrimaryNumChecker on every add of a numbered record,
    /// custom bill numbers, the caches' services and events) can't run here.
    /// </summary>
    public abstract class DataTest : IDisposable
    {
        private static readonly IContainer Container = Build();

        private readonly string _folder = Path.Combine(Path.GetTempPath(), "QuabevoData-" + Guid.NewGuid());

        private readonly string _connectionString = SqliteHelper.ConnectionString;

        protected DataTest()
        {
            Directory.CreateDirectory(_folder);
            foreach (var name in new[] { "Quabevo.db3", "Quabevo_SD.db3" })
            {
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Backup", "QuabevoData", name), Path.Combine(_folder, name));
            }
            SqliteHelper.ConnectionString = "Data Source=" + Path.Combine(_folder, "Quabevo.db3") + ";Pooling=False";
        }

        public void Dispose()
        {
            SqliteHelper.ConnectionString = _connectionString;
            Directory.Delete(_folder, true);
        }

        protected static readonly DateTime Day = new DateTime(2024, 3, 5);

        protected static readonly SupplierInfo Supplier = new SupplierInfo { SupplierNo = "GYS-1", SupplierName = "Acme" };

        protected static T Get<T>()
        {
            return Container.Resolve<T>();
        }

        /// <summary>
        /// Writes a row as the repositories' add methods do after PrimaryNumChecker, which can't run here (see above).
        /// </summary>
        protected static T Seed<T>(T entity) where T : class
        {
            new Respository<T>().Add(entity);
            return entity;
        }

        private static IContainer Build()
        {
            var builder = new ContainerBuilder();
            builder.RegisterAssemblies(true, typeof(ProdInfoService).Assembly, typeof(PrimaryNumChecker).Assembly);
            var container = builder.Build();
            // The caches SaveWithCache keeps (empty here: loading them needs ClassFactory).
            Cache.Init();
            return container;
        }
    }
}
