// Stand-in for the GrapeCity spread control's event arguments and actions (GrapeCity.Windows.SpreadSheet.UI).
using System;
using GrapeCity.Windows.SpreadSheet.Data;

namespace GrapeCity.Windows.SpreadSheet.UI
{
    public class SelectionChangingEventArgs : EventArgs
    {
    }

    public class DragDropBlockCompletedEventArgs : EventArgs
    {
    }

    public class DragFillBlockCompletedEventArgs : EventArgs
    {
    }

    public class ActionEventArgs : EventArgs
    {
    }

    public static class SpreadActions
    {
        /// <summary>Deselects every picture and chart on the view's active sheet.</summary>
        public static void UnSelectAllFloatingObjects(SheetView view, ActionEventArgs e)
        {
            var sheet = view == null ? null : view.Spread.ActiveSheet;
            if (sheet == null)
            {
                return;
            }

            foreach (FloatingObject floatingObject in sheet.FloatingObjects)
            {
                floatingObject.IsSelected = false;
            }
        }
    }
}
