/*
 * Builds and caches two NHibernate configurations for SQLite stores: one for the main database,
 * whose connection string comes from SqliteHelper, and one for a system-data file under the
 * document path. Each configuration is created on the first access of its property. It is then
 * given the static proxy factory and an empty interceptor, pointed at its connection string, and
 * loaded with mappings from named domain assemblies. Later accesses return the cached object.
 */
using System;
using System.Reflection;
using System.Runtime.Remoting;
using System.Security.Permissions;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.Common.Helpers;
using NHibernate;
using NHibernate.Bytecode;
using NHibernate.Cfg;
using NHibernate.Cfg.Loquacious;
using NHibernate.Connection;
using NHibernate.Dialect;
using NHibernate.Driver;
using NHibernate.Tool.hbm2ddl;


namespace Quabevo.Core.NH
{
    public static class UnitOfWork
    {
        /// <summary>
        /// Stays null until the matching property first runs; after that it is returned without
        /// being rebuilt.
        /// </summary>
        private static Configuration _configuration;
        private static Configuration _configuration_SD;

        private static string _systemDataConnectionString;

        public static string ConnectionString
        {
            get
            {
                return SqliteHelper.ConnectionString;
            }
        }

        public static string SystemDataConnectionString
        {
            get
            {
                // The system-data file sits under DocumentPath and, like the main store, has no
                // password (the served SQLite has no codec); the string is built once and cached.
                return _systemDataConnectionString ?? (_systemDataConnectionString = string.Format("Data Source={0}QuabevoData\\Quabevo_SD.db3;UTF8Encoding=True;Version=3;Pooling=True", UrlHelper.DocumentPath));
            }
        }

        /// <summary>
        /// Maps only Quabevo.Domain.Infrastructure against the system-data database.
        /// </summary>
        public static Configuration Configuration_SD
        {
            get
            {
                if (_configuration_SD != null) return _configuration_SD;
                _configuration_SD = GetConfiguration();

                // The proxy factory must be set before a session factory is built, or
                // lazy-loading proxies cannot be created.
                _configuration_SD.Proxy(p => p.ProxyFactoryFactory<StaticProxyFactoryFactory>());

                _configuration_SD.SetInterceptor(new EmptyInterceptor());

                _configuration_SD.DataBaseIntegration(db =>
                {
                    db.ConnectionProvider<NHibernate.Connection.DriverConnectionProvider>();
                    db.Dialect<SQLiteDialect>();
                    db.Driver<SQLite20Driver>();
                    db.ConnectionString = SystemDataConnectionString;
                });

                // The field is already cached before this line runs. If the load throws,
                // _configuration_SD is kept with its database settings but no mappings, and later
                // reads return it without retrying.
                _configuration_SD.AddAssembly(Assembly.Load("Quabevo.Domain.Infrastructure"));

                return _configuration_SD;
            }
        }

        public static Configuration Configuration
        {
            get
            {
                // Follows the same build sequence as Configuration_SD, but uses the main
                // connection string and adds the modules assembly.
                if (_configuration != null) return _configuration;
                _configuration = GetConfiguration();
                _configuration.Proxy(p => p.ProxyFactoryFactory<StaticProxyFactoryFactory>());
                _configuration.SetInterceptor(new EmptyInterceptor());

                _configuration.DataBaseIntegration(db =>
                {
                    db.ConnectionProvider<DriverConnectionProvider>();
                    db.Dialect<SQLiteDialect>();
                    db.Driver<SQLite20Driver>();
                    // The string is read once while building the configuration, so later changes
                    // to SqliteHelper's value do not reach the cached configuration.
                    db.ConnectionString = ConnectionString;
                });

                _configuration.AddAssembly(Assembly.Load("Quabevo.Domain.Infrastructure"));
                _configuration.AddAssembly(Assembly.Load("Quabevo.Domain.Modules"));

                return _configuration;
            }
        }

        [SecurityPermission(SecurityAction.Assert)]
        private static Configuration GetConfiguration()
        {
            return (new Configuration());
        }

        /// <summary>
        /// Evaluated once when the class is initialized. DocumentPath and the file name are joined
        /// with no separator, so DocumentPath must already end in one, as the system-data path also
        /// assumes.
        /// </summary>
        public static string AppSettingPath = string.Format("{0}{1}", UrlHelper.DocumentPath, "AppSetting.xml");
    }
}
