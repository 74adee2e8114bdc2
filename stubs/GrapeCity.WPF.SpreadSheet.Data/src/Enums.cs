// Stand-in for the GrapeCity spread sheet's enumerations (GrapeCity.Windows.SpreadSheet.Data) that this code uses.
using System;

namespace GrapeCity.Windows.SpreadSheet.Data
{
    public enum BorderLineStyle
    {
        None,
        Thin,
        Medium,
        Dashed,
        Dotted,
        Thick,
        Double,
        Hair,
        MediumDashed,
        DashDot,
        MediumDashDot,
        DashDotDot,
        MediumDashDotDot,
        SlantedDashDot
    }

    public enum CellHorizontalAlignment
    {
        General,
        Left,
        Center,
        Right
    }

    public enum CellVerticalAlignment
    {
        Top,
        Center,
        Bottom
    }

    public enum PrintPageOrientation
    {
        Auto,
        Portrait,
        Landscape
    }

    public enum Centering
    {
        None,
        Horizontally,
        Vertically,
        Both
    }

    public enum SheetArea
    {
        Cells,
        ColumnHeader,
        RowHeader
    }

    /// <summary>What CopyTo carries from the source cells to the target cells.</summary>
    [Flags]
    public enum CopyToOption
    {
        Value = 1,
        Formula = 2,
        Style = 32,
        Span = 64,
        Tag = 128,
        All = Value | Formula | Style | Span | Tag
    }

    /// <summary>What Clear removes from the cells.</summary>
    [Flags]
    public enum StorageType
    {
        Data = 1,
        Style = 2,
        Tag = 8,
        Span = 16
    }

    public enum SheetChangedEventAction
    {
        RowsInserted,
        RowsDeleted,
        ColumnsInserted,
        ColumnsDeleted
    }
}
