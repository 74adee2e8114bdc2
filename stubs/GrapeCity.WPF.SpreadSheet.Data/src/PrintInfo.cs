// Stand-in for the GrapeCity spread sheet's print settings (GrapeCity.Windows.SpreadSheet.Data): page set-up values kept for a sheet.
using System.Drawing.Printing;

namespace GrapeCity.Windows.SpreadSheet.Data
{
    public class PrintInfo
    {
        public PrintInfo()
        {
            Margin = new Margins();
            PaperSize = new PaperSize(PaperKind.A4);
            ZoomFactor = 1.0;
            FitPagesTall = -1;
            FitPagesWide = -1;
            FirstPageNumber = 1;
            RowStart = -1;
            RowEnd = -1;
            ColumnStart = -1;
            ColumnEnd = -1;
            ShowBorder = true;
        }

        public Margins Margin { get; set; }

        public Centering Centering { get; set; }

        public PrintPageOrientation Orientation { get; set; }

        public PaperSize PaperSize { get; set; }

        public double ZoomFactor { get; set; }

        public int FitPagesTall { get; set; }

        public int FitPagesWide { get; set; }

        public int FirstPageNumber { get; set; }

        public bool UseMax { get; set; }

        public bool BestFitRows { get; set; }

        public bool BestFitColumns { get; set; }

        public bool ShowBorder { get; set; }

        /// <summary>The print area; -1 means no limit on that side.</summary>
        public int RowStart { get; set; }

        public int RowEnd { get; set; }

        public int ColumnStart { get; set; }

        public int ColumnEnd { get; set; }
    }

    public class Margins
    {
        public int Top { get; set; }

        public int Bottom { get; set; }

        public int Left { get; set; }

        public int Right { get; set; }

        public int Header { get; set; }

        public int Footer { get; set; }
    }

    /// <summary>A paper kind and its size in hundredths of an inch (0 for kinds this stand-in does not know).</summary>
    public class PaperSize
    {
        public PaperSize(PaperKind kind)
        {
            Kind = kind;
            switch (kind)
            {
                case PaperKind.A3: Width = 1169; Height = 1654; break;
                case PaperKind.A4: Width = 827; Height = 1169; break;
                case PaperKind.A5: Width = 583; Height = 827; break;
                case PaperKind.B4: Width = 1012; Height = 1433; break;
                case PaperKind.B5: Width = 717; Height = 1012; break;
                case PaperKind.Letter: Width = 850; Height = 1100; break;
                case PaperKind.Legal: Width = 850; Height = 1400; break;
                case PaperKind.Executive: Width = 725; Height = 1050; break;
            }
        }

        public PaperKind Kind { get; private set; }

        public int Width { get; private set; }

        public int Height { get; private set; }
    }
}
