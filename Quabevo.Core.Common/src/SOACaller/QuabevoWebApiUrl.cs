using System;
using System.IO;

namespace Quabevo.Core.Common.SOACaller
{
    /// <summary>
    /// Service addresses of the client, read from SiteSetting.xml beside the program (or the file
    /// named by the QUABEVO_SITE_SETTING environment variable). Without that file SiteSetting's
    /// own defaults apply. Loaded on first use; Init reads the file again.
    /// </summary>
    public static class QuabevoWebApiUrl
    {
        public const string SiteSettingVariable = "QUABEVO_SITE_SETTING";

        static QuabevoWebApiUrl()
        {
            Init();
        }

        /// <summary>
        /// The SOA web service as configured.
        /// </summary>
        public static string SoaUri { get; private set; }

        /// <summary>
        /// Base of the SOA client requests, without trailing slash; request paths start with '/'.
        /// </summary>
        public static string SoaClientV2 { get; private set; }

        /// <summary>
        /// Base of the client (Aclt) service, ending with '/'.
        /// </summary>
        public static string AcltUri { get; private set; }

        /// <summary>
        /// Base of the trade service, ending with '/'.
        /// </summary>
        public static string TradeHostSite { get; private set; }

        /// <summary>
        /// Base of the trade VO service, ending with '/'.
        /// </summary>
        public static string TradeVOHostSite { get; private set; }

        /// <summary>
        /// Base of the inquiry service, ending with '/'.
        /// </summary>
        public static string InquireUri { get; private set; }

        /// <summary>
        /// The application server as configured, without trailing slash.
        /// </summary>
        public static string AppServerOnly { get; private set; }

        /// <summary>
        /// The PC client's interface of the application server (AppServerOnly + "/pc/v1"); request
        /// paths start with '/'.
        /// </summary>
        public static string AppServer { get; private set; }

        /// <summary>
        /// The key shared with the services (CoFuncHelper.SOAPrivateKey); empty when not set.
        /// </summary>
        internal static string SoaPrivateKey { get; private set; }

        /// <summary>
        /// The mail (SMTP) server of the error reports.
        /// </summary>
        public static string MailHost { get; private set; }

        /// <summary>
        /// The password of the error reports' mail account; empty when not set.
        /// </summary>
        internal static string MailPassword { get; private set; }

        public static void Init()
        {
            var file = Environment.GetEnvironmentVariable(SiteSettingVariable);
            if (string.IsNullOrEmpty(file))
            {
                file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SiteSetting.xml");
            }
            var setting = SiteSetting.LoadData(file);

            SoaUri = setting.SoaUri;
            SoaClientV2 = setting.SoaUri.TrimEnd('/');
            AcltUri = setting.AcltUri.TrimEnd('/') + "/";
            TradeHostSite = setting.TradeHostSite.TrimEnd('/') + "/";
            TradeVOHostSite = setting.TradeVOHostSite.TrimEnd('/') + "/";
            InquireUri = setting.InquireUri.TrimEnd('/') + "/";
            AppServerOnly = setting.AppServerUri.TrimEnd('/');
            AppServer = AppServerOnly + "/pc/v1";
            SoaPrivateKey = setting.SoaPrivateKey ?? string.Empty;
            MailHost = setting.MailHost;
            MailPassword = setting.MailPassword ?? string.Empty;
        }
    }
}
