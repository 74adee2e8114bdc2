using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;

namespace Quabevo.Core.DapperWrapper
{
    public enum UnitOfWorkOption
    {
        DefaultOption,
        Required,
        None,
        Ambient,
        CommitOnExit,
        ForceNew,
        NewTransaction,
        NotApplyTransaction,
        OnlySave,
        ReadUncommitted
    }

    /// <summary>
    /// Ambient unit of work: every repository call made on this thread inside the using block runs on
    /// the unit's connection (one per database) and transaction. Dispose commits when Complete was
    /// called and rolls back otherwise. A unit opened inside another joins it (its own Complete is then
    /// required for the outer one to commit), except ForceNew and NewTransaction, which start their own.
    /// None and NotApplyTransaction open no transaction: alone, each call commits at once.
    /// </summary>
    public sealed class UnitOfWork : IDisposable
    {
        [ThreadStatic]
        private static UnitOfWork _current;

        private readonly UnitOfWork _outer;
        private readonly UnitOfWork _owner;
        private readonly bool _transactional;
        private readonly Dictionary<string, IDbTransaction> _transactions = new Dictionary<string, IDbTransaction>();
        private readonly Dictionary<string, IDbConnection> _connections = new Dictionary<string, IDbConnection>();
        private bool _completed;
        private bool _failed;

        public UnitOfWork()
            : this(UnitOfWorkOption.DefaultOption)
        {
        }

        public UnitOfWork(UnitOfWorkOption option)
        {
            _outer = _current;
            var isNew = option == UnitOfWorkOption.ForceNew || option == UnitOfWorkOption.NewTransaction;
            _owner = _outer == null || isNew ? this : _outer._owner;
            _transactional = option != UnitOfWorkOption.None && option != UnitOfWorkOption.NotApplyTransaction;
            _current = this;
        }

        /// <summary>
        /// The unit whose connections the calls on this thread use, or null outside any unit.
        /// </summary>
        internal static UnitOfWork Current
        {
            get { return _current == null ? null : _current._owner; }
        }

        internal IDbConnection GetConnection(string connectionString, out IDbTransaction transaction)
        {
            IDbConnection connection;
            if (!_connections.TryGetValue(connectionString, out connection))
            {
                connection = new SQLiteConnection(connectionString);
                connection.Open();
                _connections.Add(connectionString, connection);
                _transactions.Add(connectionString, _transactional ? connection.BeginTransaction() : null);
            }
            transaction = _transactions[connectionString];
            return connection;
        }

        public void Complete()
        {
            _completed = true;
        }

        public void Dispose()
        {
            _current = _outer;
            if (_owner != this)
            {
                _owner._failed |= !_completed;
                return;
            }
            foreach (var key in _connections.Keys)
            {
                using (_connections[key])
                using (_transactions[key])
                {
                    if (_completed && !_failed && _transactions[key] != null) _transactions[key].Commit();
                }
            }
            _connections.Clear();
        }
    }
}
