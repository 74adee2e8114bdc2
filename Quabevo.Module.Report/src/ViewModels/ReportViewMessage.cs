using Microsoft.Reporting.WinForms;

namespace Quabevo.Module.Report.ViewModels
{
    /// <summary>
    /// The texts the embedded ReportViewer shows; one shared instance serves every report screen.
    /// </summary>
    internal sealed class ReportViewMessage : IReportViewerMessages
    {
        public static readonly ReportViewMessage Instance = new ReportViewMessage();

        private ReportViewMessage()
        {
        }
    }
}
