using System.Data.SQLite;
using System.IO;
using Quabevo.Core.Common.Helpers;

namespace Quabevo.Core.DapperWrapper
{
    /// <summary>
    /// The database a repository works on; this one is the main database, opened with the
    /// connection string SqliteHelper keeps.
    /// </summary>
    public class DbContext
    {
        public virtual string ConnectionString
        {
            get { return SqliteHelper.ConnectionString; }
        }
    }

    /// <summary>
    /// The system database Quabevo_SD.db3, which lies beside the main database and opens the same way.
    /// </summary>
    public class DbSdContext : DbContext
    {
        public override string ConnectionString
        {
            get
            {
                var builder = new SQLiteConnectionStringBuilder(base.ConnectionString);
                builder.DataSource = Path.Combine(Path.GetDirectoryName(builder.DataSource), "Quabevo_SD.db3");
                return builder.ToString();
            }
        }
    }
}
