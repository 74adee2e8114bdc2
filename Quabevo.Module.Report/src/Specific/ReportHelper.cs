using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;
using Quabevo.Core.Common;
using Quabevo.Core.Common.Helpers;
using Quabevo.Core.Common.SOACaller;

namespace Quabevo.Module.Report.Specific
{
    public static class ReportHelper
    {
        public static string ReleaseTemplatePath
        {
            // Release and debug paths each keep their own cache field, filled on first read.
            get { return _templatePath ?? (_templatePath = UrlHelper.GetReleaseReportPath()); }
        }
        
        public static string DebugTemplatePath
        {
            get { return _debugTemplatePath ?? (_debugTemplatePath = UrlHelper.GetDebugReportPath()); }
        }

        private static string _templatePath;

        private static string _debugTemplatePath;

        /// <summary>
        /// Folder of the .rdlc templates: the debug folder in a debug build, else the release one.
        /// </summary>
        public static string TemplatePath
        {
#if DEBUG
            get { return DebugTemplatePath; }
#else
            get { return ReleaseTemplatePath; }
#endif
        }

        public static void SendReportError(Exception ex)
        {
            var product = "Normal";

            // Any running process whose name contains "QuabevoVM" tags the report as "VM" instead
            // of "Normal".
            var allProcs = System.Diagnostics.Process.GetProcesses();
            if (allProcs.Any(x => x.ProcessName.Contains("QuabevoVM")))
            {
                product = "VM";
            }
            // The message body joins the full exception text, the product tag and the current log
            // message, one per line.
            var info = QuabevoErrorLogInfo.New(Data.Service.LoginStoring.UserId, Data.Service.LoginStoring.MemberId,
                                               Data.Service.LoginStoring.LoginName,
                                               string.Format("CustomQuestionText:{0}\r\n{1}\r\n{2}", ex.ToString(),product, LogHelper.CurrentLogMessage),
                                               QuabevoErrorLogType.MainProgram, "", "");

            info.Request();
        }

        /// <summary>
        /// Report names kept out of deletion; matched as exact strings.
        /// </summary>
        public readonly static List<string> ReportCannotDeleted = new List<string>()
        {
            "SupplyProdAggregate", "SupplyProdDetail", "PurchaseProdAggregate", "PurchaseProdDetail",
            "SupplyProdJournalAccount", "PurchaseProdJournalAccount", "SupplierReturnedDetail", "ProductOrderJournalAccount",
            "WarehouseProdAggregate", "WarehouseProdDetail", "WarehouseProdJournalAccount", "PaymentrecordAggregate",
            "ProjectAggregate", "ProjectProdDetail"
        };
    }
}
