// Stand-in for the GrapeCity spread sheet's sheet service interfaces (formula conversion, UI actions, theme colours) and the worksheet's side of them.
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Media;
using GrapeCity.CalcEngine;
using GrapeCity.CalcEngine.Expressions;
using GrapeCity.Windows.SpreadSheet.Data;

namespace GrapeCity.CalcEngine
{
    /// <summary>Turns formula text into expressions and back, relative to a cell.</summary>
    public interface ICalcEvaluator
    {
        object Formula2Expression(string formula, int row, int column);

        string Expression2Formula(object expression, int row, int column);
    }
}

namespace GrapeCity.Windows.SpreadSheet.Data
{
    /// <summary>Groups changes made on behalf of the user into one UI action.</summary>
    public interface IUIActionExecuter
    {
        IDisposable BeginUIAction();
    }

    /// <summary>Resolves theme colour names such as "Accent 1 40" (name, then tint percent).</summary>
    public interface IThemeSupport
    {
        Color GetThemeColor(string themeColor);
    }

    public partial class Worksheet : ICalcEvaluator, IUIActionExecuter, IThemeSupport
    {
        private static readonly Regex ThemeColorName = new Regex(@"^\s*(?<name>[A-Za-z]+(?:\s*\d)?)(?:\s+(?<tint>-?\d+))?\s*$", RegexOptions.CultureInvariant);

        private int _uiActionDepth;

        /// <summary>True while a UI action begun with BeginUIAction is open.</summary>
        internal bool InUIAction
        {
            get { return _uiActionDepth > 0; }
        }

        object ICalcEvaluator.Formula2Expression(string formula, int row, int column)
        {
            return new CalcParser().Parse(formula, new CalcParserContext(false, row, column, this));
        }

        /// <summary>
        /// Writes back only cell and range references and throws for any other expression, while
        /// the library's evaluator turns whole formula expressions, operators and functions
        /// included, back into text. The row and column arguments are ignored here, so each
        /// reference prints as stored, with no offset relative to that cell.
        /// </summary>
        string ICalcEvaluator.Expression2Formula(object expression, int row, int column)
        {
            var external = expression as CalcExternalCellExpression;
            if (external != null)
            {
                return SheetPrefix(external.SheetName) + CellName(external.Row, external.Column);
            }

            var externalRange = expression as CalcExternalRangeExpression;
            if (externalRange != null)
            {
                return SheetPrefix(externalRange.SheetName) + RangeName(externalRange);
            }

            var cell = expression as CalcCellExpression;
            if (cell != null)
            {
                return CellName(cell.Row, cell.Column);
            }

            var range = expression as CalcRangeExpression;
            if (range != null)
            {
                return RangeName(range);
            }

            throw new ArgumentException("Only cell and range references can be written back as formulas.", "expression");
        }

        IDisposable IUIActionExecuter.BeginUIAction()
        {
            _uiActionDepth++;
            return new UIAction(this);
        }

        Color IThemeSupport.GetThemeColor(string themeColor)
        {
            var match = ThemeColorName.Match(themeColor ?? string.Empty);
            if (!match.Success)
            {
                return Colors.Transparent;
            }

            var theme = ThemeColors.Office;
            Color color;
            switch (match.Groups["name"].Value.Replace(" ", string.Empty).ToUpperInvariant())
            {
                case "TEXT1": color = theme.TextColor1; break;
                case "TEXT2": color = theme.TextColor2; break;
                case "BACKGROUND1": color = theme.BackgroundColor1; break;
                case "BACKGROUND2": color = theme.BackgroundColor2; break;
                case "ACCENT1": color = theme.Accent1; break;
                case "ACCENT2": color = theme.Accent2; break;
                case "ACCENT3": color = theme.Accent3; break;
                case "ACCENT4": color = theme.Accent4; break;
                case "ACCENT5": color = theme.Accent5; break;
                case "ACCENT6": color = theme.Accent6; break;
                case "HYPERLINK": color = theme.Hyperlink; break;
                case "FOLLOWEDHYPERLINK": color = theme.FollowedHyperlink; break;
                default: return Colors.Transparent;
            }

            int tint = match.Groups["tint"].Success ? int.Parse(match.Groups["tint"].Value, CultureInfo.InvariantCulture) : 0;
            return Tint(color, tint);
        }

        /// <summary>A positive tint moves the colour that many percent toward white, a negative one toward black.</summary>
        private static Color Tint(Color color, int percent)
        {
            double t = Math.Max(-100, Math.Min(100, percent)) / 100.0;
            Func<byte, byte> shade = c => (byte)Math.Round(t >= 0 ? c + (255 - c) * t : c * (1 + t));
            return Color.FromArgb(color.A, shade(color.R), shade(color.G), shade(color.B));
        }

        private static string SheetPrefix(string sheetName)
        {
            return sheetName.IndexOf(' ') >= 0 ? "'" + sheetName + "'!" : sheetName + "!";
        }

        private static string RangeName(CalcRangeExpression range)
        {
            if (range.IsFullColumn)
            {
                return ColumnName(range.StartColumn) + ":" + ColumnName(range.EndColumn);
            }

            if (range.IsFullRow)
            {
                return (range.StartRow + 1) + ":" + (range.EndRow + 1);
            }

            return CellName(range.StartRow, range.StartColumn) + ":" + CellName(range.EndRow, range.EndColumn);
        }

        private static string CellName(int row, int column)
        {
            return ColumnName(column) + (row + 1).ToString(CultureInfo.InvariantCulture);
        }

        private static string ColumnName(int column)
        {
            var name = string.Empty;
            for (int c = column + 1; c > 0; c = (c - 1) / 26)
            {
                name = (char)('A' + (c - 1) % 26) + name;
            }

            return name;
        }

        private sealed class UIAction : IDisposable
        {
            private Worksheet _sheet;

            public UIAction(Worksheet sheet)
            {
                _sheet = sheet;
            }

            public void Dispose()
            {
                if (_sheet != null)
                {
                    _sheet._uiActionDepth--;
                    _sheet = null;
                }
            }
        }
    }

    public class SpreadCharts : System.Collections.ObjectModel.ObservableCollection<SpreadChart>
    {
    }
}
