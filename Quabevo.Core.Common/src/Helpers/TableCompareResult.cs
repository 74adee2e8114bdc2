using System.Collections.Generic;

namespace Quabevo.Core.Common.Helpers
{
    /// <summary>
    /// Result of comparing one table between source and target. ErrorType 1 = in both, 2 = only
    /// in the source, 3 = only in the target; the column lists are filled for type 1 only.
    /// </summary>
    public class TableCompareResult
    {
        public DbObjectInfo SourceInfo { get; set; }

        public DbObjectInfo TargetInfo { get; set; }

        public int ErrorType { get; set; }

        public List<SqliteColInfo> SourceCol { get; set; }

        public List<SqliteColInfo> TargetCol { get; set; }

        /// <summary>
        /// Source columns the target lacks.
        /// </summary>
        public List<SqliteColInfo> LostCol { get; set; }

        /// <summary>
        /// Target columns the source lacks.
        /// </summary>
        public List<SqliteColInfo> MoreCol { get; set; }
    }
}
