/*
 * Orders cell ranges by their starting row only, ascending. Ranges that start on the same row
 * compare equal whatever their columns, so their relative order after List.Sort is not fixed.
 */
using System.Collections.Generic;
using GrapeCity.Windows.SpreadSheet.Data;

namespace Quabevo.Module.CustomOutPut.Common
{
    internal class RowSortedCellRanges : IComparer<CellRange>
    {
        public int Compare(CellRange x, CellRange y)
        {
            if (x.Row > y.Row)
            {
                return 1;
            }
            else if (x.Row < y.Row)
            {
                return -1;
            }
            else
            {
                return 0;
            }
        }
    }
}
