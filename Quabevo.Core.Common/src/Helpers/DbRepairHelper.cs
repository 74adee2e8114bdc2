using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Quabevo.Core.Common.SOACaller;
using Newtonsoft.Json;

namespace Quabevo.Core.Common.Helpers
{
    public static class DbRepairHelper
    {
        #region Private Method

        /// <summary>
        /// 返回installh文件夹下数据库连接字符串
        /// </summary>
        private static string getSourceDbConfig()
        {
            // The reference connection string is the working one with the document folder path
            // swapped for the install folder path, so both databases share file name and every
            // other connection setting; if the document path does not occur in the string, the
            // result equals the working string.
            string value = SqliteHelper.ConnectionString.Replace(UrlHelper.DocumentPath, $"{UrlHelper.QuabevoInstallPath}");

            return value;
        }

        /// <summary>
        /// 获取数据库对象信息
        /// </summary>
        /// <param name="type">0 索引 1 表</param>
        /// <param name="connStr">数据库连接</param>
        /// <returns></returns>
        private static List<DbObjectInfo> GetDbObjectList(int type, string connStr)
        {
            // type 1 reads only tables from sqlite_master; any other value reads only
            // indexes.
            var sql =
                type == 1
                    ? "select * from sqlite_master where type='table'"
                    : "select * from sqlite_master where type='index'";

            // Query goes through the given connection string, so the same method reads either the
            // reference or the working database.
            var ds = SqliteHelper.Query(sql, connStr);

            // Each sqlite_master row becomes a name/type/sql triple, and a null DataSet yields
            // null rather than an empty list; an automatically created index has a NULL sql
            // column, which ToString turns into an empty string.
            return ds?.Tables[0] != null ? ds.Tables[0].Rows.Cast<DataRow>().Select(_ => new DbObjectInfo()
            {
                name = _["name"].ToString(),
                type = _["type"].ToString(),
                sql = _["sql"].ToString()
            }).ToList() : null;
        }

        /// <summary>
        /// 获取数据库表结构
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="connStr">数据库连接</param>
        /// <returns></returns>
        private static List<SqliteColInfo> GetTableSchame(string tableName, string connStr)
        {
            var ds = SqliteHelper.Query($"pragma table_info({tableName})", connStr);

            // All column attributes are kept as strings: notnull is "0" or "1", and a missing
            // default becomes an empty string, which GenerateDifferenceSql checks when building
            // column definitions.
            return ds?.Tables[0] != null ? ds.Tables[0].Rows.Cast<DataRow>().Select(_ => new SqliteColInfo()
            {
                Cid = _["cid"].ToString(),
                Name = _["name"].ToString(),
                Type = _["type"].ToString(),
                NotNull = _["notnull"].ToString(),
                Dflt_Value = _["dflt_value"].ToString(),
                Pk = _["pk"].ToString()
            }).ToList() : null;
        }

        /// <summary>
        /// 比较表信息并生成差异SQL
        /// </summary>
        private static List<TableCompareResult> GetTableDifferenceSql()
        {
            // Source is the install copy and target is the working database; every statement
            // generated later moves the target toward the source.
            var source = GetDbObjectList(1, getSourceDbConfig());
            var target = GetDbObjectList(1, SqliteHelper.ConnectionString);
            //选取两个表存在表名相同的
            var sameTable = source.SelectMany(_ => target, (a, b) => new { aItem = a, bItem = b })
                .Where(_ => _.aItem.name == _.bItem.name).ToList();
            // Pairing is by exact name: with source tables A, B and target tables B, C, the result
            // holds B as ErrorType 1, A as ErrorType 2 and C as ErrorType 3.
            var sourceDiffTable = source.Where(_ => !target.Any(o => o.name == _.name)).ToList();
            var targetDiffTable = target.Where(_ => !source.Any(o => o.name == _.name)).ToList();
            var result = sameTable.Select(_ => new TableCompareResult
            {
                SourceInfo = _.aItem,
                TargetInfo = _.bItem,
                ErrorType = 1
            }).ToList();
            result.AddRange(sourceDiffTable.Select(_ => new TableCompareResult
            {
                SourceInfo = _,
                TargetInfo = null,
                ErrorType = 2
            }));
            result.AddRange(targetDiffTable.Select(_ => new TableCompareResult
            {
                SourceInfo = null,
                TargetInfo = _,
                ErrorType = 3
            }));
            // Only the ErrorType 1 entries get column lists, filled in place on the same objects
            // that are returned.
            GetTableDifferenceSql(result);
            return result;
        }

        /// <summary>
        /// 比较表信息并生成差异SQL
        /// </summary>
        private static void GetTableDifferenceSql(List<TableCompareResult> result)
        {
            var item = result.Where(_ => _.ErrorType == 1).ToList();
            if (!item.Any())
            {
                return;
            }
            foreach (var tableCompareResult in item)
            {
                var sourceCol = GetTableSchame(tableCompareResult.SourceInfo.name, getSourceDbConfig()).ToList();
                var targetCol = GetTableSchame(tableCompareResult.TargetInfo.name, SqliteHelper.ConnectionString).ToList();
                if (sourceCol == null || targetCol == null)
                {
                    continue;
                }
                var lostCol = new List<SqliteColInfo>();
                var moreCol = new List<SqliteColInfo>();
                // Columns are matched by name only, so a changed type, default or NOT NULL flag is
                // not reported; source columns (Id, Name, Price) against target (Id, Name, Memo)
                // give LostCol = Price and MoreCol = Memo.
                lostCol.AddRange(sourceCol.Where(_ => targetCol.All(o => $"{o.Name}" != $"{_.Name}")));
                moreCol.AddRange(targetCol.Where(_ => sourceCol.All(o => $"{o.Name}" != $"{_.Name}")));
                tableCompareResult.SourceCol = sourceCol;
                tableCompareResult.TargetCol = targetCol;
                tableCompareResult.LostCol = lostCol;
                tableCompareResult.MoreCol = moreCol;
            }
        }

        /// <summary>
        /// Uses the same name pairing as tables but over indexes, with no column detail; an index
        /// found on both sides is left untouched even if its definition differs.
        /// </summary>
        private static List<IndexCompareResult> GetIndexDifferenceSql()
        {
            var source = GetDbObjectList(0, getSourceDbConfig());
            var target = GetDbObjectList(0, SqliteHelper.ConnectionString);
            //选取两个表存在表名相同的
            var sameIndexTable = source.SelectMany(_ => target, (a, b) => new { aItem = a, bItem = b })
                .Where(_ => _.aItem.name == _.bItem.name).ToList();
            var sourceDiffIndex = source.Where(_ => !target.Any(o => o.name == _.name)).ToList();
            var targetDiffIndex = target.Where(_ => !source.Any(o => o.name == _.name)).ToList();
            var result = sameIndexTable.Select(_ => new IndexCompareResult
            {
                SourceInfo = _.aItem,
                TargetInfo = _.bItem,
                ErrorType = 1
            }).ToList();
            result.AddRange(sourceDiffIndex.Select(_ => new IndexCompareResult
            {
                SourceInfo = _,
                TargetInfo = null,
                ErrorType = 2
            }));
            result.AddRange(targetDiffIndex.Select(_ => new IndexCompareResult
            {
                SourceInfo = null,
                TargetInfo = _,
                ErrorType = 3
            }));
            return result;
        }

        /// <summary>
        /// 生成并更新差异SQL
        /// </summary>
        private static bool GenerateDifferenceSql(List<string> msg)
        {
            // Declared outside the try so that statements built before a failure can still be
            // reported from the catch block.
            List<string> sqlStr = new List<string>();
            try
            {
                var tableResult = GetTableDifferenceSql();
                var indexResult = GetIndexDifferenceSql();
                if (tableResult == null && indexResult == null)
                {
                    return true;
                }
                //更新表
                foreach (var tableCompareResult in tableResult.Where(_ => _.LostCol != null && _.LostCol.Any()))
                {
                    // Only missing columns are added; MoreCol is not acted on, so extra
                    // working-database columns stay in place.
                    foreach (var col in tableCompareResult.LostCol)
                    {
                        var tempStr = new StringBuilder();
                        var notNull = string.Empty;
                        // Any notnull value other than "0", including an empty string, produces
                        // NOT NULL.
                        if (col.NotNull != "0")
                        {
                            notNull = "NOT NULL";
                        }
                        var defaultValue = string.Empty;
                        if (!string.IsNullOrEmpty(col.Dflt_Value))
                        {
                            // dflt_value holds the default expression as SQLite stored it (a text
                            // default comes back quoted), so it is appended unchanged.
                            defaultValue = "DEFAULT " + col.Dflt_Value;
                        }
                        // Example: lost column Price, type REAL, notnull 1, default 0, in table
                        // Product gives "Alter Table Product add Column Price REAL NOT NULL
                        // DEFAULT 0"; AppendLine leaves a trailing newline on the statement.
                        tempStr.AppendLine($"Alter Table {tableCompareResult.SourceInfo.name} add Column {col.Name} {col.Type} {notNull} {defaultValue}");
                        sqlStr.Add(tempStr.ToString());
                    }
                }
                //更新表
                sqlStr.AddRange(tableResult.Where(_ => _.ErrorType == 2).Select(_ => _.SourceInfo.sql + ";"));
                // Tables found only in the working database are dropped together with their data.
                sqlStr.AddRange(tableResult.Where(_ => _.ErrorType == 3).Select(_ => $"Drop Table if exists {_.TargetInfo.name};"));
                //更新索引
                sqlStr.AddRange(indexResult.Where(_ => _.ErrorType == 2).Select(_ => _.SourceInfo.sql));
                sqlStr.AddRange(indexResult.Where(_ => _.ErrorType == 3).Select(_ => $"Drop Index if exists {_.TargetInfo.name}"));
                // Statements are added as column additions, new tables, dropped tables, new
                // indexes, then dropped indexes, so a new index can refer to a table created
                // earlier in the same list.
                SqliteHelper.Update(sqlStr);
                // Executed statements are reported only after Update returns without throwing.
                msg.AddRange(sqlStr);
                return true;
            }
            catch (Exception ex)
            {
                // On failure the message is followed by every statement built so far, whether or
                // not any of them ran.
                msg.Add(ex.Message);
                msg.AddRange(sqlStr);
                return false;
            }
        }

        private static bool ExcuteSql(List<string> msg)
        {
            List<string> sqlStr = new List<string>();
            try
            {
                SqliteHelper.Update(sqlStr);
                msg.AddRange(sqlStr);

                return true;
            }
            catch (Exception ex)
            {
                // An exception becomes a false result with its message appended, so this step does
                // not throw to RepairDB.
                msg.Add(ex.Message);
                msg.AddRange(sqlStr);
                return false;
            }
        }

        /// <summary>
        /// Rebuilds moving-average cost and total stock per LocalCode by replaying StockRecord rows
        /// in AuditTime order.
        /// </summary>
        private static void RecalculateProductCost()
        {
            List<string> sqlStrs = new List<string>();
            sqlStrs.Add("#自动成本调整");
            // DateTime.MinValue as the start date makes the filter take every record.
            var defaultStartDate = DateTime.MinValue;

            var getSql = $"select * from StockRecord where AuditTime >= '{defaultStartDate.ToString("yyyy-MM-dd HH:mm:ss")}' Order by AuditTime asc";

            var stockRecordData = GetDataTable(getSql);
            if (stockRecordData == null)
            {
                return;
            }

            var stockRecords = stockRecordData.Rows.Cast<DataRow>().Select(_ => new Tuple<DateTime, string, decimal, decimal>(
                Convert.ToDateTime(_["AuditTime"]), _["LocalCode"].ToString(), Convert.ToDecimal(_["ChgQty"]), Convert.ToDecimal(_["CostAmount"])
                )).OrderBy(_ => _.Item1).ToList();

            var localCodes = stockRecords.Select(_ => _.Item2).Distinct().ToList();
            foreach (var localCode in localCodes)
            {
                decimal totalQty = 0;
                decimal totalAmt = 0;
                decimal curCost = 0;

                var tempStockRecords = stockRecords.Where(_ => _.Item2 == localCode);
                if (tempStockRecords == null) continue;
                var errorSql = string.Empty;
                foreach (var tempStockRecord in tempStockRecords.OrderBy(_ => _.Item1))
                {
                    errorSql = tempStockRecord.Item2;
                    // Running weighted average: (this amount + amount so far) / (this qty + qty so
                    // far), or 0 when quantities cancel; records (qty 10, amount 50) then (5, 40)
                    // give 50/10 = 5, then 90/15 = 6.
                    curCost = tempStockRecord.Item3 + totalQty == 0
                        ? 0
                        : (tempStockRecord.Item4 + totalAmt) / (tempStockRecord.Item3 + totalQty);

                    // One trace line per record records the cost after that step.
                    sqlStrs.Add($"--Localcode:{tempStockRecord.Item2},Cost:{curCost},ProcessTime:{tempStockRecord.Item1.ToString("yyyy-MM-dd HH:mm:ss")},CurrentTime:{DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")}");
                    totalQty = totalQty + tempStockRecord.Item3;
                    totalAmt = totalAmt + tempStockRecord.Item4;
                }

                // errorSql holds the last LocalCode seen, so each product gets one update with its
                // final cost and summed quantity.
                if (!string.IsNullOrEmpty(errorSql))
                {
                    // Single quotes are doubled so the code fits inside the SQL string literal.
                    sqlStrs.Add($"Update RetailProduct set cost = {curCost},totalStock = {totalQty},lastupdateTime=Datetime('now','localtime')  where LocalCode = '{errorSql.Replace("'", "''")}';");
                }
            }

            SqliteHelper.Update(sqlStrs);
        }

        private static DataTable GetDataTable(string sql)
        {
            if (string.IsNullOrEmpty(sql))
            {
                return null;
            }
            var ds = SqliteHelper.Query(sql);

            // Returns the first result table, or null for an empty query or a result with no
            // tables.
            if (ds.Tables.Count > 0)
            {
                return ds.Tables[0];
            }
            return null;
        }

        /// <summary>
        /// 判断还原数据库是否需要更新数据文件
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        private static bool NeedToUpdateHistoryFile(string sql)
        {
            var ds = SqliteHelper.Query(sql);

            // True when the first cell of the first row is anything other than "0".
            return ds.Tables[0].Rows[0][0].ToString() != "0" ? true : false;
        }

        #endregion Private Method

        #region Public Method

        /// <summary>
        /// 更新数据库
        /// </summary>
        public static bool RepairDB(List<string> sqlStrs)
        {
            //更新数据库
            var tableFieldUpdate = GenerateDifferenceSql(sqlStrs);
            //执行数据库脚本
            var excuteUpdate = ExcuteSql(sqlStrs);

            // Both steps have already run by this point, so a failed schema step does not stop the
            // script step; either failure makes the repair report false.
            var updateSuccessed = tableFieldUpdate && excuteUpdate;

            return updateSuccessed;

        }
        #endregion Public Method
    }
}
