/*
 * Saves and restores per-grid column settings (visibility, display order and width) in three
 * binary files under UrlHelper.DocumentPath. The static constructor loads each file into a shared
 * static dictionary keyed by grid name, a plus sign and column name, but loads nothing inside the
 * designer. A missing or unreadable file leaves its dictionary null. Each Save method refreshes
 * the given grid's entries from its live columns, keeps other grids' entries, and rewrites the
 * whole file. Every file holds an Int32 count followed by that many key and value pairs in
 * BinaryWriter format.
 */
namespace Quabevo.Core.WPF.Infrastructure.Helpers
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Windows;
    using Quabevo.Core.WPF.Infrastructure;
    using Quabevo.Core.WPF.Common;
    using Quabevo.Core.Common.SOACaller;
    using Microsoft.Windows.Controls;

    /// <summary>
    /// 列辅助对象
    /// </summary>
    public class DataGridColumnHelper
    {
        /// <summary>
        /// 列是否可见配置
        /// </summary>
        private static Dictionary<string, bool> _colVisibilityDictionary;

        /// <summary>
        /// 列索引配置
        /// </summary>
        private static Dictionary<string, int> _colIndexDictionary;

        /// <summary>
        /// 列宽度配置
        /// </summary>
        private static Dictionary<string, double> _colWidthDictionary;

        static DataGridColumnHelper()
        {
            // In a designer, the default value of IsInDesignModeProperty's metadata reads true.
            // There no file or UrlHelper access happens, and all three dictionaries stay null.
            if ((bool)DesignerProperties.IsInDesignModeProperty.GetMetadata(typeof(DependencyObject)).DefaultValue)
            {
                return;
            }
            // The three loads are independent, so a failed read leaves only its own dictionary
            // null.
            ReadVisibilityData();
            ReadIndexData();
            ReadWidthData();
        }
        /// <summary>
        /// 列是否可见配置
        /// </summary>
        public static Dictionary<string, bool> ColVisibilityDictionary
        {
            get
            {
                return _colVisibilityDictionary;
            }
            set
            {
                _colVisibilityDictionary = value;
            }
        }

        /// <summary>
        /// 列索引配置
        /// </summary>
        public static Dictionary<string, int> ColIndexDictionary
        {
            get
            {
                return _colIndexDictionary;
            }
            set
            {
                _colIndexDictionary = value;
            }
        }

        /// <summary>
        /// 列宽度配置
        /// </summary>
        public static Dictionary<string, double> ColWidthDictionary
        {
            get
            {
                return _colWidthDictionary;
            }
            set
            {
                _colWidthDictionary = value;
            }
        }

        /// <summary>
        /// 输出目录
        /// </summary>
        private static string OutPutDirectory
        {
            get
            {
                // Read on every access, so each load and save uses UrlHelper.DocumentPath's
                // current value.
                return UrlHelper.DocumentPath;
            }
        }

        /// <summary>
        /// 从流中读取配置字典
        /// </summary>
        /// <typeparam name="TValue"></typeparam>
        /// <param name="stream"></param>
        /// <param name="readValue"></param>
        /// <returns></returns>
        private static Dictionary<string, TValue> ReadDictionary<TValue>(Stream stream, Func<BinaryReader, TValue> readValue)
        {
            BinaryReader reader = new BinaryReader(stream);
            // Each entry is a length-prefixed string key followed by a value read by readValue. A
            // negative count yields null, a count of 0 an empty dictionary, and too few bytes an
            // EndOfStreamException for the caller.
            int count = reader.ReadInt32();
            if (count < 0)
            {
                return null;
            }

            Dictionary<string, TValue> dictionary = new Dictionary<string, TValue>();
            for (int i = 0; i < count; i++)
            {
                string key = reader.ReadString();
                // Indexer assignment lets a repeated key overwrite the earlier value instead of
                // throwing.
                dictionary[key] = readValue(reader);
            }
            return dictionary;
        }

        /// <summary>
        /// 将配置字典写入流
        /// </summary>
        /// <typeparam name="TValue"></typeparam>
        /// <param name="stream"></param>
        /// <param name="dictionary"></param>
        /// <param name="writeValue"></param>
        private static void WriteDictionary<TValue>(Stream stream, Dictionary<string, TValue> dictionary, Action<BinaryWriter, TValue> writeValue)
        {
            BinaryWriter writer = new BinaryWriter(stream);
            // Writes the layout ReadDictionary expects. The value delegate must write the type the
            // matching reader reads, for example a bool paired with ReadBoolean.
            writer.Write(dictionary.Count);
            foreach (KeyValuePair<string, TValue> pair in dictionary)
            {
                writer.Write(pair.Key);
                writeValue(writer, pair.Value);
            }
            // Pushes the written bytes into the stream before the caller's using block closes it.
            writer.Flush();
        }

        /// <summary>
        /// 列是否可见配置
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, bool> GetColVisibilityDictionary()
        {
            if ((bool)DesignerProperties.IsInDesignModeProperty.GetMetadata(typeof(DependencyObject)).DefaultValue)
            {
                return null;
            }
            string path = Path.Combine(OutPutDirectory, "ColumnVisibilityConfig.bin");
            try
            {
                using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
                {
                    return ReadDictionary(fs, reader => reader.ReadBoolean());
                }
            }
            catch (System.Exception)
            {
                // Any exception, such as a missing or truncated file, comes back as null, the same
                // result as a negative count.
                return null;
            }
        }

        /// <summary>
        /// 列索引配置
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, int> GetColIndexDictionary()
        {
            if ((bool)DesignerProperties.IsInDesignModeProperty.GetMetadata(typeof(DependencyObject)).DefaultValue)
            {
                return null;
            }
            string path = Path.Combine(OutPutDirectory, "ColumnIndexConfig.bin");
            try
            {
                using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
                {
                    return ReadDictionary(fs, reader => reader.ReadInt32());
                }
            }
            catch (System.Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 列宽度配置
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, double> GetColWidthDictionary()
        {
            if ((bool)DesignerProperties.IsInDesignModeProperty.GetMetadata(typeof(DependencyObject)).DefaultValue)
            {
                return null;
            }
            string path = Path.Combine(OutPutDirectory, "ColumnWidthConfig.bin");
            try
            {
                using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
                {
                    return ReadDictionary(fs, reader => reader.ReadDouble());
                }
            }
            catch (System.Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 读取列是否显示配置
        /// </summary>
        public static void ReadVisibilityData()
        {
            // Replaces the dictionary with a fresh read of the file, dropping unsaved entries. A
            // failed read sets it to null.
            ColVisibilityDictionary = GetColVisibilityDictionary();
        }

        /// <summary>
        /// 读取列索引配置
        /// </summary>
        public static void ReadIndexData()
        {
            ColIndexDictionary = GetColIndexDictionary();
        }

        /// <summary>
        /// 读取列宽度配置
        /// </summary>
        public static void ReadWidthData()
        {
            ColWidthDictionary = GetColWidthDictionary();
        }


        /// <summary>
        /// 对于字典列是否可见配置
        /// </summary>
        /// <param name="strKey"></param>
        /// <param name="dataGridMain"></param>
        private static void AddVisibilityKey(string strKey, DataGrid dataGridMain)
        {
            // Keys have the form grid name, plus sign, column name. The second plus-separated part
            // names the column looked up with FindName in the grid's name scope.
            string[] keys = strKey.Split('+');
            if (keys.Length < 2)
            {
                return;
            }

            DataGridColumn column = dataGridMain.FindName(keys[1]) as DataGridColumn;
            // Columns FindName cannot resolve are skipped, so any stored entry for that key keeps
            // its old value.
            if (column == null)
            {
                return;
            }

            if (_colVisibilityDictionary.ContainsKey(strKey))
            {
                // Stores true only for Visible, so Hidden and Collapsed both store false.
                _colVisibilityDictionary[strKey] = column.Visibility == Visibility.Visible;
            }
            else
            {
                _colVisibilityDictionary.Add(strKey, column.Visibility == Visibility.Visible);
            }
        }

        /// <summary>
        /// 对于字典列索引配置
        /// </summary>
        /// <param name="strKey"></param>
        /// <param name="dataGridMain"></param>
        private static void AddIndexKey(string strKey, DataGrid dataGridMain)
        {
            string[] keys = strKey.Split('+');
            if (keys.Length < 2)
            {
                return;
            }

            DataGridColumn column = dataGridMain.FindName(keys[1]) as DataGridColumn;
            if (column == null)
            {
                return;
            }

            if (_colIndexDictionary.ContainsKey(strKey))
            {
                // DisplayIndex records the column's current on-screen position, which changes when
                // the user reorders columns.
                _colIndexDictionary[strKey] = column.DisplayIndex;
            }
            else
            {
                _colIndexDictionary.Add(strKey, column.DisplayIndex);
            }
        }

        /// <summary>
        /// 对于字典列宽度配置
        /// </summary>
        /// <param name="strKey"></param>
        /// <param name="dataGridMain"></param>
        private static void AddWidthKey(string strKey, DataGrid dataGridMain)
        {
            string[] keys = strKey.Split('+');
            if (keys.Length < 2)
            {
                return;
            }

            DataGridColumn column = dataGridMain.FindName(keys[1]) as DataGridColumn;
            if (column == null)
            {
                return;
            }

            if (_colWidthDictionary.ContainsKey(strKey))
            {
                // Stores the rendered ActualWidth rather than the declared Width.
                _colWidthDictionary[strKey] = column.ActualWidth;
            }
            else
            {
                _colWidthDictionary.Add(strKey, column.ActualWidth);
            }
            
        }

        /// <summary>
        /// 保存所有配置
        /// </summary>
        /// <param name="dataGridMain"></param>
        public static void SaveAllConfig(DataGrid dataGridMain)
        {
            // Writes the three files in turn. An exception from one propagates and skips the files
            // after it.
            SaveVisilibityConfig(dataGridMain);
            SaveIndexConfig(dataGridMain);
            SaveWidthConfig(dataGridMain);
        }

        /// <summary>
        /// 保存列是否显示配置
        /// </summary>
        /// <param name="dataGridMain"></param>
        public static void SaveVisilibityConfig(DataGrid dataGridMain)
        {
            // Creates the dictionary when the start-up load gave null, so the first save starts a
            // new file.
            if (_colVisibilityDictionary == null)
            {
                _colVisibilityDictionary = new Dictionary<string, bool>();
            }

            foreach (DataGridColumn column in dataGridMain.Columns)
            {
                // Example: a grid named OrderGrid with a column named Price gives the key
                // OrderGrid+Price.
                string key = dataGridMain.Name + "+" + column.ColumnName;

                DataGridColumnHelper.AddVisibilityKey(key, dataGridMain);
            }

            string path = Path.Combine(OutPutDirectory, "ColumnVisibilityConfig.bin");
            // FileMode.Create truncates the file, and the whole dictionary is written, including
            // entries for other grids loaded earlier. I/O exceptions are not caught here.
            using (FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                WriteDictionary(fs, _colVisibilityDictionary, (writer, value) => writer.Write(value));
            }
        }

        /// <summary>
        /// 保存列索引配置
        /// </summary>
        /// <param name="dataGridMain"></param>
        public static void SaveIndexConfig(DataGrid dataGridMain)
        {
            // Same lazy creation as for visibility, for the case where the index file could not be
            // read at start-up.
            if (_colIndexDictionary == null)
            {
                _colIndexDictionary = new Dictionary<string, int>();
            }

            foreach (DataGridColumn column in dataGridMain.Columns)
            {
                string key = dataGridMain.Name + "+" + column.ColumnName;

                DataGridColumnHelper.AddIndexKey(key, dataGridMain);
            }

            string path = Path.Combine(OutPutDirectory, "ColumnIndexConfig.bin");
            // Rewrites the whole index file, other grids' positions included. Exceptions reach the
            // caller.
            using (FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                WriteDictionary(fs, _colIndexDictionary, (writer, value) => writer.Write(value));
            }
        }

        /// <summary>
        /// 保存列宽度配置
        /// </summary>
        /// <param name="dataGridMain"></param>
        public static void SaveWidthConfig(DataGrid dataGridMain)
        {
            // Same lazy creation, for the case where the width file could not be read at start-up.
            if (_colWidthDictionary == null)
            {
                _colWidthDictionary = new Dictionary<string, double>();
            }

            foreach (DataGridColumn column in dataGridMain.Columns)
            {
                string key = dataGridMain.Name + "+" + column.ColumnName;

                DataGridColumnHelper.AddWidthKey(key, dataGridMain);
            }

            string path = Path.Combine(OutPutDirectory, "ColumnWidthConfig.bin");
            // Rewrites the whole width file, keeping entries of grids other than dataGridMain.
            using (FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                WriteDictionary(fs, _colWidthDictionary, (writer, value) => writer.Write(value));
            }
        }
    }
}
