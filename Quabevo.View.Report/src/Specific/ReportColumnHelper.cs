/*
 * Stores per-report column visibility flags in one binary file shared by all reports. The file
 * holds an Int32 count, followed by that many length-prefixed key strings, each with a bool.
 * Saving re-reads the file, merges one report's entries under report+column keys and rewrites the
 * whole file, so the entries of other reports survive.
 */
namespace Quabevo.View.Report.Specific
{
    using System.Collections.Generic;
    using System.IO;
    using Quabevo.Core.Common.SOACaller;

    /// <summary>
    /// 报表列显示配置：键为“报表名+列名”，与表格列配置同一文件格式，存于用户数据目录
    /// </summary>
    public static class ReportColumnHelper
    {
        private const string FileName = "ReportColumnVisibilityConfig.bin";

        private static string FilePath
        {
            get { return Path.Combine(UrlHelper.DocumentPath, FileName); }
        }

        /// <summary>
        /// 读取全部报表的列显示配置；文件不存在或无法读取时为 null
        /// </summary>
        public static Dictionary<string, bool> GetColVisibilityDictionary()
        {
            // Any failure, such as a missing or truncated file, returns null. A negative count
            // does too, and a repeated key keeps its last value.
            try
            {
                using (var fs = new FileStream(FilePath, FileMode.Open, FileAccess.Read))
                {
                    var reader = new BinaryReader(fs);
                    var count = reader.ReadInt32();
                    if (count < 0)
                    {
                        return null;
                    }
                    var dictionary = new Dictionary<string, bool>();
                    for (var i = 0; i < count; i++)
                    {
                        var key = reader.ReadString();
                        dictionary[key] = reader.ReadBoolean();
                    }
                    return dictionary;
                }
            }
            catch (System.Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 保存一个报表的列显示配置，其他报表的配置保持不变
        /// </summary>
        public static void SaveVisilibityConfig(Dictionary<string, bool> dictionary, string reportName)
        {
            // An unreadable file counts as empty, so its old entries are dropped on this save. For
            // example, a stored R2+Qty entry plus {Amount: false} saved for R1 gives a file of two
            // entries, R2+Qty and R1+Amount.
            var all = GetColVisibilityDictionary() ?? new Dictionary<string, bool>();
            foreach (var pair in dictionary)
            {
                all[reportName + "+" + pair.Key] = pair.Value;
            }

            // FileMode.Create truncates the old file. Write errors are not caught here and reach
            // the caller.
            using (var fs = new FileStream(FilePath, FileMode.Create, FileAccess.Write))
            {
                var writer = new BinaryWriter(fs);
                writer.Write(all.Count);
                foreach (var pair in all)
                {
                    writer.Write(pair.Key);
                    writer.Write(pair.Value);
                }
                writer.Flush();
            }
        }
    }
}
