// Stand-in for the GrapeCity spread sheet's floating objects (GrapeCity.Windows.SpreadSheet.Data): pictures and charts placed on a sheet; draws nothing.
using System;

namespace GrapeCity.Windows.SpreadSheet.Data
{
    public abstract class FloatingObject
    {
        public string Name { get; set; }

        public bool IsSelected { get; set; }
    }

    public class Picture : FloatingObject
    {
        internal Picture(string name, Uri source, int row, int column, double width, double height)
        {
            Name = name;
            Source = source;
            Row = row;
            Column = column;
            Width = width;
            Height = height;
        }

        public Uri Source { get; private set; }

        public int Row { get; private set; }

        public int Column { get; private set; }

        public double Width { get; private set; }

        public double Height { get; private set; }
    }

    public abstract class SpreadChartBase : FloatingObject
    {
    }

    /// <summary>
    /// Empty in this stub: no series, axes or data, all of which the library's chart class carries.
    /// </summary>
    public class SpreadChart : SpreadChartBase
    {
    }

    public class SpreadSurfaceChart : SpreadChartBase
    {
    }
}
