using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Linq.Expressions;
using System.Text.RegularExpressions;
using Dapper;
using DapperExtensions.Mapper;
using Quabevo.Core.Common.Helpers;

namespace Quabevo.Core.DapperWrapper
{
    /// <summary>
    /// Base repository over Dapper: table, columns and key of T come from its ClassMapper. Calls made
    /// inside a UnitOfWork run on the unit's connection and transaction; other calls open a connection
    /// of their own.
    /// </summary>
    public class Respository<T> : IRespository where T : class
    {
        private readonly DbContext _context;

        public Respository()
            : this(new DbContext())
        {
        }

        public Respository(DbContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Inserts the mapped columns; an identity key is read back into the entity. Returns the key.
        /// </summary>
        public object Add(T entity)
        {
            return Run((connection, transaction) => Insert(entity, connection, transaction));
        }

        /// <summary>
        /// Inserts the entity, then lets afterInsert write more rows on the same connection and
        /// transaction; both commit or roll back together.
        /// </summary>
        public object AddEx(T entity, Action<T, IDbConnection, IDbTransaction> afterInsert)
        {
            using (var unit = new UnitOfWork())
            {
                var key = Run((connection, transaction) =>
                {
                    var result = Insert(entity, connection, transaction);
                    afterInsert(entity, connection, transaction);
                    return result;
                });
                unit.Complete();
                return key;
            }
        }

        /// <summary>
        /// Writes every mapped column of the row with the entity's key.
        /// </summary>
        public bool Modify(T entity)
        {
            var key = EntityMap<T>.Key;
            var sql = "update [" + EntityMap<T>.Mapper.TableName + "] set "
                + string.Join(", ", EntityMap<T>.Columns.Where(p => p != key).Select(p => "[" + p.ColumnName + "] = @" + p.Name))
                + " where [" + key.ColumnName + "] = @" + key.Name;
            return Run((connection, transaction) =>
                connection.Execute(sql, Parameters(entity, EntityMap<T>.Columns), transaction)) > 0;
        }

        /// <summary>
        /// Deletes the row with the entity's key.
        /// </summary>
        public bool Remove(T entity)
        {
            var key = EntityMap<T>.Key;
            var sql = "delete from [" + EntityMap<T>.Mapper.TableName + "] where [" + key.ColumnName + "] = @" + key.Name;
            return Run((connection, transaction) =>
                connection.Execute(sql, Parameters(entity, new[] { key }), transaction)) > 0;
        }

        public int Execute(string sql, object param = null)
        {
            return Run((connection, transaction) => connection.Execute(Bind(sql, param), param, transaction));
        }

        /// <summary>
        /// Runs the statement on a given connection and transaction (those handed to an AddEx callback).
        /// </summary>
        public int ExecuteEx(string sql, IDbConnection conn, IDbTransaction tran, object param = null)
        {
            return conn.Execute(Bind(sql, param), param, tran);
        }

        public IEnumerable<T> GetList()
        {
            return GetList<T>(false);
        }

        /// <summary>
        /// All rows; with isDeleted the rows marked deleted are left out.
        /// </summary>
        public IEnumerable<T> GetList(bool isDeleted)
        {
            return GetList<T>(isDeleted);
        }

        public IEnumerable<TOut> GetList<TOut>(bool isDeleted) where TOut : class
        {
            return GetList<TOut>(EntityMap<TOut>.Select()
                + (isDeleted ? " where [" + EntityMap<TOut>.DeletedColumn + "] = 0" : ""));
        }

        public IEnumerable<T> GetList(string sql, object param = null)
        {
            return GetList<T>(sql, param);
        }

        public IEnumerable<TOut> GetList<TOut>(string sql, object param = null)
        {
            var type = typeof(TOut);
            if (type.IsClass && type != typeof(object) && Type.GetTypeCode(type) == TypeCode.Object)
            {
                // Reading the mapping registers how rows fill TOut.
                var unused = EntityMap<TOut>.Mapper;
            }
            return Run((connection, transaction) => connection.Query<TOut>(Bind(sql, param), param, transaction));
        }

        /// <summary>
        /// The first column of the first row, or null when there is none or it is NULL.
        /// </summary>
        public TS? GetDataByScalar<TS>(string sql, object param = null) where TS : struct
        {
            var value = Run((connection, transaction) => connection.ExecuteScalar(Bind(sql, param), param, transaction));
            return value == null || value is DBNull ? (TS?)null : (TS)Convert.ChangeType(value, typeof(TS));
        }

        public T GetEntityById(object id)
        {
            return GetList(EntityMap<T>.Select() + " where [" + EntityMap<T>.Key.ColumnName + "] = @id", new { id })
                .FirstOrDefault();
        }

        public T GetById(object id)
        {
            return GetEntityById(id);
        }

        public IEnumerable<T> GetAll()
        {
            return GetList();
        }

        /// <summary>
        /// Rows whose column equals value, deleted ones included, in key order.
        /// </summary>
        public IEnumerable<T> GetListByCondition(Expression<Func<T, object>> column, object value)
        {
            return GetListByCondition<T>(column, value);
        }

        /// <summary>
        /// Rows of TOut whose column equals value; with isOrderByPK in key order, with isDeleted the rows
        /// marked deleted are left out.
        /// </summary>
        public IEnumerable<TOut> GetListByCondition<TOut>(Expression<Func<TOut, object>> column, object value,
            bool isOrderByPK = true, bool isDeleted = false) where TOut : class
        {
            var key = EntityMap<TOut>.Key;
            return GetList<TOut>(EntityMap<TOut>.Select() + " where [" + EntityMap<TOut>.ColumnOf(column) + "] = @value"
                + (isDeleted ? " and [" + EntityMap<TOut>.DeletedColumn + "] = 0" : "")
                + (isOrderByPK && key != null ? " order by [" + key.ColumnName + "]" : ""), new { value });
        }

        /// <summary>
        /// Rows of TOut whose column matches value: with isEqual exactly, otherwise as SQL like (no
        /// wildcards are added, so it differs only in ignoring case). removeDelete leaves out the rows
        /// marked deleted.
        /// </summary>
        public IEnumerable<TOut> GetListByCondition<TOut>(string columnName, object value, bool isEqual = false,
            bool removeDelete = true) where TOut : class, IEntity
        {
            return GetList<TOut>(EntityMap<TOut>.Select() + " where [" + columnName + "] " + (isEqual ? "=" : "like") + " @value"
                + (removeDelete ? " and [" + EntityMap<TOut>.DeletedColumn + "] = 0" : ""), new { value });
        }

        /// <summary>
        /// The mapped columns of TOut for a select list, prefixed with tableAlias ("t1" gives t1.[Col], …).
        /// </summary>
        public string GetMappedColumnNames<TOut>(string tableAlias) where TOut : class
        {
            return EntityMap<TOut>.ColumnList(tableAlias + ".");
        }

        public int GetRowCount(bool IsincludeDeleted = false)
        {
            return GetList<int>("select count(*) from [" + EntityMap<T>.Mapper.TableName + "]"
                + (IsincludeDeleted ? "" : " where [" + EntityMap<T>.DeletedColumn + "] = 0")).Single();
        }

        private static object Insert(T entity, IDbConnection connection, IDbTransaction transaction)
        {
            var columns = EntityMap<T>.Columns.Where(p => p.KeyType != KeyType.Identity).ToArray();
            connection.Execute("insert into [" + EntityMap<T>.Mapper.TableName + "] ("
                + string.Join(", ", columns.Select(p => "[" + p.ColumnName + "]")) + ") values ("
                + string.Join(", ", columns.Select(p => "@" + p.Name)) + ")", Parameters(entity, columns), transaction);
            var key = EntityMap<T>.Key;
            if (key == null) return null;
            if (key.KeyType == KeyType.Identity)
            {
                var id = connection.ExecuteScalar<long>("select last_insert_rowid()", null, transaction);
                var type = Nullable.GetUnderlyingType(key.PropertyInfo.PropertyType) ?? key.PropertyInfo.PropertyType;
                key.PropertyInfo.SetValue(entity, Convert.ChangeType(id, type));
            }
            return key.PropertyInfo.GetValue(entity);
        }

        /// <summary>
        /// The served SQLite binds parameter names case-sensitively, the program's SQLite ignored case
        /// (@ID binds a member Id): the SQL's names are spelled as the parameter object's.
        /// </summary>
        private static string Bind(string sql, object param)
        {
            var names = param == null ? new string[0]
                : param is DynamicParameters ? ((DynamicParameters)param).ParameterNames
                : param is IDictionary<string, object> ? ((IDictionary<string, object>)param).Keys
                : param.GetType().GetProperties().Select(p => p.Name);
            return names.Aggregate(sql, (text, name) => Regex.Replace(text, "(?<=[@:$])" + Regex.Escape(name) + @"(?!\w)", name, RegexOptions.IgnoreCase));
        }

        private static DynamicParameters Parameters(T entity, IEnumerable<IPropertyMap> columns)
        {
            var parameters = new DynamicParameters();
            foreach (var column in columns)
            {
                parameters.Add(column.Name, column.PropertyInfo.GetValue(entity));
            }
            return parameters;
        }

        private TResult Run<TResult>(Func<IDbConnection, IDbTransaction, TResult> work)
        {
            var unit = UnitOfWork.Current;
            if (unit != null)
            {
                IDbTransaction transaction;
                var connection = unit.GetConnection(_context.ConnectionString, out transaction);
                return work(connection, transaction);
            }
            using (var connection = new SQLiteConnection(_context.ConnectionString))
            {
                connection.Open();
                return work(connection, null);
            }
        }
    }
}
