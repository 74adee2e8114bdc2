// Stand-in for Microsoft.Reporting.WinForms.ReportViewer (Microsoft.ReportViewer.WinForms): keeps the report set-up it is given; renders nothing.
using System;
using System.Windows.Forms;

namespace Microsoft.Reporting.WinForms
{
    public enum DisplayMode
    {
        Normal,
        PrintLayout
    }

    public enum ZoomMode
    {
        FullPage,
        PageWidth,
        Percent
    }

    /// <summary>Texts the viewer shows; the callers set an implementation and read none of it.</summary>
    public interface IReportViewerMessages
    {
    }

    public class ReportViewer : UserControl
    {
        private readonly LocalReport _localReport = new LocalReport();

        public LocalReport LocalReport
        {
            get { return _localReport; }
        }

        public IReportViewerMessages Messages { get; set; }

        public DisplayMode DisplayMode { get; private set; }

        public ZoomMode ZoomMode { get; set; }

        public int ZoomPercent { get; set; } = 100;

        public void SetDisplayMode(DisplayMode mode)
        {
            DisplayMode = mode;
        }

        public void RefreshReport()
        {
            Invalidate();
        }
    }
}
