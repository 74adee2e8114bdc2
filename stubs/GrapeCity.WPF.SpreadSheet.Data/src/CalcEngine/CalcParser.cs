// Stand-in for GrapeCity.CalcEngine's parser: reads A1-style cell and range references (optionally with a sheet name) into expressions.
using System;
using System.Text.RegularExpressions;
using GrapeCity.CalcEngine.Expressions;

namespace GrapeCity.CalcEngine
{
    public class CalcParserContext
    {
        public CalcParserContext(bool useR1C1, int baseRow, int baseColumn, object source)
        {
            UseR1C1 = useR1C1;
            BaseRow = baseRow;
            BaseColumn = baseColumn;
            Source = source;
        }

        public bool UseR1C1 { get; private set; }

        public int BaseRow { get; private set; }

        public int BaseColumn { get; private set; }

        public object Source { get; private set; }
    }

    public class CalcParser
    {
        private static readonly Regex Reference = new Regex(
            @"^(?:(?<sheet>'[^']+'|[^!:'\s]+)!)?(?<a>\$?[A-Za-z]{0,3}\$?\d*)(?::(?<b>\$?[A-Za-z]{0,3}\$?\d*))?$",
            RegexOptions.CultureInvariant);

        private static readonly Regex Part = new Regex(@"^\$?(?<col>[A-Za-z]{0,3})\$?(?<row>\d*)$", RegexOptions.CultureInvariant);

        /// <summary>
        /// Parses "A1", "$B$2", "A1:C3", "A:C" (whole columns), "2:4" (whole rows), each optionally led by "Sheet!".
        /// Rows and columns come back 0-based; anything else is a FormatException.
        /// </summary>
        public CalcExpression Parse(string formula, CalcParserContext context)
        {
            // The context is never read, so R1C1 notation and the base row and column have no
            // effect here. Anything but a plain reference, such as a function or an operator,
            // fails with a FormatException, whereas GrapeCity's parser reads whole formulas.
            var text = (formula ?? string.Empty).Trim().TrimStart('=');
            var match = Reference.Match(text);
            if (!match.Success || match.Groups["a"].Value.Length == 0)
            {
                throw new FormatException(string.Format("'{0}' is not a cell or range reference.", formula));
            }

            var sheet = match.Groups["sheet"].Success ? match.Groups["sheet"].Value.Trim('\'') : null;
            int row1, column1;
            ReadPart(match.Groups["a"].Value, formula, out row1, out column1);

            if (!match.Groups["b"].Success)
            {
                if (row1 < 0 || column1 < 0)
                {
                    throw new FormatException(string.Format("'{0}' is not a cell reference.", formula));
                }

                return sheet == null
                    ? (CalcExpression)new CalcCellExpression(row1, column1)
                    : new CalcExternalCellExpression(sheet, row1, column1);
            }

            int row2, column2;
            ReadPart(match.Groups["b"].Value, formula, out row2, out column2);
            if ((row1 < 0) != (row2 < 0) || (column1 < 0) != (column2 < 0))
            {
                throw new FormatException(string.Format("'{0}' mixes whole rows or columns with cells.", formula));
            }

            return sheet == null
                ? (CalcExpression)new CalcRangeExpression(Math.Min(row1, row2), Math.Min(column1, column2), Math.Max(row1, row2), Math.Max(column1, column2))
                : new CalcExternalRangeExpression(sheet, Math.Min(row1, row2), Math.Min(column1, column2), Math.Max(row1, row2), Math.Max(column1, column2));
        }

        /// <summary>A part with no column letters gives column -1, one with no row number gives row -1.</summary>
        private static void ReadPart(string part, string formula, out int row, out int column)
        {
            var match = Part.Match(part);
            if (!match.Success || part.Length == 0)
            {
                throw new FormatException(string.Format("'{0}' is not a cell or range reference.", formula));
            }

            var letters = match.Groups["col"].Value.ToUpperInvariant();
            column = -1;
            if (letters.Length > 0)
            {
                column = 0;
                foreach (var letter in letters)
                {
                    column = column * 26 + (letter - 'A' + 1);
                }

                column--;
            }

            var digits = match.Groups["row"].Value;
            row = digits.Length > 0 ? int.Parse(digits) - 1 : -1;
            if ((letters.Length == 0 && digits.Length == 0) || (digits.Length > 0 && row < 0))
            {
                throw new FormatException(string.Format("'{0}' is not a cell or range reference.", formula));
            }
        }
    }
}
