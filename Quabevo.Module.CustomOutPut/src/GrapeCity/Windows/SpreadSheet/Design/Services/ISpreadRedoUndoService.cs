namespace GrapeCity.Windows.SpreadSheet.Design.Services
{
    /// <summary>
    /// The designer's undo/redo service, published into the editing context.
    /// </summary>
    public interface ISpreadRedoUndoService
    {
    }
}
