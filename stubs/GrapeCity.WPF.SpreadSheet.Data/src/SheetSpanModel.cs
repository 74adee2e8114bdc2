// Stand-in for GrapeCity.Windows.SpreadSheet.Data.SheetSpanModel: the merged blocks of a sheet.
using System.Collections;
using System.Collections.Generic;

namespace GrapeCity.Windows.SpreadSheet.Data
{
    public class SheetSpanModel : IEnumerable<CellRange>
    {
        private readonly List<CellRange> _spans = new List<CellRange>();

        public bool IsEmpty()
        {
            return _spans.Count == 0;
        }

        /// <summary>The merged block covering the cell, or null.</summary>
        public CellRange Find(int row, int column)
        {
            foreach (var span in _spans)
            {
                if (row >= span.Row && row < span.Row + span.RowCount && column >= span.Column && column < span.Column + span.ColumnCount)
                {
                    return span;
                }
            }

            return null;
        }

        /// <summary>Adds a block; blocks it overlaps are replaced by it.</summary>
        public void Add(CellRange range)
        {
            _spans.RemoveAll(s => s.Intersects(range.Row, range.Column, range.RowCount, range.ColumnCount));
            _spans.Add(range);
        }

        public void Remove(int row, int column)
        {
            var span = Find(row, column);
            if (span != null)
            {
                _spans.Remove(span);
            }
        }

        /// <summary>The blocks overlapping the given one (-1 meaning all rows or all columns).</summary>
        public IEnumerator GetEnumerator(int row, int column, int rowCount, int columnCount)
        {
            return _spans.FindAll(s => s.Intersects(row, column, rowCount, columnCount)).GetEnumerator();
        }

        public IEnumerator<CellRange> GetEnumerator()
        {
            return _spans.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>Moves blocks at or after start by delta rows (or columns); blocks inside a removal go.</summary>
        internal void Shift(bool rows, int start, int delta)
        {
            for (int i = _spans.Count - 1; i >= 0; i--)
            {
                var span = _spans[i];
                int index = rows ? span.Row : span.Column;
                if (index < start)
                {
                    continue;
                }

                if (delta < 0 && index < start - delta)
                {
                    _spans.RemoveAt(i);
                    continue;
                }

                _spans[i] = rows
                    ? new CellRange(span.Row + delta, span.Column, span.RowCount, span.ColumnCount)
                    : new CellRange(span.Row, span.Column + delta, span.RowCount, span.ColumnCount);
            }
        }
    }
}
