/*
 * Carries the previous and current cell-selection arrays for a selection-change event; the arrays
 * are stored as given, with no copy, and either may be null.
 */
using System;
using GrapeCity.Windows.SpreadSheet.Data;
namespace Quabevo.Module.CustomOutPut.Common
{
    /// <summary>
    /// 当前选择对象改变事件参数
    /// </summary>
    public class DesignerSelectionChangedEventArgs : EventArgs
    {
        private CellRange[] _preSelections;
        private CellRange[] _currentSelections;

        /// <summary>
        /// Both properties can be set after construction, so a handler that assigns one changes it
        /// for every later handler of the same event.
        /// </summary>
        public DesignerSelectionChangedEventArgs(CellRange[] preSelections, CellRange[] currentSelections)
        {
            this.PreSelections = preSelections;
            this.CurrenSelections = currentSelections;
        }
        
        public CellRange[] PreSelections
        {
            get
            {
                return _preSelections;
            }
            set
            {
                _preSelections = value;
            }
        }

        public CellRange[] CurrenSelections
        {
            get
            {
                return _currentSelections;
            }
            set
            {
                _currentSelections = value;
            }
        }

    }
}
