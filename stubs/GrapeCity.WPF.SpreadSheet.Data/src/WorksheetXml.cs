// Stand-in: the sheet's own plain XML form (not the spread library's file format), written and read by the
// spread control stand-in's SaveXml/OpenXml so a template the designer saves is the one a print loads:
// name, size, cell values and tags, merged cells.
using System;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace GrapeCity.Windows.SpreadSheet.Data
{
    public partial class Worksheet
    {
        internal XElement ToXml()
        {
            var sheet = new XElement("Sheet", new XAttribute("Name", _name ?? string.Empty),
                new XAttribute("Rows", _rowCount), new XAttribute("Columns", _columnCount));
            foreach (var pair in _entries.OrderBy(p => p.Key))
            {
                if (pair.Value.Value == null && pair.Value.Tag == null)
                {
                    continue;
                }
                var cell = new XElement("Cell", new XAttribute("Row", (int)(pair.Key >> 32)), new XAttribute("Column", (int)(uint)pair.Key));
                AddObject(cell, "Value", pair.Value.Value);
                AddObject(cell, "Tag", pair.Value.Tag);
                sheet.Add(cell);
            }
            foreach (var span in _spanModel)
            {
                sheet.Add(new XElement("Span", new XAttribute("Row", span.Row), new XAttribute("Column", span.Column),
                    new XAttribute("RowCount", span.RowCount), new XAttribute("ColumnCount", span.ColumnCount)));
            }
            return sheet;
        }

        internal static Worksheet FromXml(XElement element)
        {
            var sheet = new Worksheet((string)element.Attribute("Name"));
            sheet._rowCount = (int)element.Attribute("Rows");
            sheet._columnCount = (int)element.Attribute("Columns");
            foreach (var cell in element.Elements("Cell"))
            {
                var entry = sheet.Entry((int)cell.Attribute("Row"), (int)cell.Attribute("Column"), true);
                entry.Value = ReadObject(cell.Element("Value"));
                entry.Tag = ReadObject(cell.Element("Tag"));
            }
            foreach (var span in element.Elements("Span"))
            {
                sheet._spanModel.Add(new CellRange((int)span.Attribute("Row"), (int)span.Attribute("Column"),
                    (int)span.Attribute("RowCount"), (int)span.Attribute("ColumnCount")));
            }
            return sheet;
        }

        private static void AddObject(XElement parent, string name, object value)
        {
            if (value == null || value is DBNull)
            {
                return;
            }
            parent.Add(new XElement(name, new XAttribute("Type", value.GetType().FullName),
                Convert.ToString(value is DateTime ? ((DateTime)value).ToString("o") : value, CultureInfo.InvariantCulture)));
        }

        private static object ReadObject(XElement element)
        {
            if (element == null)
            {
                return null;
            }
            var type = Type.GetType((string)element.Attribute("Type") ?? "System.String") ?? typeof(string);
            if (type == typeof(DateTime))
            {
                return DateTime.Parse(element.Value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            }
            return type == typeof(string) || !typeof(IConvertible).IsAssignableFrom(type)
                ? element.Value
                : Convert.ChangeType(element.Value, type, CultureInfo.InvariantCulture);
        }
    }
}
