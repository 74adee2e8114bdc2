// Stand-in for ActiveReports 9 export filters and rendering extensions (Excel, Word, PDF, RTF): their settings; producing files is not part of the stand-in.
using System;
using System.Collections.Specialized;
using GrapeCity.ActiveReports.Document;
using GrapeCity.ActiveReports.Extensibility.Rendering;

namespace GrapeCity.ActiveReports.Export.Excel.Page
{
    public enum FileFormat
    {
        Xls,
        Xlsx
    }

    public class ExcelRenderingExtension : IRenderingExtension
    {
    }

    public class ExcelRenderingExtensionSettings
    {
        public FileFormat FileFormat { get; set; }

        public bool MultiSheet { get; set; }

        /// <summary>The settings as the name/value pairs a rendering call takes.</summary>
        public NameValueCollection GetSettings()
        {
            return new NameValueCollection
            {
                { "FileFormat", FileFormat.ToString() },
                { "MultiSheet", MultiSheet.ToString() }
            };
        }
    }
}

namespace GrapeCity.ActiveReports.Export.Word.Page
{
    public class WordRenderingExtension : IRenderingExtension
    {
    }

    /// <summary>Word rendering settings, kept as the name/value pairs a rendering call takes.</summary>
    public class Settings : NameValueCollection
    {
        public bool UseMhtOutput
        {
            get { return string.Equals(this["UseMhtOutput"], bool.TrueString, StringComparison.OrdinalIgnoreCase); }
            set { this["UseMhtOutput"] = value.ToString(); }
        }
    }
}

namespace GrapeCity.ActiveReports.Export.Pdf.Section
{
    public class PdfExport
    {
        public void Export(PageDocument document, string filePath)
        {
            throw new NotSupportedException("Exporting reports to PDF is not part of the ActiveReports stand-in.");
        }
    }
}

namespace GrapeCity.ActiveReports.Export.Word.Section
{
    public class RtfExport
    {
        public void Export(PageDocument document, string filePath)
        {
            throw new NotSupportedException("Exporting reports to RTF is not part of the ActiveReports stand-in.");
        }
    }
}
