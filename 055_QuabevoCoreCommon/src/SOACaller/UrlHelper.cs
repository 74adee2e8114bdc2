using System;
using System.IO;
using Quabevo.Core.Common.Helpers;

namespace Quabevo.Core.Common.SOACaller
{
    /// <summary>
    /// Local folders of the client. Every path ends with a directory separator, so a file or
    /// sub folder name can be appended directly.
    /// </summary>
    public static class UrlHelper
    {
        static UrlHelper()
        {
            DocumentPath = WithSeparator(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "Quabevo"));
            AppDataLocalPath = WithSeparator(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Quabevo"));
            QuabevoInstallPath = WithSeparator(AppDomain.CurrentDomain.BaseDirectory);
        }

        /// <summary>
        /// The user's data folder under the documents folder (QuabevoData, BIMLogs, templates).
        /// </summary>
        public static string DocumentPath { get; private set; }

        /// <summary>
        /// The client's folder under the user's local application data.
        /// </summary>
        public static string AppDataLocalPath { get; private set; }

        /// <summary>
        /// The installation folder: the running program's folder until InitPropValue reads the
        /// installed path from the client settings.
        /// </summary>
        public static string QuabevoInstallPath { get; private set; }

        /// <summary>
        /// Takes the installation folder from the loaded client settings; an empty value keeps the
        /// current one.
        /// </summary>
        public static void InitPropValue()
        {
            var info = RegistryHelper.RegistryInfo;
            if (info != null && !string.IsNullOrEmpty(info.QuabevoPath))
            {
                QuabevoInstallPath = WithSeparator(info.QuabevoPath);
            }
        }

        private static string WithSeparator(string path)
        {
            return path.EndsWith(Path.DirectorySeparatorChar.ToString()) ? path : path + Path.DirectorySeparatorChar;
        }
    }
}
