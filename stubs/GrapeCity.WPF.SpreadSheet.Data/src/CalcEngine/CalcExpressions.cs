// Stand-in for GrapeCity.CalcEngine.Expressions: the reference expressions the parser gives (0-based rows and columns; -1 means a whole row or column).
namespace GrapeCity.CalcEngine.Expressions
{
    public abstract class CalcExpression
    {
    }

    public class CalcCellExpression : CalcExpression
    {
        public CalcCellExpression(int row, int column)
        {
            Row = row;
            Column = column;
        }

        public int Row { get; private set; }

        public int Column { get; private set; }
    }

    public class CalcRangeExpression : CalcExpression
    {
        public CalcRangeExpression(int startRow, int startColumn, int endRow, int endColumn)
        {
            StartRow = startRow;
            StartColumn = startColumn;
            EndRow = endRow;
            EndColumn = endColumn;
        }

        public int StartRow { get; private set; }

        public int StartColumn { get; private set; }

        public int EndRow { get; private set; }

        public int EndColumn { get; private set; }

        /// <summary>Whole columns: the reference names no rows.</summary>
        public bool IsFullColumn
        {
            get { return StartRow < 0; }
        }

        /// <summary>Whole rows: the reference names no columns.</summary>
        public bool IsFullRow
        {
            get { return StartColumn < 0; }
        }
    }

    public class CalcExternalCellExpression : CalcCellExpression
    {
        public CalcExternalCellExpression(string sheetName, int row, int column)
            : base(row, column)
        {
            SheetName = sheetName;
        }

        public string SheetName { get; private set; }
    }

    public class CalcExternalRangeExpression : CalcRangeExpression
    {
        public CalcExternalRangeExpression(string sheetName, int startRow, int startColumn, int endRow, int endColumn)
            : base(startRow, startColumn, endRow, endColumn)
        {
            SheetName = sheetName;
        }

        public string SheetName { get; private set; }
    }
}
