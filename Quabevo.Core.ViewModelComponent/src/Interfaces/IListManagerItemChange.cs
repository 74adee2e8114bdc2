namespace Quabevo.Core.ViewModelComponent.Interfaces
{
    /// <summary>
    /// Marks a bill list screen whose items are changed from other screens (new, modified or
    /// removed bills are pushed into it).
    /// </summary>
    public interface IListManagerItemChange
    {
    }
}
