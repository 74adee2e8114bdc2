// Stand-in for the GrapeCity spread sheet's worksheet event arguments (GrapeCity.Windows.SpreadSheet.Data).
using System;

namespace GrapeCity.Windows.SpreadSheet.Data
{
    public class SheetChangedEventArgs : EventArgs
    {
        public SheetChangedEventArgs(SheetChangedEventAction type, int index, int count)
        {
            Type = type;
            Index = index;
            Count = count;
        }

        public SheetChangedEventAction Type { get; private set; }

        public int Index { get; private set; }

        public int Count { get; private set; }
    }

    public class PictureSelectionChangedEventArgs : EventArgs
    {
    }

    public class ChartSelectionChangedEventArgs : EventArgs
    {
    }

    public class SurfaceChartSelectionChangedEventArgs : EventArgs
    {
    }
}
