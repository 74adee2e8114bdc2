/*
 * Builds SQLite text that finds the highest four-digit sequence number among a table's bill
 * numbers whose eight-character date part equals the @curDate parameter, returning 0 when none
 * match.
 */
using System.Linq;

namespace Quabevo.Data.Repository.Base
{
    public static class SQLBuilder
    {
        public static string GetMaxCountSQL(string tablename, string columnname = "BILLNO")
        {
            // substr is 1-based, so characters 4–11 of the column are the date and characters
            // 13–16 are cast to the integer sequence; ifnull turns the empty max into 0.
            return "select ifnull(max(no),0) sequence from (SELECT substr(" + columnname + ",4,8)  date,"
                + @"cast(substr(" + columnname + ",13,4) as int) no FROM " + tablename + " WHERE substr(" + columnname + ",4,8)=@curDate) a";
        }
    }
}
