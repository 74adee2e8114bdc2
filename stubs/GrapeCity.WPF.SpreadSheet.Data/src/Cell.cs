// Stand-in for GrapeCity.Windows.SpreadSheet.Data Cell, Row and Column: views on one worksheet position whose values and styles live in the worksheet.
using System.Collections.Generic;

namespace GrapeCity.Windows.SpreadSheet.Data
{
    public class Cell : CellStyleHolder
    {
        private readonly int _row;
        private readonly int _column;

        internal Cell(Worksheet worksheet, int row, int column)
            : base(worksheet)
        {
            _row = row;
            _column = column;
        }

        public Row Row
        {
            get { return Worksheet.Rows[_row]; }
        }

        public Column Column
        {
            get { return Worksheet.Columns[_column]; }
        }

        public object Value
        {
            get { return Worksheet.GetValue(_row, _column); }
            set { Worksheet.SetValue(_row, _column, value); }
        }

        /// <summary>The value as shown: through the cell's formatter when it has one.</summary>
        public string Text
        {
            get
            {
                var value = Value;
                if (value == null)
                {
                    return string.Empty;
                }

                var formatter = Formatter;
                return formatter != null ? formatter.Format(value) : value.ToString();
            }

            set
            {
                // The string is stored as the value exactly as given, with no parsing, whereas
                // GrapeCity's sheet parses text set this way into a number or date when it reads
                // as one.
                Value = value;
            }
        }

        public int RowSpan
        {
            get
            {
                var span = Worksheet.GetSpanCell(_row, _column);
                return span != null && span.Row == _row && span.Column == _column ? span.RowCount : 1;
            }
        }

        public int ColumnSpan
        {
            get
            {
                var span = Worksheet.GetSpanCell(_row, _column);
                return span != null && span.Row == _row && span.Column == _column ? span.ColumnCount : 1;
            }
        }

        internal override StyleInfo GetOwnStyle(bool create)
        {
            return Worksheet.CellStyle(_row, _column, create);
        }

        internal override IEnumerable<StyleInfo> FallbackStyles()
        {
            yield return Worksheet.RowStyle(_row, false);
            yield return Worksheet.ColumnStyle(_column, false);
            yield return Worksheet.DefaultStyle;
        }
    }

    public class Row : CellStyleHolder
    {
        internal Row(Worksheet worksheet, int index)
            : base(worksheet)
        {
            Index = index;
        }

        public int Index { get; private set; }

        internal override StyleInfo GetOwnStyle(bool create)
        {
            return Worksheet.RowStyle(Index, create);
        }

        internal override IEnumerable<StyleInfo> FallbackStyles()
        {
            yield return Worksheet.DefaultStyle;
        }
    }

    public class Column : CellStyleHolder
    {
        internal Column(Worksheet worksheet, int index)
            : base(worksheet)
        {
            Index = index;
        }

        public int Index { get; private set; }

        internal override StyleInfo GetOwnStyle(bool create)
        {
            return Worksheet.ColumnStyle(Index, create);
        }

        internal override IEnumerable<StyleInfo> FallbackStyles()
        {
            yield return Worksheet.DefaultStyle;
        }
    }
}
