using System;
using System.Data.SQLite;
using System.IO;
using Quabevo.Core.Common.Helpers;

namespace Quabevo.Tests.View.Report
{
    /// <summary>
    /// A copy of the template database that SqliteHelper (and so 046's GetData) points at while a report test runs. The report
    /// view models are made with their constructors; the run-time stand-ins of PresentationFramework and PresentationCore carry
    /// the WPF element types their base classes' fields need to load. No screen is opened: the filters OnInitialize would
    /// create are set directly.
    /// </summary>
    public abstract class ReportDatabase : IDisposable
    {
        private readonly string _file = Path.Combine(Path.GetTempPath(), "Quabevo-" + Guid.NewGuid() + ".db3");

        private readonly string _connectionString = SqliteHelper.ConnectionString;

        protected ReportDatabase()
        {
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Backup", "QuabevoData", "Quabevo.db3"), _file);
            SqliteHelper.ConnectionString = "Data Source=" + _file + ";Pooling=False";
        }

        public void Dispose()
        {
            SqliteHelper.ConnectionString = _connectionString;
            File.Delete(_file);
        }

        /// <summary>Runs one statement with its values as parameters @p0, @p1, ...</summary>
        protected static void Execute(string sql, params object[] values)
        {
            using (var conn = new SQLiteConnection(SqliteHelper.ConnectionString))
            using (var command = new SQLiteCommand(sql, conn))
            {
                for (var i = 0; i < values.Length; i++)
                {
                    command.Parameters.AddWithValue("@p" + i, values[i]);
                }
                conn.Open();
                command.ExecuteNonQuery();
            }
        }
    }
}
