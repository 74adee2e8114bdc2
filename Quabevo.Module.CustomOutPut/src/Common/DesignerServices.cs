using System.Collections.Generic;
using GrapeCity.Windows.SpreadSheet.Data;

namespace Quabevo.Module.CustomOutPut.Common
{
    /// <summary>
    /// The designer's selection service: the selected cell ranges and floating objects of the
    /// current sheet.
    /// </summary>
    public interface ISpreadSelectionService
    {
        IList<CellRange> CurrentSelections { get; }

        IList<FloatingObject> CurrentSelectedFloatingObjects { get; }

        bool SelectionIsCrossed { get; }

        void ClearSelections();

        void AddSelection(CellRange cellRange);

        CellRange GetPrimarySelectionRange();

        SpreadObject GetPrimarySelectionObject();

        IList<SpreadObject> GetCurrentSelectionObjects();
    }

    /// <summary>
    /// The designer's property-inspector service.
    /// </summary>
    public interface IPropertyInspectorService
    {
        void InvalidPropertyGrid();
    }
}
