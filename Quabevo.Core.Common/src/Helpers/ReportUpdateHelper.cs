/*
 * Keeps and rebuilds the rows of the SQLite Report table around an upgrade, with all database
 * access going through SqliteHelper. The static ds carries a backup between calls.
 * BackupReportRecord or PreClearReportRecord fills it, RecoverReportRecord empties Report and
 * writes the backup back, and ReleaseDataSet drops it. UpdateReportRecord works separately: it
 * rebuilds Report from a fixed code-to-name map and rewrites EquivalentReport from that table's
 * own current rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using Quabevo.Core.Common.SOACaller;

namespace Quabevo.Core.Common.Helpers
{
    /// <summary>
    /// 报表升级操作替代类，包括报表升级操作前，清除报表表Report； 然后升级完成后，执行更新操作。
    /// </summary>
    public class ReportUpdateHelper
    {

        /// <summary>
        /// 备份Report
        /// </summary>
        public static DataSet ds = null;
        
        /// <summary>
        /// 清除Report之前先备份
        /// </summary>
        public static void BackupReportRecord()
        {
            // 表不存在，就直接返回空
            if (!CheckTableExists("Report"))
            {
                // When the table is missing, ds is not reset and keeps any earlier backup.
                return;
            }
            // 表存在，则先备份数据
            var sqlReport = "Select * from Report ";
            // Replaces any earlier backup with the current rows.
            ds = SqliteHelper.Query(sqlReport);

        }
        
        /// <summary>
        /// 判断数据表是否存在
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <returns>存在返回true，不存在返回false</returns>
        public static bool CheckTableExists(string tableName)
        {
            // Single quotes are doubled and null becomes empty text, so a name like O'X is queried
            // as 'O''X' and a null name matches no table.
            DataSet ds = SqliteHelper.Query(string.Format("select count(*) from sqlite_master where type='table' and name='{0}'", (tableName ?? string.Empty).Replace("'", "''")));
            // The count is compared as text with "1", so any other count or value gives false.
            return (ds.Tables[0].Rows[0][0].ToString() == "1");
        }

        /// <summary>
        /// 判断Report中记录是否<=14的时候，即没有插入数据库目前通用的14条记录的时候
        /// 这个时候，我们认为我们需要备份Report表，然后清除表，然后升级
        /// </summary>
        /// <returns></returns>
        public static bool PreClearReportRecord()
        {
            // Returns false and leaves ds unchanged when Report does not exist.
            if (!CheckTableExists("Report")) return false;
            // 表存在，则先备份数据
            var sqlReport = "Select * from Report ";
            // This query also serves as the backup, so ds holds the rows even when the method
            // returns false.
            ds = SqliteHelper.Query(sqlReport);
            if (ds == null) return false;
            if (ds.Tables.Count > 0)
            {
                // Example: 13 rows gives true; 14 or more gives false; an empty table gives true.
                if (ds.Tables[0].Rows.Count < 14) return true;
            }
                                
            return false;
        }
        /// <summary>
        /// 将DataSet对象ds设置为null值，并且默认情况下，可以设置为GC垃圾收集
        /// </summary>
        /// <param name="IsGCCollect">是否执行GC方法</param>
        public static void ReleaseDataSet(bool IsGCCollect = false)
        {
            // Dropping the reference is the only way the backup is cleared; RecoverReportRecord
            // does not do it.
            ds = null;
            if (IsGCCollect)
            {
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }
        /// <summary>
        /// 将备份好的数据加回Report里
        /// </summary>
        public static void RecoverReportRecord()
        {
            // With no backup, Report is left as it is.
            if (ds == null) return;
            var sql = new List<string>();
            string sqlDelete = "delete from Report";
            sql.Add(sqlDelete);
            // The delete runs first, so a backup with zero rows leaves Report empty.
            SqliteHelper.Update(sql);
            // 插入备份的数据
            var sqlReport = "Select * from Report";
            if (ds.Tables[0].Rows.Count > 0)
            {
                var dt = ds.Tables[0];

                // 获取插入数据集
                var dsInsert = SqliteHelper.QueryForInsert(sqlReport);
                // The table from QueryForInsert supplies the schema. Values are copied by column
                // name, so every backup column must exist in it, or the DataRow indexer throws
                // ArgumentException. Columns found only in the new table keep their default
                // values.
                foreach (DataRow dr in dt.Rows)
                {
                    DataRow drInsert = dsInsert.Tables[0].NewRow();
                    foreach (DataColumn dc in dt.Columns)
                    {
                        drInsert[dc.ColumnName] = dr[dc.ColumnName];
                    }
                    dsInsert.Tables[0].Rows.Add(drInsert);
                }
                // One dataset update writes all the copied rows; ds still holds the backup
                // afterwards.
                SqliteHelper.UpdateDataSet(dsInsert);              
                dsInsert = null;
            }
        }

        /// <summary>
        /// 升级完成后更新基础报表表Report和对应的文件名变化表EquivalentReport
        /// </summary>
        public static void UpdateReportRecord(List<string> reportFileList)
        {

            // 先获取EquivalentReport表的记录
            var sqlEqualReport = "Select EquivalentReportFile,LastReportFile from EquivalentReport";
            // This local ds hides the static backup, which this method never touches.
            var ds = SqliteHelper.Query(sqlEqualReport);
            var dicEqualReport = new Dictionary<string, string>();
            if (ds.Tables.Count > 0)
            {
                var dt = ds.Tables[0] ;
                if (dt != null)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        // Keyed by LastReportFile: a repeated LastReportFile makes Dictionary.Add
                        // throw before Report is deleted.
                        dicEqualReport.Add(dr["LastReportFile"].ToString(), dr["EquivalentReportFile"].ToString().Length == 0 ? "" : dr["EquivalentReportFile"].ToString());
                    }
                }
            }

            // 然后增加到Report表中
            var sqlUpdate = new List<string>();
            string sqlDelete = "delete from Report";
            sqlUpdate.Add(sqlDelete);
            // Report is emptied before the inserts below, so every existing row, including any not
            // in the map, is removed.
            SqliteHelper.Update(sqlUpdate);
            // Only codes listed here get a Report row, with the paired display name.
            var dicLongAndShortName = new Dictionary<string, string>
                                          {
                                              {"1","成本--角色成本表"},
                                              { "2","成本--户型橱柜表(橱柜一体报表)"},
                                              { "3","成本--组合成本排序表"},
                                              { "4","成本--成本统计大表"},
                                              { "5","成本--售价统计表"},
                                              { "6","成本--组合成本汇总表"},
                                              { "7","成本--组合成本汇总表(带基础材料)"},
                                              { "8","设计配置--设计配置表"},
                                              { "9","设计配置--组合报表"},
                                              { "10","设计配置--配置信息表"},
                                              { "11","设计配置--灯光配置表"},
                                              { "12","设计配置--图库使用明细"},
                                              { "13","设计配置--标准户型报表"},
                                              { "14","设计配置--智能设计报表"},
                                              { "16","报价协作--产品清单统计"},
                                              { "18","报价协作--收费项明细表(含人工费)"},
                                              { "20","报价协作--成本价统计"},
                                              { "21","报价协作--材料成本表"},
                                              { "22","报价协作--多方案产品清单"},
                                              { "23","报价协作--售价数据对比分析表"},
                                              { "24","报价协作--平面打印图导出报表"},
                                              { "25","报价协作--原橱柜明细表"},
                                              { "26","报价协作--洁具独立表"},
                                              { "27","报价协作--材料分摊表"},
                                              { "30","报价协作--部品需求计划统计表"},
                                              { "31","报价协作--部品需求计划统计表(按品牌类)"},
                                              { "32","报价协作--半定制产品统计明细"},
                                };

            // Example: a list of "1", "15" and "16" gives two inserts, because 15 has no entry; a
            // repeated code gives repeated inserts. A null list throws ArgumentNullException after
            // Report has already been emptied.
            var lstTemp = reportFileList.Where(p => dicLongAndShortName.ContainsKey(p)).Select(p => 
                                                        string.Format("INSERT INTO Report (ReportFile,DisplayName) VALUES('{0}','{1}')",
                p, dicLongAndShortName[p])).ToList();
            SqliteHelper.Update(lstTemp);

            // 将EquivalentReport恢复到里面去
            var lstReportEqual = new List<string>();
            lstReportEqual.Add("delete from EquivalentReport");
            // EquivalentReport is emptied and refilled from the dictionary with quotes doubled, so
            // it ends with one row per distinct LastReportFile.
            lstReportEqual.AddRange(dicEqualReport.Select(p => string.Format("INSERT INTO EquivalentReport (EquivalentReportFile,LastReportFile) VALUES( '{0}', '{1}')", p.Value.Replace("'", "''"), p.Key.Replace("'", "''"))));
            SqliteHelper.Update(lstReportEqual);           
        }


    }
}
