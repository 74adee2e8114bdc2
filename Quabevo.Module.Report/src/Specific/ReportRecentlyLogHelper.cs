/*
 * Logs each non-null report type passed in as one line of a text file named RRL under the local
 * app-data folder. It creates the file when it is absent; otherwise it rewrites the file with the
 * new line appended.
 */
using System.IO;
using System.Linq;
using Quabevo.Core.Common.Helpers;
using Quabevo.Core.Common.SOACaller;
using System;

namespace Quabevo.Module.Report.Specific
{
    class ReportRecentlyLogHelper
    {
        private static readonly string _filePath = UrlHelper.AppDataLocalPath + "RRL";
        public static string FilePath
        {
            get { return _filePath; }
        }
        public static void WriteRecentlyLog(Type type)
        {
            if(type == null) return;
            var fullName = type.AssemblyQualifiedName;
            var log = string.Format("{0};{1}", DateTime.Now, fullName.Substring(0, fullName.IndexOf("Version")-2));
            
            if (!File.Exists(_filePath))
            {
                var sw = File.CreateText(_filePath);
                sw.WriteLine(log);
                sw.Flush();
                sw.Close();
            }
            else
            {
                var list = File.ReadLines(_filePath).ToList();
                list.Add(log);
                File.WriteAllLines(_filePath, list);
            }
        }
    }
}
