/*
 * Carries the floating-object selections from before and after a selection change, so handlers can
 * compare the two.
 */
using GrapeCity.Windows.SpreadSheet.Data;
using System;

namespace Quabevo.Module.CustomOutPut.Common
{
    public class DesignerFloatingObjectSelectionChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Both arrays are stored by reference, with no copy or null check. Either may be null, and
        /// later changes to the caller's arrays show through.
        /// </summary>
        public DesignerFloatingObjectSelectionChangedEventArgs(FloatingObject[] preSelections,
                                                              FloatingObject[] currentSelections)
        {
            PreSelections = preSelections;
            CurrenSelections = currentSelections;
        }

        public FloatingObject[] PreSelections
        {
            get { return preSelections; }
            set { preSelections = value; }
        }

        public FloatingObject[] CurrenSelections
        {
            get { return currentSelections; }
            set { currentSelections = value; }
        }

        private FloatingObject[] preSelections, currentSelections;
    }
}
