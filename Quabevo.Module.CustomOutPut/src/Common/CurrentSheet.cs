using System;
using GrapeCity.CalcEngine;
using GrapeCity.CalcEngine.Expressions;
using GrapeCity.Windows.SpreadSheet.Data;

namespace Quabevo.Module.CustomOutPut.Common
{
    /// <summary>
    /// The EditorNode that describe the current active worksheet.
    /// </summary>
    internal class CurrentSheet : ContextItem
    {
        #region Constructors

        public CurrentSheet()
            : this(null)
        {
        }

        /// <summary>
        /// A null sheet is allowed. The setter is private and only this constructor assigns it, so
        /// a different active sheet needs a new CurrentSheet.
        /// </summary>
        public CurrentSheet(Worksheet sheet)
        {
            this.Sheet = sheet;
        }

        #endregion

        #region Properties

        private Worksheet _currentSheet;

        /// <summary>
        /// Gets or sets the active worksheet instance.
        /// </summary>
        public Worksheet Sheet
        {
            get
            {
                return this._currentSheet;
            }
            private set { this._currentSheet = value; }
        }

        /// <summary>
        /// Returns the data type of this item.
        /// </summary>
        public override Type ItemType
        {
            get { return typeof(CurrentSheet); }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Gets a CalcExpression object from the specified formula string.
        /// </summary>
        /// <param name="formula">
        /// The formula string of an expression.
        /// </param>
        /// <param name="uiAction">Specifies whether this operation is a UI action.</param>
        /// <returns>A CalcExpression object.</returns>
        public CalcExpression ParseExpression(string formula, bool uiAction = true)
        {
            // Returns null when no sheet is attached. Otherwise the active cell is used as the
            // parse position.
            CalcExpression result = null;
            if (this.Sheet != null)
            {
                result = this.ParseExpression(formula, this.Sheet.ActiveRowIndex, this.Sheet.ActiveColumnIndex, uiAction);
            }
            return result;
        }

        /// <summary>
        /// Gets a CalcExpression object from the specified formula string at the specified row/column when it is parsed.
        /// </summary>
        /// <param name="formula">
        /// The formula string of an expression.
        /// </param>
        /// <param name="row">The specified row when parse the expression.</param>
        /// <param name="column">The specified column when parse the expression.</param>
        /// <param name="uiAction">Specifies whether this operation is a UI action.</param>
        /// <returns>A CalcExpression object.</returns>
        public CalcExpression ParseExpression(string formula ,int row,int column,bool uiAction = true)
        {
            CalcExpression result = null;
            if (this.Sheet != null)
            {
                try
                {
                    if (uiAction)
                    {
                        // The conversion runs inside a UI-action scope. The using block disposes
                        // that scope even when parsing throws.
                        using (((IUIActionExecuter)this.Sheet).BeginUIAction())
                        {
                            result = ((ICalcEvaluator)this.Sheet).Formula2Expression(formula, row, column) as CalcExpression;
                        }
                    }
                    else
                    {
                        result = ((ICalcEvaluator)this.Sheet).Formula2Expression(formula, row, column) as CalcExpression;
                    }
                }
                catch (Exception)
                {
                    // Any failure while converting, such as malformed formula text, yields null
                    // instead of an exception.
                    result = null;
                }
            }
            else
            {
                // Without a sheet a standalone parser is used. This call is outside the try block,
                // so a parse error here reaches the caller instead of becoming null.
                CalcParser parser = new CalcParser();
                result = parser.Parse(formula, new CalcParserContext(false, 0, 0, null));
            }
            return result;
        }         

        /// <summary>
        /// Gets the formula of the specified CalcExpression.
        /// </summary>
        /// <param name="expression">A CalcExpression object.</param>
        /// <param name="uiAction">Specifies whether this operation is a UI action.</param>
        /// <returns>The string of the formula.</returns>
        public string FormatExpression(CalcExpression expression, bool uiAction = true)
        {
            // Unlike parsing, formatting has no fallback without a sheet, so it returns null
            // whenever none is attached.
            string result = null;
            if (this.Sheet != null)
            {
                result = this.FormatExpression(expression, this.Sheet.ActiveRowIndex, this.Sheet.ActiveColumnIndex, uiAction);
            }
            return result;
        }

        /// <summary>
        /// Gets the formula of the specified CalcExpression at the specified row and column.
        /// </summary>
        /// <param name="expression">A CalcExpression object.</param>        
        /// <param name="row">The specified row when format the expression to string.</param>
        /// <param name="column">The specified column when format the expression to string.</param>
        /// <param name="uiAction">Specifies whether this operation is a UI action.</param>
        /// <returns>The string of the formula.</returns>
        public string FormatExpression(CalcExpression expression,int row,int column,bool uiAction = true)
        {
            string result = null;
            if (this.Sheet != null)
            {
                try
                {
                    if (uiAction)
                    {
                        using (((IUIActionExecuter)this.Sheet).BeginUIAction())
                        {
                            result = ((ICalcEvaluator)this.Sheet).Expression2Formula(expression, row, column);
                        }
                    }
                    else
                    {
                        result = ((ICalcEvaluator)this.Sheet).Expression2Formula(expression, row, column);
                    }
                }
                catch (Exception)
                {
                    // Conversion failures yield null, matching the parse overloads.
                    result = null;
                }
            }
            return result;
        }
        #endregion
    }
    
}
