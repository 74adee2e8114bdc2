using GrapeCity.Windows.SpreadSheet.Data;
using System;

namespace Quabevo.Module.CustomOutPut.Common
{
    /// <summary>
    /// The EditorNode that describe the current active Sheet Table.
    /// </summary>
    internal class CurrentSheetTable : ContextItem
    {
        private SheetTable _sheetTable;
        #region Constructors

        public CurrentSheetTable()
            : this(null)
        {
        }

        /// <summary>
        /// A null table is allowed. The setter is private and only this constructor assigns it, so
        /// a change of active table needs a new instance.
        /// </summary>
        public CurrentSheetTable(SheetTable sheetTable)
        {
            this.SheetTable = sheetTable;
        }

        #endregion

        #region Properties        

        /// <summary>
        /// Gets or sets the  SheetTable instance.
        /// </summary>
        public SheetTable SheetTable
        {
            get
            {
                return this._sheetTable;
            }
            private set { this._sheetTable = value; }
        }

        /// <summary>
        /// Returns the data type of this item.
        /// </summary>
        public override Type ItemType
        {
            get { return typeof(CurrentSheetTable); }
        }
        #endregion
    }

}
