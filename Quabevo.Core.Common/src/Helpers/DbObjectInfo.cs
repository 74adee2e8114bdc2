namespace Quabevo.Core.Common.Helpers
{
    /// <summary>
    /// One row of sqlite_master: object name, type ("table" or "index") and its CREATE statement
    /// (empty for indexes SQLite makes itself).
    /// </summary>
    public class DbObjectInfo
    {
        public string name { get; set; }

        public string type { get; set; }

        public string sql { get; set; }
    }
}
