// Stand-in for GrapeCity.Windows.SpreadSheet.Data.CellRange: a block of cells; -1 as Row or Column means whole columns or whole rows.
namespace GrapeCity.Windows.SpreadSheet.Data
{
    public class CellRange
    {
        public CellRange(int row, int column, int rowCount, int columnCount)
        {
            Row = row;
            Column = column;
            RowCount = rowCount;
            ColumnCount = columnCount;
        }

        public int Row { get; private set; }

        public int Column { get; private set; }

        public int RowCount { get; private set; }

        public int ColumnCount { get; private set; }

        /// <summary>True when the block overlaps the given one; -1 counts as all rows or all columns.</summary>
        public bool Intersects(int row, int column, int rowCount, int columnCount)
        {
            return Overlaps(Row, RowCount, row, rowCount) && Overlaps(Column, ColumnCount, column, columnCount);
        }

        /// <summary>True when the block is not empty and lies inside the sheet (whole rows or columns count as inside).</summary>
        public bool IsValidRange(Worksheet worksheet)
        {
            bool rowsValid = Row < 0 || (RowCount > 0 && Row + RowCount <= worksheet.RowCount);
            bool columnsValid = Column < 0 || (ColumnCount > 0 && Column + ColumnCount <= worksheet.ColumnCount);
            return rowsValid && columnsValid && !(Row < 0 && Column < 0);
        }

        public bool Contains(CellRange range)
        {
            return range != null
                && Within(Row, RowCount, range.Row, range.RowCount)
                && Within(Column, ColumnCount, range.Column, range.ColumnCount);
        }

        private static bool Overlaps(int start, int count, int otherStart, int otherCount)
        {
            if (start < 0 || otherStart < 0)
            {
                return true;
            }

            return otherStart < start + count && start < otherStart + otherCount;
        }

        private static bool Within(int start, int count, int otherStart, int otherCount)
        {
            if (start < 0)
            {
                return true;
            }

            if (otherStart < 0)
            {
                return false;
            }

            return otherStart >= start && otherStart + otherCount <= start + count;
        }
    }
}
