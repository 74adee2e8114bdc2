using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using Quabevo.Core.Common.SOACaller;

namespace Quabevo.Core.Common.Helpers
{
    /// <summary>
    /// Plain SQL access to the client's SQLite database. Errors are thrown to the caller.
    /// </summary>
    public static class SqliteHelper
    {
        private const string SelectSqlKey = "SqliteHelper.SelectSql";

        static SqliteHelper()
        {
            ConnectionString = string.Format("Data Source={0};UTF8Encoding=True;Version=3;Pooling=True",
                Path.Combine(UrlHelper.DocumentPath, "QuabevoData", "Quabevo.db3"));
        }

        /// <summary>
        /// The user's database, QuabevoData/Quabevo.db3 under UrlHelper.DocumentPath, unless a host
        /// points it elsewhere.
        /// </summary>
        public static string ConnectionString { get; set; }

        /// <summary>
        /// The served SQLite has no encryption codec (any "password=" in a connection string makes
        /// it fail), so the client's databases are kept plain and their password is empty.
        /// </summary>
        public static string DbPwd
        {
            get { return string.Empty; }
        }

        public static DataSet Query(string sql)
        {
            return Query(sql, ConnectionString);
        }

        /// <summary>
        /// Runs a query whose values are given as parameters (name with its "@", value).
        /// </summary>
        public static DataSet Query(string sql, IDictionary<string, object> parameters)
        {
            var ds = new DataSet();
            using (var conn = new SQLiteConnection(ConnectionString))
            using (var adapter = new SQLiteDataAdapter(sql, conn))
            {
                foreach (var parameter in parameters)
                {
                    adapter.SelectCommand.Parameters.AddWithValue(parameter.Key, parameter.Value);
                }
                adapter.Fill(ds);
            }
            return ds;
        }

        public static DataSet Query(string sql, string connStr)
        {
            var ds = new DataSet();
            using (var conn = new SQLiteConnection(connStr))
            using (var adapter = new SQLiteDataAdapter(sql, conn))
            {
                adapter.Fill(ds);
            }
            return ds;
        }

        /// <summary>
        /// Runs the statements in order in one transaction: all or none take effect. Blank entries,
        /// marker lines starting with '#' and entries that hold only '--' comment lines are skipped.
        /// </summary>
        public static void Update(IEnumerable<string> sqlList)
        {
            using (var conn = new SQLiteConnection(ConnectionString))
            {
                conn.Open();
                using (var tran = conn.BeginTransaction())
                using (var cmd = conn.CreateCommand())
                {
                    cmd.Transaction = tran;
                    foreach (var sql in sqlList)
                    {
                        if (string.IsNullOrWhiteSpace(sql) || sql.TrimStart().StartsWith("#") || sql.Split('\n').All(line => string.IsNullOrWhiteSpace(line) || line.TrimStart().StartsWith("--")))
                        {
                            continue;
                        }
                        cmd.CommandText = sql;
                        cmd.ExecuteNonQuery();
                    }
                    tran.Commit();
                }
            }
        }

        /// <summary>
        /// Like Query, but the result remembers its select so that rows added to Tables[0] can be
        /// written back with UpdateDataSet.
        /// </summary>
        public static DataSet QueryForInsert(string sql)
        {
            var ds = Query(sql);
            ds.ExtendedProperties[SelectSqlKey] = sql;
            return ds;
        }

        /// <summary>
        /// Writes the added, changed and deleted rows of Tables[0] of a QueryForInsert result.
        /// </summary>
        public static void UpdateDataSet(DataSet ds)
        {
            using (var conn = new SQLiteConnection(ConnectionString))
            using (var adapter = new SQLiteDataAdapter((string)ds.ExtendedProperties[SelectSqlKey], conn))
            using (new SQLiteCommandBuilder(adapter))
            {
                adapter.Update(ds.Tables[0]);
            }
        }

        /// <summary>
        /// Makes sure the database file at dbPath reads without password. The databases are kept
        /// plain (see DbPwd), so this checks that the file opens and reads as SQLite; false when
        /// it is missing or can't be read.
        /// </summary>
        public static bool NullDbPassWord(string dbPath)
        {
            try
            {
                using (var conn = new SQLiteConnection(string.Format("Data Source={0};FailIfMissing=True;Pooling=False", dbPath)))
                {
                    conn.Open();
                    using (var cmd = new SQLiteCommand("select count(*) from sqlite_master", conn))
                    {
                        cmd.ExecuteScalar();
                    }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
