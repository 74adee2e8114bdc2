/*
 * Appends one line per call to a local file named "RRL" under the application's local data path,
 * recording when a type was logged and which type it was. Each line holds the current time and the
 * type's name, separated by a semicolon.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using Quabevo.Core.Common.SOACaller;

namespace Quabevo.View.Report.Specific
{
    class ReportRecentlyLogHelper
    {
        #region Members

        private static readonly string _filePath = Path.Combine(UrlHelper.AppDataLocalPath, "RRL");

        #endregion


        #region Functions

        public static string FilePath { get { return _filePath; } }

            /// <summary>
        /// 写入本地消息日志
        /// </summary>
        /// <param name="type"></param>
        public static void WriteRecentlyLog(Type type)
        {
            if (type == null) return;
            string typeName = type.AssemblyQualifiedName;
            string content = string.Format("{0};{1}", DateTime.Now,
                typeName.Substring(0, typeName.IndexOf("Version") - 2));
            if (!File.Exists(_filePath))
            {
                using (StreamWriter writer = File.CreateText(_filePath))
                {
                    writer.WriteLine(content);
                    writer.Flush();
                    writer.Close();
                }
            }
            else
            {
                // An existing file is read in full, extended and rewritten on every call.
                List<string> list = File.ReadLines(_filePath).ToList();
                list.Add(content);
                File.WriteAllLines(_filePath, list);
            }
        }

        #endregion

    }
}
