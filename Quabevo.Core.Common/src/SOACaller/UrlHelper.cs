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
            MyDocumentPath = WithSeparator(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments));
            DesktopPath = WithSeparator(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory));
        }

        /// <summary>
        /// The user's documents folder itself.
        /// </summary>
        public static string MyDocumentPath { get; private set; }

        /// <summary>
        /// The user's desktop folder.
        /// </summary>
        public static string DesktopPath { get; private set; }

        /// <summary>
        /// Where a report export is saved when the chosen path fails: the desktop.
        /// </summary>
        public static string GetReportToExcelTempPath()
        {
            return DesktopPath;
        }

        /// <summary>
        /// The page the web views show without a connection, relative to the installation folder.
        /// </summary>
        public const string OfflineURL = "Offline.html";

        /// <summary>
        /// The mail server of the error reports, as configured (MailHost in SiteSetting.xml).
        /// </summary>
        public static string MailHost
        {
            get { return QuabevoWebApiUrl.MailHost; }
        }

        /// <summary>
        /// The password of the error reports' mail account, as configured (MailPassword in SiteSetting.xml).
        /// </summary>
        public static string MailPassword
        {
            get { return QuabevoWebApiUrl.MailPassword; }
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
        /// The temp folder under the data folder for attachment copies and downloads; it is
        /// created when missing, since callers write into it directly.
        /// </summary>
        public static string TempDocumentPath
        {
            get
            {
                var path = WithSeparator(Path.Combine(DocumentPath, "Temp"));
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// A new unique name for a temp file or folder.
        /// </summary>
        public static string GetGuid()
        {
            return Guid.NewGuid().ToString();
        }

        /// <summary>
        /// The root of the stored bill attachments (a folder per bill number below it), in the
        /// data folder that AttachmentInfo re-roots old paths onto; no trailing separator.
        /// </summary>
        public static string GetAttachmentPath()
        {
            return Path.Combine(DocumentPath, "QuabevoData", "Attachment");
        }

        /// <summary>
        /// The folder of a module's print templates (e.g. "PurchaseOrderBill"), under the data folder beside
        /// the Excel templates.
        /// </summary>
        public static string GetTemplatepath(string moduleName)
        {
            return WithSeparator(Path.Combine(DocumentPath, "QuabevoData", "PrintTemplate", moduleName));
        }

        /// <summary>
        /// The file of the saved page setup that every print template shares; its folder is created when
        /// missing, since callers write the file directly.
        /// </summary>
        public static string GetPrintConfigPath()
        {
            var folder = Path.Combine(DocumentPath, "QuabevoData");
            Directory.CreateDirectory(folder);
            return Path.Combine(folder, "PrintConfig.xml");
        }

        /// <summary>
        /// The folder of the downloaded report libraries and templates (a sub folder per report), under the data folder.
        /// </summary>
        public static string GetReleaseReportPath()
        {
            return WithSeparator(Path.Combine(DocumentPath, "QuabevoData", "Report"));
        }

        /// <summary>
        /// The report folder that a debug build reads, beside the release one.
        /// </summary>
        public static string GetDebugReportPath()
        {
            return WithSeparator(Path.Combine(DocumentPath, "QuabevoData", "DebugReport"));
        }

        /// <summary>
        /// A downloaded report's library in its folder: Quabevo.View.Report.&lt;language name&gt;.dll, or
        /// Quabevo.Module.Report.&lt;entitle&gt;.dll for the older report module, which passes no language name.
        /// </summary>
        public static string GetReleaseReportAssemblyPath(string entitle, string entitleLanguageName = null)
        {
            return Path.Combine(GetReleaseReportPath() + entitle, (entitleLanguageName == null ? "Quabevo.Module.Report." + entitle : "Quabevo.View.Report." + entitleLanguageName) + ".dll");
        }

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
