/*
 * Merges the first selected range into one span cell while keeping a single value. The cells are
 * scanned row by row; the first non-empty text and its tag are kept, and every later non-empty
 * cell is blanked. The kept text and tag are written to the range's top-left cell after the span
 * is added.
 */
using System.Windows.Input;
using System.Linq;
using GrapeCity.Windows.SpreadSheet;
using GrapeCity.Windows.SpreadSheet.Data;
using System.Windows;
using GrapeCity.Windows.SpreadSheet.UI;

namespace Quabevo.Module.CustomOutPut.Common
{
    internal class MergeCellCommandBinding : SpreadCommandBindingBase
    {
        public MergeCellCommandBinding(GcSpreadSheet gcSpread)
            : base(gcSpread)
        {
            Command = DesignerCommands.MergeCell;
        }

        protected override void CanCommandExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        protected override void CommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Only the first range in the sheet's own selection list is merged; any other selected
            // ranges are ignored.
            CellRange range = _gcSpreadp.ActiveSheet.Selections.FirstOrDefault();
            string tag = string.Empty;
            string valueText = FindLatestCell(range, ref tag);

            _gcSpreadp.ActiveSheet.AddSpanCell(range.Row, range.Column, range.RowCount, range.ColumnCount);

            // Null means no cell had text, so the top-left value is left as it is.
            if (valueText != null)
                _gcSpreadp.ActiveSheet.SetValue(range.Row, range.Column, valueText);

            if (!string.IsNullOrEmpty(tag))
            {
                _gcSpreadp.ActiveSheet.SetTag(range.Row, range.Column, tag);
            }
        }  

        /// <summary>
        /// Take rows 0-1 and columns 0-1, where (0,0) is empty, (0,1) holds x and (1,0) holds y.
        /// Then x and the tag of (0,1) are returned, and (1,0) is set to an empty string. A cell
        /// whose ToString text is empty is skipped just like a null one.
        /// </summary>
        private string FindLatestCell(CellRange cellrange, ref string tag)
        {
            string valueText = string.Empty;
            for (int i = cellrange.Row; i < cellrange.Row + cellrange.RowCount; i++)
            {
                for (int j = cellrange.Column; j < cellrange.Column + cellrange.ColumnCount; j++)
                {
                    if (_gcSpreadp.ActiveSheet.GetValue(i, j) == null)
                    {
                        continue;
                    }
                    else if(_gcSpreadp.ActiveSheet.GetValue(i, j).ToString() != "")
                    {
                        if (string.IsNullOrEmpty(valueText))
                        {
                            valueText = _gcSpreadp.ActiveSheet.GetValue(i, j).ToString();
                            if (_gcSpreadp.ActiveSheet.GetTag(i, j) != null)
                            {
                                tag = _gcSpreadp.ActiveSheet.GetTag(i, j).ToString();
                            }
                        }
                        else
                        {
                            _gcSpreadp.ActiveSheet.SetValue(i, j, "");
                        }
                    }
                }
            }
            return string.IsNullOrEmpty(valueText) ? null : valueText;
        }
    }
}
