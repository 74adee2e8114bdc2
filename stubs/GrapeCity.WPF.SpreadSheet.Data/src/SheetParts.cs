// Stand-in for smaller GrapeCity spread sheet model types (GrapeCity.Windows.SpreadSheet.Data): borders, validators, tables, viewports, custom names, workbook.
using System.Windows.Media;
using GrapeCity.CalcEngine.Expressions;

namespace GrapeCity.Windows.SpreadSheet.Data
{
    public class BorderLine
    {
        public BorderLine(Color color, BorderLineStyle style)
        {
            Color = color;
            Style = style;
        }

        public BorderLine(string themeColor, BorderLineStyle style)
        {
            ThemeColor = themeColor;
            Style = style;
        }

        public Color Color { get; private set; }

        public string ThemeColor { get; private set; }

        public BorderLineStyle Style { get; private set; }

        public BorderLine Clone()
        {
            return (BorderLine)MemberwiseClone();
        }
    }

    public class DataValidator
    {
    }

    public class SheetTable
    {
        public CellRange Range { get; set; }
    }

    public class ViewportInfo
    {
        public int ActiveRowViewport { get; set; }

        public int ActiveColumnViewport { get; set; }
    }

    /// <summary>A custom name and the reference it stands for.</summary>
    public class NameInfo
    {
        public NameInfo(string name, CalcExpression expression)
        {
            Name = name;
            Expression = expression;
        }

        public string Name { get; private set; }

        public CalcExpression Expression { get; private set; }
    }

    public class Workbook
    {
        public StyleInfoCollection NamedStyles { get; set; }

        /// <summary>No sheet holds tables here, so a named table is never found.</summary>
        public SheetTable FindTable(string tableName, out Worksheet worksheet)
        {
            worksheet = null;
            return null;
        }
    }
}
